/*
 * Three binding kinds, with SingleBinding at 0 as the default.
 */
namespace UReact
{
	public enum BindingType
	{
		SingleBinding,
		MultiBindingTransform,
		MultiBindingFormatString
	}
}
