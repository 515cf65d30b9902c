/*
 * Declares IStructuralComparable in the System namespace: it compares against another object
 * through a supplied IComparer.
 */
namespace System
{
	public interface IStructuralComparable
	{
		int CompareTo(object other, System.Collections.IComparer comparer);
	}
}
