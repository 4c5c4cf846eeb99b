// Stands in for Unity's UI (UnityEngine.UI.Scrollbar): a selectable (the game only names the type).
namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
    }
}
