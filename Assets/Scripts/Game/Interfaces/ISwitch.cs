/// <summary>Button with an on/off state, grouped so that only one is on.</summary>
public interface ISwitch
{
	bool is_on { get; set; }
}
