/// <summary>Keys of texts read through Module.gwl(Enum) (object names of the result screens).</summary>
public enum StringTableKeyStartIndex
{
	SD_TOTALPOINTRANKINGRESULT_CONTROL,
}
