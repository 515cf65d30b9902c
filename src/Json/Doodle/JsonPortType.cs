/*
 * Whether a JSON port maps a field or a property; Field is 0 and the default.
 */
namespace Json.Doodle
{
	public enum JsonPortType
	{
		Field,
		Property
	}
}
