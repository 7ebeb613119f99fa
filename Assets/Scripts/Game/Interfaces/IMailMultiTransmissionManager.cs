using System;

/// <summary>Sends one mail to many receivers (friends or guild members).</summary>
public interface IMailMultiTransmissionManager
{
	void Transmission(Action<ServerApiResult> dst, string subject, string message);
}
