// Stand-in for Unity's WWWForm: the fields of a form post, URL-encoded as Unity sends them. Unity is served by
// no registry.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            m_Fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }

        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> pair in m_Fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(pair.Value ?? ""));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }
}
