public partial class CommonApi
{
	/// <summary>
	/// Entry name of the asset revision list (the hash db) in the archive the asset bundle manager
	/// downloads; the archive is named after it.
	/// </summary>
	public const string HASH_DB_FILE_NAME = "hashdb.csv";

	/// <summary>The revision list entry the asset bundle manager reads out of that archive.</summary>
	public const string revisionListPath = HASH_DB_FILE_NAME;

	/// <summary>
	/// Error number handed to the sign-in callback when no server answered in time (kept apart
	/// from the server's own statuses, which are not negative).
	/// </summary>
	public const int ERROR_CODE_TIMEOUT = -1;
}
