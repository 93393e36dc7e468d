/*
 * Base for HTTP integration classes. The Execute helpers rewrite the path, block until the
 * HttpClient call completes, and return the raw HttpResponseMessage without checking its status.
 * The JSON helpers use Newtonsoft.Json and always drop null values when serializing request
 * bodies. Subclasses pick a helper, store or inspect the response, and deserialize the body into
 * their model. The class also derives from BaseResponseMessage, so the same object that calls a
 * service can build response messages.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace PelviRen.Integration
{
    public abstract class BaseIntegration : Models.BaseResponseMessage
    {
        protected Guid ID { get; } = Guid.NewGuid();
        private JsonSerializerSettings _settings;
        /// <summary>
        /// Created on first access and then reused, so changes made to the returned object stay for
        /// later reads. The date format has millisecond precision and no time zone part.
        /// </summary>
        protected JsonSerializerSettings JsonSerializerSettings
        {
            get
            {
                if (_settings == null)
                    _settings = new JsonSerializerSettings
                    {
                        DateFormatString = "yyyy-MM-ddTHH:mm:ss.fff",
                        NullValueHandling = NullValueHandling.Ignore
                    };

                return _settings;
            }
        }

        protected CookieContainer CookieContainer { get; }
        protected HttpResponseMessage ResponseMessage { get; set; }
        protected MediaTypeWithQualityHeaderValue MediaTypeWithQuality { get; }

        protected BaseIntegration()
        {
            CookieContainer = new CookieContainer();
            // Starts as an empty 200 OK message, so ResponseMessage is not null before any
            // request.
            ResponseMessage = new HttpResponseMessage(HttpStatusCode.OK);
            MediaTypeWithQuality = new MediaTypeWithQualityHeaderValue("application/json");
        }

        /// <summary>
        /// The rewrite happens only when the client's base address uses port 8052; then every "td/"
        /// in the path is removed. For example, td/api/v1.0/X becomes api/v1.0/X. A null client or
        /// base address leaves the path unchanged.
        /// </summary>
        private string AdjustPathIfDirectAccess(HttpClient client, string path)
        {
            var returnPath = path;
            if (client?.BaseAddress?.Port.Equals(8052) == true)
                returnPath = path.Replace("td/", string.Empty);

            return returnPath;
        }

        protected string SerializeObject(object source) =>
            JsonConvert.SerializeObject(source, Formatting.None, new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore
            });

        /// <summary>
        /// Sets NullValueHandling on the caller's settings object itself, so the change remains
        /// after the call.
        /// </summary>
        protected string SerializeObject(object source, JsonSerializerSettings settings)
        {
            settings.NullValueHandling = NullValueHandling.Ignore;
            return JsonConvert.SerializeObject(source, Formatting.None, settings);
        }

        /// <summary>
        /// Blocks on reading the body through .Result. A null or empty body leaves Newtonsoft's
        /// result for that input.
        /// </summary>
        protected T DeserializeObject<T>(HttpResponseMessage responseMessage) where T : class =>
            JsonConvert.DeserializeObject<T>(responseMessage.Content.ReadAsStringAsync().Result);

        protected T DeserializeObject<T>(HttpResponseMessage responseMessage, JsonSerializerSettings settings) where T : class =>
            JsonConvert.DeserializeObject<T>(responseMessage.Content.ReadAsStringAsync().Result, settings);

        /// <summary>
        /// .Result blocks the calling thread until the response arrives. A failed request surfaces
        /// as an AggregateException wrapping the original error.
        /// </summary>
        protected HttpResponseMessage ExecuteGet(HttpClient client, string path)
        {
            path = AdjustPathIfDirectAccess(client, path);

            var beginDate = DateTime.Now;
            var response = client.GetAsync(path).Result;
            var milliSeconds = DateTime.Now.Subtract(beginDate).TotalMilliseconds;

            return response;
        }

        /// <summary>
        /// Serializes the object with nulls omitted and sends it as a UTF-8 application/json body.
        /// </summary>
        protected HttpResponseMessage ExecutePost(HttpClient client, string path, object content) =>
            ExecutePost(client, path, new StringContent(SerializeObject(content), System.Text.Encoding.UTF8, "application/json"));

        protected HttpResponseMessage ExecutePost(HttpClient client, string path, HttpContent content)
        {
            path = AdjustPathIfDirectAccess(client, path);

            var beginDate = DateTime.Now;
            var response = client.PostAsync(path, content).Result;
            var milliSeconds = DateTime.Now.Subtract(beginDate).TotalMilliseconds;

            return response;
        }

        /// <summary>
        /// Same as the overload above, but PostAsync gets the token so the request can be cancelled
        /// while in flight.
        /// </summary>
        protected HttpResponseMessage ExecutePost(HttpClient client, string path, HttpContent content, System.Threading.CancellationToken cancellationToken)
        {
            path = AdjustPathIfDirectAccess(client, path);

            var beginDate = DateTime.Now;
            var response = client.PostAsync(path, content, cancellationToken).Result;
            var milliSeconds = DateTime.Now.Subtract(beginDate).TotalMilliseconds;

            return response;
        }

        protected HttpResponseMessage ExecutePut(HttpClient client, string path, object content) =>
            ExecutePut(client, path, new StringContent(SerializeObject(content), System.Text.Encoding.UTF8, "application/json"));

        /// <summary>
        /// Same blocking pattern as ExecutePost, with an HTTP PUT.
        /// </summary>
        protected HttpResponseMessage ExecutePut(HttpClient client, string path, HttpContent content)
        {
            path = AdjustPathIfDirectAccess(client, path);

            var beginDate = DateTime.Now;
            var response = client.PutAsync(path, content).Result;
            var milliSeconds = DateTime.Now.Subtract(beginDate).TotalMilliseconds;

            return response;
        }

        protected HttpResponseMessage ExecuteDelete(HttpClient client, string path)
        {
            path = AdjustPathIfDirectAccess(client, path);

            var beginDate = DateTime.Now;
            var response = client.DeleteAsync(path).Result;
            var milliSeconds = DateTime.Now.Subtract(beginDate).TotalMilliseconds;

            return response;
        }

        /// <summary>
        /// Subclasses may override this; by default it takes the value from
        /// AppSettings.ObtemBypassSslCertificate.
        /// </summary>
        protected virtual bool BypassSslCertificate =>
            AppSettings.ObtemBypassSslCertificate();
    }
}
