using UnityEngine;
using UReact;

/// <summary>
/// A text drawn by a UILabel. UpdateBehavior, which a change of a member through SetValue or a
/// binding runs, applies Text (when set), Color and the gradient colours, so a plain write of Color
/// shows with the next text change.
/// </summary>
[AddComponent(typeof(UILabel))]
public class Label : View
{
	[ChangeHandler("UpdateBehavior")]
	public string Text;
	[ChangeHandler("UpdateBehavior")]
	public Color Color = Color.white;
	[ChangeHandler("UpdateBehavior")]
	public Color GradientTopColor = Color.white;
	[ChangeHandler("UpdateBehavior")]
	public Color GradientBottomColor = Color.white;

	public override void UpdateBehavior()
	{
		base.UpdateBehavior();
		UILabel label = GetComponent<UILabel>();
		if (Text != null)
			label.text = Text;
		label.color = Color;
		label.gradientTop = GradientTopColor;
		label.gradientBottom = GradientBottomColor;
	}
}
