/// <summary>
/// Product identifiers numbered 0 to 14; the offer entries run in descending name order, unlike the
/// coin and gem entries.
/// </summary>
public enum SKU_ID
{
	coin1_99,
	coin4_99,
	coin9_99,
	coin19_99,
	coin49_99,
	coin99_99,
	gem1_99,
	gem4_99,
	gem9_99,
	gem19_99,
	gem49_99,
	gem99_99,
	offer19_99,
	offer9_99,
	offer4_99
}
