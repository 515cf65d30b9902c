/// <summary>
/// Slot modes; None is 3, not 0, so an unset value reads as Free.
/// </summary>
public enum SlotMode
{
	Free,
	Pay,
	NoNet,
	None
}
