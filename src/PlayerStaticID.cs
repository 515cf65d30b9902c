/// <summary>
/// Reserved negative player IDs, Fake at -10 and AI at -20; 0 is not a member.
/// </summary>
public enum PlayerStaticID
{
	Fake = -10,
	AI = -20
}
