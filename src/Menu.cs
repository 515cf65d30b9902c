using UnityEngine;

public class Menu : View
{
	/// <summary>
	/// View initializer. For dependency injections use.
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();
	}
}
