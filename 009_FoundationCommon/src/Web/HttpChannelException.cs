using System;
using System.Runtime.Serialization;

namespace Foundation.Common.Web
{
    /// <summary>
    /// The exception that is thrown when an error occurs during a HTTP channel transmission.
    /// </summary>
    [Serializable]
    public class HttpChannelException : Exception
    {
        private ResponseMetadata _responseMetadata;

        /// <summary>
        /// Initializes a new instance of the <see cref="HttpChannelException"/> class.
        /// </summary>
        public HttpChannelException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HttpChannelException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public HttpChannelException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HttpChannelException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public HttpChannelException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HttpChannelException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="responseMetadata">The response metadata.</param>
        /// <param name="innerException">The inner exception.</param>
        public HttpChannelException(string message, ResponseMetadata responseMetadata, Exception innerException)
            : base(message, innerException)
        {
            // Only this constructor and deserialization set the metadata. The other constructors
            // leave it null, so callers must handle a missing value.
            ResponseMetadata = responseMetadata;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HttpChannelException" /> class.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or destination.</param>
        /// <exception cref="T:System.ArgumentNullException">The <paramref name="info" /> parameter is null.</exception>
        /// <exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or <see cref="P:System.Exception.HResult" /> is zero (0).</exception>
        protected HttpChannelException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads back the value written by GetObjectData under the same key, so the two names
            // must stay in step. A missing entry throws a SerializationException, which means data
            // written before this field existed cannot be read back.
            ResponseMetadata = (ResponseMetadata)info.GetValue(nameof(ResponseMetadata), typeof(ResponseMetadata));
        }

        /// <summary>
        /// Gets response metadata.
        /// </summary>
        /// <value>
        /// The response metadata.
        /// </value>
        public ResponseMetadata ResponseMetadata
        {
            get => _responseMetadata;
            // The setter is internal, so code outside this assembly can read the metadata but
            // never replace it after construction.
            internal set => _responseMetadata = value;
        }

        /// <summary>
        /// When overridden in a derived class, returns the <see cref="T:System.Exception" /> that is the root cause of one or more subsequent exceptions.
        /// </summary>
        /// <returns>
        /// The first exception thrown in a chain of exceptions. If the <see cref="P:System.Exception.InnerException" /> property of the current exception is a null reference (Nothing in Visual Basic), this property returns the current exception.
        /// </returns>
        public override Exception GetBaseException()
        {
            // Walks the whole chain through the inner exception, as the base implementation does.
            // For a chain A -> B -> C, calling this on A gives C.
            return InnerException?.GetBaseException() ?? this;
        }

        /// <summary>
        /// When overridden in a derived class, sets the <see cref="T:System.Runtime.Serialization.SerializationInfo" /> with information about the exception.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or destination.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Without this the metadata would be lost whenever the exception crosses a
            // serialization boundary. ResponseMetadata must itself be serializable, and the key
            // has to match the one read in the deserialization constructor.
            info.AddValue(nameof(ResponseMetadata), ResponseMetadata);
        }
    }
}
