/*
 * Internal ITuple in the System namespace that requires only ToString, which every class already
 * has through object.ToString.
 */
namespace System
{
	internal interface ITuple
	{
		string ToString();
	}
}
