using System.Collections.Generic;

namespace Locksync
{
	/// <summary>
	/// Frames received and not yet run, by index. A frame added again under the same index replaces
	/// the earlier one. MainLoopManager takes them out in index order.
	/// </summary>
	public static class FrameManager
	{
		public static readonly Dictionary<int, Frame> Frames = new Dictionary<int, Frame>();

		public static void AddFrame(int index, Frame f)
		{
			Frames[index] = f;
		}
	}
}
