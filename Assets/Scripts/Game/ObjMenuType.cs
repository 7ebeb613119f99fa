/// <summary>Kind of menu of a WvW field object (CommonApi.WvWObjectMenuInfoGet sends it as a number).</summary>
public enum ObjMenuType
{
}
