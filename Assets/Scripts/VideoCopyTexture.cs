/*
 * Each frame, mirrors a MediaPlayerCtrl's video texture onto this object's MeshRenderer material
 * while the player is paused or playing.
 */
using UnityEngine;

public class VideoCopyTexture : MonoBehaviour 
{
	public MediaPlayerCtrl m_srcVideo;

	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update ()
	{
		if (m_srcVideo != null)
		{
			if (m_srcVideo.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED 
				|| m_srcVideo.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING) 
			{
				if (m_srcVideo.GetVideoTexture() != null)
				{
					// Compares first so the assignment happens only when the player's texture
					// object changes.
					if (GetComponent<MeshRenderer>().material.mainTexture != m_srcVideo.GetVideoTexture()) 
					{
						GetComponent<MeshRenderer>().material.mainTexture = m_srcVideo.GetVideoTexture();
					}
				}
			}
		}
    }
}
