// Stand-in for Unity's WWW: a GET started at construction, waited on as a yield instruction, on the same
// transfer as UnityWebRequest (EngineHost.MapUrl, HttpClient or the disk). Unity is served by no registry.
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private readonly WebTransfer m_Transfer;
        private Texture2D m_Texture;

        public WWW(string url)
        {
            m_Transfer = new WebTransfer(url, 0);
        }

        public override bool keepWaiting { get { return !m_Transfer.isDone; } }
        public bool isDone { get { return m_Transfer.isDone; } }
        public string error { get { return m_Transfer.error; } }
        public byte[] bytes { get { return m_Transfer.data; } }
        public string text { get { return m_Transfer.text; } }

        // As in Unity, bytes that are no image give a small 8x8 texture instead.
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null && isDone) m_Texture = WebTransfer.Decode(bytes) ?? new Texture2D(8, 8);
                return m_Texture;
            }
        }
    }
}
