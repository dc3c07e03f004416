/*
 * Creating an instance queues a call of ThrowThreadException with the given exception through the
 * delegate's BeginInvoke, and returns without waiting for it.
 */
namespace Evritra.MelneVo.Common.Exceptions
{
    using System;

    public class ThreadException
    {
        public delegate void ThreadExceptionEventHandler(Exception ex);

        public ThreadException(Exception ex)
        {
            new ThreadExceptionEventHandler(this.ThrowThreadException).BeginInvoke(ex, null, null);
        }

        public void ThrowThreadException(Exception ex)
        {
        }
    }
}
