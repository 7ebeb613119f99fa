/// <summary>
/// Base of the creation (crafting) requests that CommonApi.CreateObjectSend sends without waiting.
/// </summary>
public abstract class CreationRequestObject : RequestPacket
{
}
