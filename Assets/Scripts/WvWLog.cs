/*
 * Lazily created singleton that keeps a list of log strings and survives scene loads. OnDestroy
 * clears the static reference, so the next access creates a new, empty log.
 */
using UnityEngine;
using System.Collections.Generic;

public class WvWLog : MonoBehaviour
{
	private static WvWLog m_Instance;
	private List<string> m_Log = new List<string>();

	public static WvWLog Instance
	{
		get
		{
			if (m_Instance == null)
			{
				GameObject go = new GameObject("[RelicLog]");
				m_Instance = go.AddComponent<WvWLog>();
				DontDestroyOnLoad (m_Instance);
			}
			return m_Instance;
		}
	}

	public List<string> Log
	{
		get { return m_Log; }
	}

	/// <summary>
	/// Delete and Clear do nothing when no instance exists, unlike AddMessage, which creates one
	/// through Instance.
	/// </summary>
	public static void Delete()
	{
		if (m_Instance != null)
		{
			// Unity destroys the object at the end of the frame, so m_Instance stays set until
			// OnDestroy runs.
			Destroy (m_Instance.gameObject);
		}
	}

	public static void Clear()
	{
		if (m_Instance != null)
		{
			m_Instance.m_Log.Clear ();
		}
	}

	public static void AddMessage(string message)
	{
		Instance.m_Log.Add (message);
	}
	
	private void OnDestroy()
	{
		m_Instance = null;
	}
}
