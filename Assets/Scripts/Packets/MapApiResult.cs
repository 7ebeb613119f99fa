/// <summary>
/// Result code of a field (map) server call, as MobfieldInResponse.inResult and the field API helpers
/// report it. Success is spelled several ways by the callers; those spellings share one value.
/// </summary>
public enum MapApiResult
{
	Failed = 0,
	Success = 16,
	SUCCESS = Success,
	RESULT_OK = Success,
	MAP_API_RESULT_OK = Success,
	Maintenance,
	ServerFull,
	ChangeOriginServer,
	InSiteMap_GMMapout,
	In_Subbag_Over,
	DELETE_QUEST,
}
