namespace UReact
{
	/// <summary>
	/// A clipped, scrolling panel holding its children.
	/// </summary>
	[InternalView]
	[AddComponent(typeof(UIPanel))]
	[AddComponent(typeof(UIScrollView))]
	[RemoveComponent(typeof(UIWidget))]
	public class List : View
	{
	}
}
