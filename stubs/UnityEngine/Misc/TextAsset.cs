// Stand-in for UnityEngine.TextAsset: the text of a text file asset.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string m_Text;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            m_Text = text ?? string.Empty;
        }

        public string text
        {
            get { return m_Text; }
        }

        public override string ToString()
        {
            return m_Text;
        }
    }
}
