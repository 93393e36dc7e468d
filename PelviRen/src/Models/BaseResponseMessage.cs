/*
 * Helpers that let subclasses build responses holding only a status. The ProcessingStatus variants
 * fill a status object directly. The BaseProcessingStatus variants create the response and replace
 * the success status its constructor set. Simple messages use code "1" and the exception helpers
 * use "-1" with the exception's message, so Success is false for both.
 */
using System;

namespace PelviRen.Models
{
    public abstract class BaseResponseMessage
    {
        protected T CreateSimpleStatusResponseMessage<T>(string statusDescription) where T : ProcessingStatus, new()
        {
            var processingStatus = new T
            {
                StatusCode = "1",
                StatusDescription = statusDescription
            };

            return processingStatus;
        }

        /// <summary>
        /// new T() first runs the base constructor, which sets a "0" status. The initializer then
        /// overwrites it with code "1", so this result never reports success.
        /// </summary>
        protected T CreateSimpleMessageResponseMessage<T>(string statusDescription) where T : BaseProcessingStatus, new()
        {
            return new T
            {
                ProcessingStatus = new ProcessingStatus("1", statusDescription)
            };
        }

        protected T CreateSimpleMessageResponseMessage<T>(string statusCode, string statusDescription) where T : BaseProcessingStatus, new()
        {
            return new T
            {
                ProcessingStatus = new ProcessingStatus(statusCode, statusDescription)
            };
        }

        protected T CreateSimpleMessageResponseMessage<T>(ProcessingStatus processingStatus) where T : BaseProcessingStatus, new()
        {
            return new T
            {
                ProcessingStatus = processingStatus
            };
        }

        protected T CreateExceptionSimpleResponseMessage<T>(Exception e) where T : ProcessingStatus, new()
        {
            var statusMessage = new T
            {
                StatusCode = "-1",
                StatusDescription = e.Message
            };

            return statusMessage;
        }

        /// <summary>
        /// Same codes as CreateExceptionSimpleResponseMessage, but the status is wrapped in a
        /// response of type T through the two-argument overload.
        /// </summary>
        protected T CreateExceptionResponseMessage<T>(Exception e) where T : BaseProcessingStatus, new()
        {
            return CreateSimpleMessageResponseMessage<T>("-1", e.Message);
        }
    }
}
