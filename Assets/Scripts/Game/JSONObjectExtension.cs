/// <summary>JSONObject helpers for callers that keep the fields in the project's dictionary.</summary>
public static class JSONObjectExtension
{
	/// <summary>ToDictionary as a CompactDictionary; null where ToDictionary gives null (not an object).</summary>
	public static CompactDictionary<string, string> ToCompactDictionary(this JSONObject json)
	{
		var dic = json.ToDictionary();
		return dic == null ? null : new CompactDictionary<string, string>(dic);
	}
}
