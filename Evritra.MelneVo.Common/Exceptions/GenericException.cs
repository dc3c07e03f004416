using System;

namespace Evritra.MelneVo.Common.Exceptions
{
    /// <summary>
    /// Adds no members and only forwards to BaseApplicationException, so handlers catching the base
    /// type also catch this.
    /// </summary>
    public class GenericException : BaseApplicationException
    {
        public GenericException() 
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericException"/> class
        /// </summary>
        /// <param name="message">The text description of the exception.</param>
        public GenericException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructs a new exception with a given message and inner exception that was a 
        /// cause of this exception to be thrown
        /// </summary>
        /// <param name="message">The text description of this exception</param>
        /// <param name="innerException">The source <see cref="Exception"/> for this instance of 
        /// <see cref="GenericException"/></param>
        public GenericException(string message, Exception innerException)
            : base(message, innerException)
        {

        }
    }
}
