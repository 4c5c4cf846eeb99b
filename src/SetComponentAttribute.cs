using System;

/// <summary>
/// Names where a serialized reference field finds its object, relative to the component that holds
/// it: "this" is the component's own GameObject, "./Name" is an object named Name beside it (under
/// the same root, else anywhere in the scene), any other path is a child path for Transform.Find.
/// With a count the field is an array and the path a format, e.g. ("item{0}", 6) gives item0..item5.
/// The scene (here the player's scene loader) fills the fields from these paths.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class SetComponentAttribute : Attribute
{
	public readonly string path;
	public readonly int count;

	public SetComponentAttribute(string path) : this(path, 0)
	{
	}

	public SetComponentAttribute(string path, int count)
	{
		this.path = path;
		this.count = count;
	}
}

/// <summary>
/// Same lookup as SetComponent for a single reference that the component cannot work without.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class CheckComponentAttribute : Attribute
{
	public readonly string path;

	public CheckComponentAttribute(string path)
	{
		this.path = path;
	}
}
