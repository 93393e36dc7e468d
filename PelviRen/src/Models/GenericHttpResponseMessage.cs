/*
 * Wraps an HttpResponseMessage together with the ProcessingStatus inherited from
 * BaseProcessingStatus.
 */
using System.Net.Http;

namespace PelviRen.Models
{
    public class GenericHttpResponseMessage : BaseProcessingStatus
    {
        #region Construtores
        public GenericHttpResponseMessage()
        {
            ResponseMessage = null;
        }

        public GenericHttpResponseMessage(HttpResponseMessage responseMessage)
        {
            ResponseMessage = responseMessage;
            // On a non-success status, the response body text becomes the message of a status with
            // code "-1"; on success the status is not assigned here. responseMessage must not be
            // null.
            if (!responseMessage.IsSuccessStatusCode)
            {
                ProcessingStatus = new ProcessingStatus("-1", responseMessage.Content.ReadAsStringAsync().Result);
            }
        }

        public GenericHttpResponseMessage(HttpResponseMessage responseMessage, ProcessingStatus status)
        {
            ResponseMessage = responseMessage;
            ProcessingStatus = status;
        }
        #endregion

        #region Propriedades
        public HttpResponseMessage ResponseMessage { get; private set; }
        #endregion
    }
}
