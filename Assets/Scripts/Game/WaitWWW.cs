using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Waits (in a coroutine) for a web request that is already sent, up to a time limit, then tells
/// how it ended: answered with success, timed out, answered with an HTTP error status, or failed
/// on the network.
/// </summary>
public class WaitWWW : CustomYieldInstruction
{
	public enum Result
	{
		Success,
		Timeout,
		ErrorHttp,
		ErrorNetwork
	}

	public readonly UnityWebRequest www;
	public Result result;

	private readonly float m_LimitTime;
	private readonly string m_TimeoutMessage;
	private bool m_Ended;

	/// <param name="timeoutMessage">Logged when the time limit passes.</param>
	public WaitWWW(UnityWebRequest www, float timeout, string timeoutMessage)
	{
		this.www = www;
		m_LimitTime = Time.realtimeSinceStartup + timeout;
		m_TimeoutMessage = timeoutMessage;
	}

	public override bool keepWaiting
	{
		get
		{
			if (m_Ended)
			{
				return false;
			}
			if (www.isDone)
			{
				if (www.isNetworkError)
				{
					result = Result.ErrorNetwork;
				}
				else if (www.responseCode < 200 || 300 <= www.responseCode)
				{
					result = Result.ErrorHttp;
				}
				else
				{
					result = Result.Success;
				}
				m_Ended = true;
				return false;
			}
			if (m_LimitTime <= Time.realtimeSinceStartup)
			{
				result = Result.Timeout;
				Debug.LogWarning(m_TimeoutMessage);
				m_Ended = true;
				return false;
			}
			return true;
		}
	}
}
