// Stand-in for Unity's UnityWebRequest and download handlers, on HttpClient or the disk.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    // One GET after EngineHost.MapUrl, shared with WWW; results are read once m_Done is set.
    internal sealed class WebTransfer
    {
        private static readonly HttpClient s_Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        private volatile bool m_Done;
        private volatile bool m_Aborted;
        private volatile float m_Progress;
        private byte[] m_Data;
        private string m_Error;
        private long m_ResponseCode;
        private Texture2D m_Texture;

        public WebTransfer(string url, int timeoutSeconds)
        {
            if (timeoutSeconds > 0) m_Cancel.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
            string mapped = EngineHost.MapUrl(url);
            Task.Run(() => Run(mapped));
        }

        public bool isDone { get { return m_Done; } }
        public byte[] data { get { return m_Done ? m_Data : null; } }
        public string error { get { return m_Done ? m_Error : null; } }
        // An HTTP error keeps its body.
        public bool networkError { get { return m_Done && m_Error != null && m_Data == null; } }
        public long responseCode { get { return m_Done ? m_ResponseCode : 0; } }

        // Bytes read over Content-Length, or 0.
        public float progress { get { return m_Done ? 1f : m_Progress; } }

        public void Abort()
        {
            m_Aborted = true;
            m_Cancel.Cancel();
        }

        // null when the bytes are no image.
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null && data != null)
                {
                    m_Texture = new Texture2D(2, 2);
                    if (!m_Texture.LoadImage(data)) m_Texture = null;
                }
                return m_Texture;
            }
        }

        private async Task Run(string url)
        {
            try
            {
                if (url.StartsWith("file://") || Path.IsPathRooted(url))
                {
                    string path = url.StartsWith("file://") ? url.Substring(7) : url;
                    m_Data = await File.ReadAllBytesAsync(path, m_Cancel.Token);
                    m_ResponseCode = 200;
                }
                else
                {
                    await Fetch(url);
                }
            }
            catch (Exception e)
            {
                m_Error = e switch
                {
                    HttpRequestException { InnerException: SocketException { SocketErrorCode: SocketError.HostNotFound } } => "Cannot resolve destination host",
                    OperationCanceledException => m_Aborted ? "Request aborted" : "Request timeout",
                    HttpRequestException or IOException => "Cannot connect to destination host",
                    _ => e.Message
                };
                m_Data = null;
            }
            m_Done = true;
        }

        private async Task Fetch(string url)
        {
            using (HttpResponseMessage response = await s_Client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token))
            using (Stream stream = await response.Content.ReadAsStreamAsync(m_Cancel.Token))
            {
                long length = response.Content.Headers.ContentLength ?? 0;
                MemoryStream memory = new MemoryStream();
                byte[] buffer = new byte[65536];
                int n;
                while ((n = await stream.ReadAsync(buffer, 0, buffer.Length, m_Cancel.Token)) > 0)
                {
                    memory.Write(buffer, 0, n);
                    if (length > 0) m_Progress = (float)memory.Length / length;
                }
                m_Data = memory.ToArray();
                m_ResponseCode = (long)response.StatusCode;
                if (m_ResponseCode >= 400) m_Error = "HTTP/1.1 " + m_ResponseCode + " " + response.ReasonPhrase;
            }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        private WebTransfer m_Transfer;

        public UnityWebRequest(string url)
        {
            this.url = url;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer() };
        }

        public string url { get; set; }
        // Seconds; 0 waits forever.
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        public string error { get { return m_Transfer?.error; } }
        public long responseCode { get { return m_Transfer?.responseCode ?? 0; } }
        public float downloadProgress { get { return m_Transfer?.progress ?? 0f; } }
        public bool isNetworkError { get { return m_Transfer?.networkError == true; } }
        public bool isHttpError { get { return responseCode >= 400; } }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call here starts a fresh transfer, while Unity throws an
            // InvalidOperationException when a request is sent twice.
            m_Transfer = new WebTransfer(url, timeout);
            if (downloadHandler != null) downloadHandler.m_Transfer = m_Transfer;
            return new UnityWebRequestAsyncOperation { m_IsDone = () => m_Transfer.isDone };
        }

        public void Dispose()
        {
            m_Transfer?.Abort();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public abstract class DownloadHandler
    {
        internal WebTransfer m_Transfer;

        public byte[] data { get { return m_Transfer?.data; } }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        /// <summary>
        /// The stub ignores readable, while in Unity it decides whether the downloaded texture's
        /// pixels stay readable from script.
        /// </summary>
        public DownloadHandlerTexture(bool readable)
        {
        }

        public Texture2D texture { get { return m_Transfer?.texture; } }
    }
}
