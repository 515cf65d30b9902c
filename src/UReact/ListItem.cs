using UReact;

/// <summary>
/// An item of a scrolling list; dragging it drags the list.
/// </summary>
[AddComponent(typeof(UIDragScrollView))]
public class ListItem : View
{
}
