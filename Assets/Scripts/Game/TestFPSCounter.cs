using UnityEngine;

/// <summary>Counts the frames shown each second (a debug display; the menu hides or shows it).</summary>
public class TestFPSCounter : MonoBehaviour
{
	public bool isVisible;

	/// <summary>Frames counted in the last whole second.</summary>
	public int fps;

	private int m_Frames;
	private float m_SecondStart;

	private void Update()
	{
		m_Frames++;
		if (Time.realtimeSinceStartup - m_SecondStart >= 1f)
		{
			fps = m_Frames;
			m_Frames = 0;
			m_SecondStart = Time.realtimeSinceStartup;
		}
	}
}
