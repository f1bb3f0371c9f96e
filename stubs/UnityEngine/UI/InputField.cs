// Stand-in for UnityEngine.UI.InputField: text kept within characterLimit, shown in its Text; onValueChanged/onEndEdit fire.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private string m_Text = string.Empty;
        private int m_CharacterLimit;
        private Text m_TextComponent;
        private Graphic m_Placeholder;

        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        public bool isFocused { get; private set; }

        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        private void SetText(string input, bool sendCallback)
        {
            string t = input ?? string.Empty;
            if (m_CharacterLimit > 0 && t.Length > m_CharacterLimit)
            {
                t = t.Substring(0, m_CharacterLimit);
            }
            if (t == m_Text)
            {
                return;
            }
            m_Text = t;
            UpdateLabel();
            if (sendCallback)
            {
                onValueChanged.Invoke(m_Text);
            }
        }

        // The label shows the text; the placeholder shows only while the text is empty.
        private void UpdateLabel()
        {
            if (m_TextComponent != null)
            {
                m_TextComponent.text = m_Text;
            }
            if (m_Placeholder != null)
            {
                m_Placeholder.enabled = m_Text.Length == 0;
            }
        }

        public void ActivateInputField()
        {
            if (IsActive() && IsInteractable())
            {
                isFocused = true;
            }
        }

        // Leaving the field ends the edit and sends onEndEdit with the text.
        public void DeactivateInputField()
        {
            if (!isFocused)
            {
                return;
            }
            isFocused = false;
            onEndEdit.Invoke(m_Text);
        }
    }
}
