namespace UReact
{
	/// <summary>
	/// A texture drawn by a UITexture.
	/// </summary>
	[InternalView]
	[AddComponent(typeof(UITexture))]
	public class UTexture : View
	{
	}
}
