/// <summary>
/// Receives every packet the socket layer turns out, with its wire type.
/// </summary>
public delegate void PacketRecieveHandler(PacketType paketType, ResponsePacket packet);
