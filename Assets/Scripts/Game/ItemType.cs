/// <summary>
/// Kind of item an enhancement request is for, sent to the server as its number. No caller
/// names a kind, so only the numbers the server defines are used (cast from int).
/// </summary>
public enum ItemType
{
}
