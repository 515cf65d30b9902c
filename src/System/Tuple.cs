/*
 * Defines a serializable one-element tuple in the System namespace whose ordering, equality,
 * hashing and text all defer to its single item. The public Equals, GetHashCode and CompareTo
 * route through the structural interfaces with default comparers.
 */
using System.Collections;
using System.Collections.Generic;

namespace System
{
	[Serializable]
	public class Tuple<T1> : IComparable, IStructuralEquatable, IStructuralComparable, ITuple
	{
		private T1 item1;

		public Tuple (T1 item1)
		{
			this.item1 = item1;
		}

		public T1 Item1 {
			get {
				return item1;
			}
		}

		int IComparable.CompareTo (object obj)
		{
			return ((IStructuralComparable)this).CompareTo (obj, Comparer<object>.Default);
		}

		int IStructuralComparable.CompareTo (object other, IComparer comparer)
		{
			Tuple<T1> tuple = other as Tuple<T1>;
			// Null sorts before any tuple, so this returns 1; a non-null object of another type
			// throws instead.
			if (tuple == null) {
				if (other == null) {
					return 1;
				}
				throw new ArgumentException ("other");
			}
			return comparer.Compare (item1, tuple.item1);
		}

		bool IStructuralEquatable.Equals (object other, IEqualityComparer comparer)
		{
			Tuple<T1> tuple = other as Tuple<T1>;
			// Null or any object that is not a Tuple<T1> compares unequal.
			if (tuple == null) {
				return false;
			}
			return comparer.Equals (item1, tuple.item1);
		}

		int IStructuralEquatable.GetHashCode (IEqualityComparer comparer)
		{
			return comparer.GetHashCode (item1);
		}

		string ITuple.ToString ()
		{
			return string.Format ("{0}", item1);
		}

		public override bool Equals (object obj)
		{
			return ((IStructuralEquatable)this).Equals (obj, EqualityComparer<object>.Default);
		}

		public override int GetHashCode ()
		{
			return ((IStructuralEquatable)this).GetHashCode (EqualityComparer<object>.Default);
		}

		public override string ToString ()
		{
			// An item of 5 prints as "(5)".
			return "(" + ((ITuple)this).ToString () + ")";
		}
	}
}
