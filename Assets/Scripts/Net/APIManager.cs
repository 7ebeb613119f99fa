using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The game's web API: posts a request to a URL of the web API host and reads the JSON answer into
/// the response packets the request expects (public fields by name).
/// </summary>
public class APIManager
{
	public static readonly APIManager inst = new APIManager();

	/// <summary>The http URL of a web API path.</summary>
	public static string Url(string path)
	{
		return "http://" + GameConstants.WebAPIHttpHost + "/api/" + path;
	}

	/// <summary>Sends request to url; afterwards request.wasError is null on success and the packets are read.</summary>
	public IEnumerator request(string url, ApiRequest request, ResponseHandler handler)
	{
		string text = null;
		string error = null;
		yield return WWWUtil.RequestTask((t, e, s) =>
		{
			text = t;
			error = e;
		}, url, request.postParam, GameSystem.inst, 3, 30f, WWWUtil.CHECK_NONE);

		if (string.IsNullOrEmpty(error) && string.IsNullOrEmpty(text))
		{
			error = "no answer";
		}
		request.wasError = string.IsNullOrEmpty(error) ? null : error;
		if (request.wasError != null)
		{
			yield break;
		}
		request.Read(new JSONObject(text));
		if (handler != null && handler.getResponse != null)
		{
			foreach (ResponsePacket packet in request.responses.Values)
			{
				handler.getResponse(packet);
			}
		}
	}
}

/// <summary>What to do with the answers of an APIManager request.</summary>
public class ResponseHandler
{
	/// <summary>Called with each response packet read.</summary>
	public Action<ResponsePacket> getResponse;
	/// <summary>The player status is read again after the answer.</summary>
	public bool useUpdateStatus;
	/// <summary>The request is sent even while another one runs.</summary>
	public bool alwaysRequestEnabled;
}

/// <summary>A request of the web API: the posted parameters, the packets expected back and the outcome.</summary>
public class ApiRequest
{
	public readonly string postParam;
	/// <summary>Null once answered; otherwise the error.</summary>
	public string wasError = "not sent";
	internal readonly Dictionary<PacketType, ResponsePacket> responses = new Dictionary<PacketType, ResponsePacket>();
	readonly Dictionary<PacketType, Type> expected = new Dictionary<PacketType, Type>();

	public ApiRequest(string postParam)
	{
		this.postParam = postParam;
	}

	/// <summary>Expects a packet of T (under the wire type of its [Packet] attribute) in the answer.</summary>
	public ApiRequest Expect<T>() where T : ResponsePacket, new()
	{
		expected[PacketCodec.TypeOf(typeof(T))] = typeof(T);
		return this;
	}

	/// <summary>The packet of the type read from the answer; null when none.</summary>
	public ResponsePacket GetResponseByType(PacketType type)
	{
		ResponsePacket packet;
		return responses.TryGetValue(type, out packet) ? packet : null;
	}

	/// <summary>Fills each expected packet's public string and number fields from the answer's fields of the same names.</summary>
	internal void Read(JSONObject answer)
	{
		foreach (KeyValuePair<PacketType, Type> pair in expected)
		{
			var packet = (ResponsePacket)Activator.CreateInstance(pair.Value);
			packet.packetType = pair.Key;
			foreach (FieldInfo field in pair.Value.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				JSONObject value = answer.GetField(field.Name);
				if (value == null)
				{
					continue;
				}
				if (field.FieldType == typeof(string))
				{
					field.SetValue(packet, value.type == JSONObject.Type.STRING ? value.str : value.ToString());
				}
				else if (field.FieldType == typeof(int))
				{
					field.SetValue(packet, (int)value.n);
				}
			}
			responses[pair.Key] = packet;
		}
	}
}

/// <summary>A request ready to send: where it goes and what it carries.</summary>
public class ApiSend
{
	public string url;
	public ApiRequest request;
}

/// <summary>The serial code request of the player.</summary>
public class SerialcodeRequestPlayer
{
	/// <summary>Asks the web API to take the code (checkOnly: only to check it); the answer gives the code as registered.</summary>
	public ApiSend CreateRequest(string code, bool checkOnly)
	{
		return new ApiSend
		{
			url = APIManager.Url("serialcode"),
			request = new ApiRequest("code=" + Uri.EscapeDataString(code) + "&check=" + (checkOnly ? 1 : 0))
				.Expect<SerialcodeResponsePacket>(),
		};
	}
}
