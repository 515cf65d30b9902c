/*
 * Units for element sizes; Pixels is 0 and the default.
 */
namespace UReact
{
	public enum ElementSizeUnit
	{
		Pixels,
		Percents,
		Elements,
		Scale,
		ScaleBasedHeight
	}
}
