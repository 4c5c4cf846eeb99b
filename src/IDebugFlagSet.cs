/// <summary>
/// Marks a row of the debug flag lists.
/// </summary>
public interface IDebugFlagSet {
}
