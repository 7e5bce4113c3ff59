// Engine stand-in: UnityEngine.TextAsset, a file under Resources/ as text and bytes.
using System.Text;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        byte[] m_Bytes = new byte[0];

        public TextAsset() { }
        internal TextAsset(string name, byte[] bytes) { this.name = name; m_Bytes = bytes; }

        // UTF-8, without a byte order mark.
        public string text { get { return new UTF8Encoding(false).GetString(m_Bytes).TrimStart('\uFEFF'); } }
        public byte[] bytes { get { return m_Bytes; } }
        public override string ToString() { return text; }
    }
}
