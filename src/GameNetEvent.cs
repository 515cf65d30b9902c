/// <summary>
/// Network event identifiers with implicit values from User_Match at 0 up to
/// User_SendBattleCurrentInfo at 20; inserting or reordering entries shifts every later value.
/// </summary>
public enum GameNetEvent
{
	User_Match,
	User_MatchCancel,
	User_GameForceQuit,
	User_SendCMD,
	User_Normal,
	User_SendShootResult,
	User_SendBattleResult,
	User_SendName,
	User_SendNation,
	User_GetRankList,
	User_Purchase,
	User_AddCurrency,
	User_AddOffer,
	User_GetTime,
	User_GetCareerDeadline,
	User_GetDailyDeadline,
	User_SendBattleEnd,
	User_SendPersonData,
	User_Emotion,
	User_SendShootCurrentInfo,
	User_SendBattleCurrentInfo
}
