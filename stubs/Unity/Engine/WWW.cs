// Stand-ins for Unity's WWW, WWWForm and web request: real HTTP, done when constructed.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW
    {
        private UnityWebRequest request;

        public WWW(string url) { request = new UnityWebRequest(url, null); }

        public WWW(string url, WWWForm form) { request = new UnityWebRequest(url, form.Content()); }

        // Null on success, else the HTTP status or what went wrong.
        public string error { get { return request.error; } }
        public byte[] bytes { get { return request.data; } }
        public string text { get { return Encoding.UTF8.GetString(request.data); } }
    }

    public class WWWForm
    {
        private List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        private MultipartFormDataContent files;

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            files = files ?? new MultipartFormDataContent();
            ByteArrayContent file = new ByteArrayContent(contents);
            file.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType);
            files.Add(file, fieldName, fileName);
        }

        // Sent as multipart when it holds a file, else URL-encoded.
        internal HttpContent Content()
        {
            if (files == null)
            {
                return new FormUrlEncodedContent(fields);
            }

            foreach (KeyValuePair<string, string> field in fields)
            {
                files.Add(new StringContent(field.Value), field.Key);
            }

            return files;
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        /// <summary>
        /// Requests time out after 10 seconds, where UnityWebRequest's default timeout of 0 means
        /// no limit.
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string error;
        public byte[] data = new byte[0];

        // A POST when there is content, else a GET; the reply is read before this returns.
        public UnityWebRequest(string url, HttpContent content)
        {
            try
            {
                HttpRequestMessage message = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = content };

                using (HttpResponseMessage response = client.Send(message))
                {
                    data = response.Content.ReadAsByteArrayAsync().Result;
                    error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                // The .NET exception's message is given, so the texts differ from the errors that
                // Unity reports.
                error = e.Message;
            }
        }
    }
}
