// Stand-in for UnityEngine.UI.Text: keeps the shown string and its font settings; nothing is rendered.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public override string ToString()
        {
            return m_Text;
        }
    }
}
