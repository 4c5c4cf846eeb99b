// Stands in for Unity's UI (UnityEngine.UI.InputField): a selectable holding the entered text.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";

        // null is kept as an empty string
        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
