// Stand-in for Unity's UnityWebRequest, its async operation and download handlers: Unity is served by no
// registry. The transfer runs on a background task (HttpClient for http/https, the disk for file:// URLs and
// rooted paths) after EngineHost.MapUrl, and its results show on the main thread once it has ended.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    // One GET transfer, shared by UnityWebRequest and WWW. Results are written before the volatile m_Done is
    // set and read only after it is seen set.
    internal sealed class WebTransfer
    {
        private static readonly HttpClient s_Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        private volatile bool m_Done;
        private volatile bool m_Aborted;
        private long m_Read;
        private long m_Length = -1;
        private byte[] m_Data;
        private string m_Error;
        private bool m_NetworkError;
        private long m_ResponseCode;

        public WebTransfer(string url, int timeoutSeconds)
        {
            if (timeoutSeconds > 0) m_Cancel.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
            string mapped = EngineHost.MapUrl(url);
            Task.Run(() => Run(mapped));
        }

        public bool isDone { get { return m_Done; } }
        public byte[] data { get { return m_Done ? m_Data : null; } }
        public string text { get { byte[] d = data; return d == null ? "" : Encoding.UTF8.GetString(d); } }
        public string error { get { return m_Done ? m_Error : null; } }
        public bool networkError { get { return m_Done && m_NetworkError; } }
        public long responseCode { get { return m_Done ? m_ResponseCode : 0; } }

        // Bytes read over Content-Length; 0 while the length is unknown, 1 once done.
        public float progress
        {
            get
            {
                if (m_Done) return 1f;
                long length = Interlocked.Read(ref m_Length);
                return length > 0 ? (float)Interlocked.Read(ref m_Read) / length : 0f;
            }
        }

        public void Abort()
        {
            if (m_Done) return;
            m_Aborted = true;
            m_Cancel.Cancel();
        }

        // A PNG decoded into a new texture; null when the bytes are no image.
        public static Texture2D Decode(byte[] bytes)
        {
            Texture2D tex = new Texture2D(2, 2);
            return bytes != null && tex.LoadImage(bytes) ? tex : null;
        }

        private async Task Run(string url)
        {
            try
            {
                if (url.StartsWith("file://") || Path.IsPathRooted(url))
                {
                    string path = url.StartsWith("file://") ? url.Substring(7) : url;
                    if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
                    m_Data = await File.ReadAllBytesAsync(path, m_Cancel.Token);
                    m_ResponseCode = 200;
                }
                else
                {
                    await Fetch(url);
                }
            }
            catch (HttpRequestException e)
            {
                SocketException socket = e.InnerException as SocketException;
                bool unresolved = socket != null && socket.SocketErrorCode == SocketError.HostNotFound;
                Fail(unresolved ? "Cannot resolve destination host" : "Cannot connect to destination host");
            }
            catch (OperationCanceledException)
            {
                Fail(m_Aborted ? "Request aborted" : "Request timeout");
            }
            catch (IOException)
            {
                Fail("Cannot connect to destination host");
            }
            catch (Exception e)
            {
                Fail(e.Message);
            }
            m_Done = true;
        }

        private async Task Fetch(string url)
        {
            using (HttpResponseMessage response = await s_Client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token))
            using (Stream stream = await response.Content.ReadAsStreamAsync(m_Cancel.Token))
            {
                Interlocked.Exchange(ref m_Length, response.Content.Headers.ContentLength ?? -1);
                MemoryStream memory = new MemoryStream();
                byte[] buffer = new byte[65536];
                int n;
                while ((n = await stream.ReadAsync(buffer, 0, buffer.Length, m_Cancel.Token)) > 0)
                {
                    memory.Write(buffer, 0, n);
                    Interlocked.Add(ref m_Read, n);
                }
                m_Data = memory.ToArray();
                m_ResponseCode = (long)response.StatusCode;
                if (m_ResponseCode >= 400) m_Error = "HTTP/1.1 " + m_ResponseCode + " " + response.ReasonPhrase;
            }
        }

        private void Fail(string message)
        {
            m_Error = message;
            m_NetworkError = true;
            m_Data = null;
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

        public bool isDone { get { return m_Transfer != null && m_Transfer.isDone; } }
        public string error { get { return m_Transfer == null ? null : m_Transfer.error; } }
        public long responseCode { get { return m_Transfer == null ? 0 : m_Transfer.responseCode; } }
        public float downloadProgress { get { return m_Transfer == null ? 0f : m_Transfer.progress; } }
        public bool isNetworkError { get { return m_Transfer != null && m_Transfer.networkError; } }
        public bool isHttpError { get { return isDone && !isNetworkError && responseCode >= 400; } }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            WebTransfer transfer = new WebTransfer(url, timeout);
            m_Transfer = transfer;
            if (downloadHandler != null) downloadHandler.m_Transfer = transfer;
            return new UnityWebRequestAsyncOperation { m_IsDone = () => transfer.isDone };
        }

        public void Dispose()
        {
            if (m_Transfer != null) m_Transfer.Abort();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public abstract class DownloadHandler
    {
        internal WebTransfer m_Transfer;

        public bool isDone { get { return m_Transfer != null && m_Transfer.isDone; } }
        public byte[] data { get { return m_Transfer == null ? null : m_Transfer.data; } }
        public string text { get { return m_Transfer == null ? "" : m_Transfer.text; } }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        private Texture2D m_Texture;
        private bool m_Decoded;

        public DownloadHandlerTexture(bool readable)
        {
        }

        // Decoded once the transfer is done; null when the bytes are no image.
        public Texture2D texture
        {
            get
            {
                if (!m_Decoded && isDone)
                {
                    m_Decoded = true;
                    m_Texture = WebTransfer.Decode(data);
                }
                return m_Texture;
            }
        }
    }
}
