// Stands in for NGUI 3.x widgets (UIWidget, UISprite, UILabel, UITexture), UIAtlas and NGUIText: values are kept, nothing is drawn.
using UnityEngine;

/// <summary>
/// Base of the drawn widgets; alpha is the colour's alpha.
/// </summary>
public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	public UIAtlas atlas;
	public string spriteName;
	public Type type;
	public FillDirection fillDirection;
	public Flip flip;
	public float fillAmount = 1f;
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }

	public string text = "";
	public Color gradientTop = Color.white;
	public Color gradientBottom = Color.white;
}

public class UITexture : UIWidget
{
}

/// <summary>
/// A sprite atlas asset, loaded through Resources; it has no members the scripts use.
/// </summary>
public class UIAtlas : Object
{
}

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }
}
