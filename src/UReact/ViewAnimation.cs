namespace UReact
{
	/// <summary>
	/// An animation a view field can name; nothing plays it.
	/// </summary>
	public class ViewAnimation
	{
	}
}
