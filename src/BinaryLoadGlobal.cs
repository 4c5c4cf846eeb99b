/// <summary>
/// CoreSystem.BinaryLoad under the name the files without "using CoreSystem" use.
/// </summary>
public class BinaryLoad : CoreSystem.BinaryLoad
{
}
