using UnityEngine;
using UReact;

/// <summary>
/// A sprite drawn by a UISprite. The atlas is loaded once, in Initialize, and only when Altas is
/// set; UpdateBehavior applies Src (when set) and Color.
/// </summary>
[AddComponent(typeof(UISprite))]
public class Image : View
{
	public string Altas;
	[ChangeHandler("UpdateBehavior")]
	public string Src;
	[ChangeHandler("UpdateBehavior")]
	public Color Color = Color.white;

	public override void Initialize()
	{
		base.Initialize();
		if (!string.IsNullOrEmpty(Altas))
			GetComponent<UISprite>().atlas = Resources.Load(Altas, typeof(UIAtlas)) as UIAtlas;
	}

	public override void UpdateBehavior()
	{
		base.UpdateBehavior();
		UISprite sprite = GetComponent<UISprite>();
		if (Src != null)
			sprite.spriteName = Src;
		sprite.color = Color;
	}
}
