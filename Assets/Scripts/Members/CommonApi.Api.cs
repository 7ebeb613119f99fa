using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// CommonApi members the CommonApi parts call that none of them declares.
/// </summary>
public partial class CommonApi
{
	/// <summary>
	/// What TcpSocketWrapper_ReadyConnect reports: error 0 with the open wrapper, 2 when the host
	/// could not be reached (try again), 1 when the login has to start over.
	/// </summary>
	public class ReadyConnectEvent
	{
		public int error;
		public TcpSocketWrapper wrapper;
		public object userData;
	}

	/// <summary>
	/// The server inventory keeps avatar items under their avatar item id.
	/// </summary>
	public static int AvatarItemIDToServerInventoryItemID(int avatarItemId)
	{
		return avatarItemId;
	}

	/// <summary>
	/// Runs CommonApi's static coroutine of that name on the holder, waits the given number of
	/// frames and then calls then with the name.
	/// </summary>
	public static Coroutine Invoke(string taskName, MonoBehaviour holder, int waitFrames, Action<string> then)
	{
		return holder.StartCoroutine(InvokeTask(taskName, waitFrames, then));
	}

	private static IEnumerator InvokeTask(string taskName, int waitFrames, Action<string> then)
	{
		System.Reflection.MethodInfo method = typeof(CommonApi).GetMethod(taskName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static, null, Type.EmptyTypes, null);
		if (method != null)
		{
			IEnumerator task = method.Invoke(null, null) as IEnumerator;
			while (task != null && task.MoveNext())
			{
				yield return task.Current;
			}
		}
		for (int i = 0; i < waitFrames; i++)
		{
			yield return null;
		}
		if (then != null)
		{
			then(taskName);
		}
	}

	/// <summary>
	/// Opens a game connection to host:port and reports it to dst.
	/// </summary>
	public static void TcpSocketWrapper_ReadyConnect(string host, int port, object userData, Action<ReadyConnectEvent> dst)
	{
		TcpSocketWrapper wrapper = new TcpSocketWrapper();
		ReadyConnectEvent evt = new ReadyConnectEvent();
		evt.userData = userData;
		if (wrapper.setupSocket(host, port))
		{
			evt.error = 0;
			evt.wrapper = wrapper;
		}
		else
		{
			evt.error = 2;
		}
		dst(evt);
	}

	/// <summary>
	/// The connection cannot be set up again: drop it and go back to the title.
	/// </summary>
	public static void DisconnectError()
	{
		NetManager.inst.Disconnect();
		StartCoroutine(OpenErrorDialog(() => NetManager.inst.LogoutStart(), StringTable.SystemUI9, StringTable.SystemUI11, true));
	}

	/// <summary>
	/// Achievement clears kept for the party (the garage-saved counts).
	/// </summary>
	public static Coroutine GetOtherAchieveInfoList(Action<AchieveClearInfo[]> dst)
	{
		return AchieveGetClearInfoListStart(dst);
	}

	/// <summary>
	/// Calls a page of the web API (the current world's domain) with the parameters, as a form
	/// post or as a query, and hands the root element of the XML reply to dst. Nothing is handed
	/// on when the call fails or the reply is not XML.
	/// </summary>
	public static IEnumerator URLConnect(string page, Dictionary<string, string> parameters, bool isPost, Action<XmlElement> dst)
	{
		string url = ServerInfo.currentServerInfo.get_phpUri() + page;
		WWW www;
		if (isPost)
		{
			WWWForm form = new WWWForm();
			foreach (KeyValuePair<string, string> parameter in parameters)
			{
				form.AddField(parameter.Key, parameter.Value);
			}
			www = new WWW(url, form);
		}
		else
		{
			List<string> query = new List<string>();
			foreach (KeyValuePair<string, string> parameter in parameters)
			{
				query.Add(WWW.EscapeURL(parameter.Key) + "=" + WWW.EscapeURL(parameter.Value));
			}
			www = new WWW(query.Count == 0 ? url : url + "?" + string.Join("&", query.ToArray()));
		}
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("URLConnect " + page + ": " + www.error);
			yield break;
		}
		XmlDocument document = new XmlDocument();
		try
		{
			document.LoadXml(www.text);
		}
		catch (XmlException e)
		{
			Debug.LogError("URLConnect " + page + ": " + e.Message);
			yield break;
		}
		if (dst != null)
		{
			dst(document.DocumentElement);
		}
	}

	/// <summary>
	/// Fills the public fields of the packet from the child elements of the web API reply that
	/// bear the fields' names: a number, text or enum from the element's text, an array from every
	/// element of that name, a nested record from the element's own children.
	/// </summary>
	public static void setChildNodeData<T>(T packet, XmlElement xml) where T : class
	{
		if (packet != null && xml != null)
		{
			FillFields(packet, xml);
		}
	}

	private static void FillFields(object target, XmlElement xml)
	{
		foreach (System.Reflection.FieldInfo field in target.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
		{
			List<XmlElement> nodes = new List<XmlElement>();
			foreach (XmlNode child in xml.ChildNodes)
			{
				XmlElement element = child as XmlElement;
				if (element != null && element.Name == field.Name)
				{
					nodes.Add(element);
				}
			}
			if (nodes.Count == 0)
			{
				continue;
			}
			if (field.FieldType.IsArray)
			{
				Type elementType = field.FieldType.GetElementType();
				Array values = Array.CreateInstance(elementType, nodes.Count);
				for (int i = 0; i < nodes.Count; i++)
				{
					values.SetValue(ReadNode(elementType, nodes[i]), i);
				}
				field.SetValue(target, values);
			}
			else
			{
				field.SetValue(target, ReadNode(field.FieldType, nodes[0]));
			}
		}
	}

	private static object ReadNode(Type type, XmlElement node)
	{
		Type underlying = Nullable.GetUnderlyingType(type);
		if (underlying != null)
		{
			return string.IsNullOrEmpty(node.InnerText) ? null : ReadNode(underlying, node);
		}
		if (type == typeof(string))
		{
			return node.InnerText;
		}
		if (type.IsEnum)
		{
			return Enum.Parse(type, node.InnerText.Trim(), true);
		}
		if (type == typeof(bool))
		{
			string text = node.InnerText.Trim();
			return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
		}
		if (type.IsPrimitive || type == typeof(decimal))
		{
			return Convert.ChangeType(node.InnerText.Trim(), type, System.Globalization.CultureInfo.InvariantCulture);
		}
		object record = Activator.CreateInstance(type);
		FillFields(record, node);
		return record;
	}

	/// <summary>The hosts, or when there are none the ones fallback gives.</summary>
	private static HostAndPort[] null_or_default_hap_dat(HostAndPort[] hosts, Func<HostAndPort[]> fallback)
	{
		return hosts != null && hosts.Length > 0 ? hosts : fallback();
	}

	/// <summary>The hosts written as "host:port" (entries that are not are skipped).</summary>
	private static HostAndPort[] additional_hap_dat(string[] additional)
	{
		List<HostAndPort> hosts = new List<HostAndPort>();
		foreach (string entry in additional ?? new string[0])
		{
			int colon = entry.LastIndexOf(':');
			int port;
			if (colon > 0 && int.TryParse(entry.Substring(colon + 1), out port))
			{
				hosts.Add(new HostAndPort(entry.Substring(0, colon), port));
			}
		}
		return hosts.ToArray();
	}

	/// <summary>What QuestClearCheckStart hands back.</summary>
	public static class QuestClearCheck
	{
		public enum Result
		{
			NotClear = 0,
			Clear = 16,
		}
	}

	/// <summary>Waits until done answers true.</summary>
	public static WaitUntil WaitFor(Func<bool> done)
	{
		return new WaitUntil(done);
	}
}
