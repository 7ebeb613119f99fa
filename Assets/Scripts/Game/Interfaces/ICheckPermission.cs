/// <summary>Asks the platform for a permission and tells whether it was granted.</summary>
public interface ICheckPermission
{
	bool IsAllowed { get; }
}
