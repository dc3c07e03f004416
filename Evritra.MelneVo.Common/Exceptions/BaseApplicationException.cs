using System;

namespace Evritra.MelneVo.Common.Exceptions
{
    /// <summary>
    /// Base for application exceptions. It adds an ErrorCode that the throwing code may set.
    /// </summary>
    public class BaseApplicationException : Exception
    {
        public BaseApplicationException() 
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseApplicationException"/> class
        /// </summary>
        /// <param name="message">The text description of the exception.</param>
        public BaseApplicationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructs a new exception with a given message and inner exception that was a 
        /// cause of this exception to be thrown
        /// </summary>
        /// <param name="message">The text description of this exception</param>
        /// <param name="innerException">The source <see cref="Exception"/> for this instance of 
        /// <see cref="BaseApplicationException"/></param>
        public BaseApplicationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        private readonly DateTime createdDateTime = DateTime.Now;

        /// <summary>
        /// The date and time the exception was created
        /// </summary>
        public DateTime CreatedDateTime
        {
            get
            {
                return createdDateTime;
            }
        }
        /// <summary>
        /// No constructor sets this, so it stays null unless assigned after construction.
        /// </summary>
        public string ErrorCode
        {
            set;
            get;
        }
    }
}
