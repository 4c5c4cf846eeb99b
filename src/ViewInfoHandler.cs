/// <summary>
/// The information panel that slides in beside the main menu.
/// </summary>
public class ViewInfoHandler : ComponentsBase {
}
