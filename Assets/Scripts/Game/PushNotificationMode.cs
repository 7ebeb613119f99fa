/// <summary>
/// Which push notifications the player receives, as the notification packets send it: the
/// receive type the option screen stores (userPushNotifyReceiveType, a short on the wire). Callers
/// pass the number through, so no mode is named here.
/// </summary>
public enum PushNotificationMode : short
{
}
