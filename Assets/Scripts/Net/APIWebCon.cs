using System;
using System.Collections;

/// <summary>One-off web API connections: a request form and the handler of its answer (run by g.api.CallWebApi).</summary>
public static class APIWebCon
{
	/// <summary>A request form that is sent as a packet.</summary>
	public interface IRequestData
	{
		RequestPacket packet { get; }
	}

	public class OneTimeConnectData
	{
		private Action<ResponsePacket> m_response_event;

		public IRequestData SetSendData { get; set; }

		public void SetResponseEvent(Action<ResponsePacket> response_event)
		{
			m_response_event = response_event;
		}

		/// <summary>The connection ready to be called.</summary>
		public OneTimeConnectData SetConnectData()
		{
			return this;
		}

		/// <summary>Sends the form and hands the answer to the response event.</summary>
		public IEnumerator Connect()
		{
			ResponsePacket answer = null;
			yield return NetManager.inst.ExchangePacket((ResponsePacket res) => answer = res, SetSendData.packet);
			if (m_response_event != null)
			{
				m_response_event(answer);
			}
		}
	}
}

/// <summary>The game's shared services (g.api: the web API caller).</summary>
public static class g
{
	public static readonly WebApiCaller api = new WebApiCaller();
}

/// <summary>Runs one-off web API connections.</summary>
public class WebApiCaller
{
	public IEnumerator CallWebApi(APIWebCon.OneTimeConnectData connect_data)
	{
		return connect_data.Connect();
	}
}

/// <summary>Sends web API forms to the game server as commands.</summary>
public static class Protocol
{
	/// <summary>Counts an NPC function: the command uri with the function number; onResponse gets the command's answer.</summary>
	public static void Send(string uri, GameWebAPI.RequestStatusUpdateNPCAction form, Action<string[]> onResponse)
	{
		if (onResponse == null)
		{
			GameCommandApi.RequestCommand(uri, (int)form.Data.funcType);
			return;
		}
		GameCommandApi.CallCommand(onResponse, uri, (int)form.Data.funcType);
	}
}
