/// <summary>One entry of a list box or pull-down: the text shown and the value it stands for.</summary>
public class UiListlItemParam
{
	public string labelText;
	public object metaData;

	public UiListlItemParam(string labelText, object metaData)
	{
		this.labelText = labelText;
		this.metaData = metaData;
	}
}
