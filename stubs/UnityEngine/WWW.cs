// Stand-in for the Unity engine: WWW and WWWForm, over HttpClient. The setting WWW_SERVER (for
// example http://127.0.0.1:5080) takes the place of the scheme and host of every http(s) address,
// so no run reaches the addresses written in the code. The request completes in the constructor.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        /// <summary>
        /// Always multipart here; Unity's WWWForm sends fields alone url-encoded and uses multipart
        /// only once binary data is added.
        /// </summary>
        internal MultipartFormDataContent content = new MultipartFormDataContent();

        public void AddField(string fieldName, string value)
        {
            content.Add(new StringContent(value ?? string.Empty), fieldName);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            ByteArrayContent part = new ByteArrayContent(contents);
            part.Headers.ContentType = new MediaTypeHeaderValue(mimeType);
            content.Add(part, fieldName, fileName);
        }
    }

    public class WWW
    {
        static HttpClient client = new HttpClient();

        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            try
            {
                if (url.StartsWith("file://"))
                {
                    bytes = File.ReadAllBytes(url.Substring("file://".Length));
                }
                else
                {
                    string server = Environment.GetEnvironmentVariable("WWW_SERVER");
                    if (!string.IsNullOrEmpty(server))
                    {
                        url = server.TrimEnd('/') + new Uri(url).PathAndQuery;
                    }
                    HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                    request.Content = form == null ? null : form.content;
                    HttpResponseMessage response = client.Send(request);
                    MemoryStream body = new MemoryStream();
                    response.Content.ReadAsStream().CopyTo(body);
                    bytes = body.ToArray();
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            isDone = true;
        }
    }
}
