/// <summary>
/// The save screen's detail panel for the selected slot: the same drawing as a slot button.
/// </summary>
public class SaveloadInfoHandler : SaveloadButtonHandler {
}
