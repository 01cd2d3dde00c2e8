// Stand-in for Unity's WWW: a GET started at construction, on UnityWebRequest's transfer.
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        private readonly WebTransfer m_Transfer;
        private Texture2D m_Texture;

        public WWW(string url)
        {
            m_Transfer = new WebTransfer(url, 0);
        }

        public override bool keepWaiting { get { return !isDone; } }
        public bool isDone { get { return m_Transfer.isDone; } }
        public string error { get { return m_Transfer.error; } }

        public void Dispose()
        {
            m_Transfer.Abort();
        }

        // As in Unity, bytes that are no image give an 8x8 texture.
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null && isDone) m_Texture = m_Transfer.texture ?? new Texture2D(8, 8);
                return m_Texture;
            }
        }
    }
}
