// Stands in for Unity's UI (UnityEngine.UI.InputField): a selectable holding the entered text, shown
// by its text component; the end of an edit fires onEndEdit with the text.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] Text m_TextComponent;
        [SerializeField] string m_Text = "";
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();

        public Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; }
        }

        // null is kept as an empty string
        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? "";
                if (m_TextComponent != null) m_TextComponent.text = m_Text;
            }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
        }

        // The keys of a typed line, then Return: the field takes focus with all its text selected,
        // so the typed text replaces it, and Return ends the edit.
        internal void Type(string s)
        {
            text = s;
            m_OnEndEdit.Invoke(m_Text);
        }
    }
}
