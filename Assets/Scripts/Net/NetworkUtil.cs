using System.Collections.Generic;

/// <summary>Helpers for the addresses of the game servers.</summary>
public static class NetworkUtil
{
	/// <summary>
	/// The hosts to try in turn for a server whose address is ip (one host, or several separated by
	/// ',' or ';'), each on port; ip itself when it names none.
	/// </summary>
	public static HostAndPort[] get_hostS(string ip, int port)
	{
		List<HostAndPort> hosts = new List<HostAndPort>();
		foreach (string host in (ip ?? string.Empty).Split(',', ';'))
		{
			string trimmed = host.Trim();
			if (trimmed.Length > 0)
			{
				hosts.Add(new HostAndPort(trimmed, port));
			}
		}
		if (hosts.Count == 0)
		{
			hosts.Add(new HostAndPort(ip ?? string.Empty, port));
		}
		return hosts.ToArray();
	}
}
