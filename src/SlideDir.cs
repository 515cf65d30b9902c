/// <summary>
/// Slide directions, with None at 0 so that an unset value means no slide.
/// </summary>
public enum SlideDir
{
	None,
	Up,
	Down,
	Left,
	Right
}
