// Stands in for the MediaPlayerCtrl video player component. No video is decoded: a loaded clip is ready at
// once, has no frames (GetVideoTexture gives null) and ends on the first frame after Play.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public enum MEDIAPLAYER_STATE
	{
		NOT_READY,
		READY,
		END,
		PLAYING,
		PAUSED,
		STOPPED,
		ERROR,
	}

	public enum MEDIAPLAYER_ERROR
	{
		MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK = 200,
		MEDIA_ERROR_IO = -1004,
		MEDIA_ERROR_MALFORMED = -1007,
		MEDIA_ERROR_TIMED_OUT = -110,
		MEDIA_ERROR_UNSUPPORTED = -1010,
		MEDIA_ERROR_SERVER_DIED = 100,
		MEDIA_ERROR_UNKNOWN = 1,
	}

	public delegate void VideoEnd();

	public delegate void VideoReady();

	public delegate void VideoError(MEDIAPLAYER_ERROR errorCode, MEDIAPLAYER_ERROR errorCodeExtra);

	public string saveFileRoot;

	public VideoEnd OnEnd;
	public VideoReady OnReady;
	public VideoError OnVideoError;

	MEDIAPLAYER_STATE mState = MEDIAPLAYER_STATE.NOT_READY;

	public MEDIAPLAYER_STATE GetCurrentState()
	{
		return mState;
	}

	public Texture2D GetVideoTexture()
	{
		return null;
	}

	public void Load(string strFileName)
	{
		mState = MEDIAPLAYER_STATE.READY;
		if (OnReady != null) OnReady();
	}

	public void Play()
	{
		if (mState != MEDIAPLAYER_STATE.NOT_READY && mState != MEDIAPLAYER_STATE.ERROR) mState = MEDIAPLAYER_STATE.PLAYING;
	}

	public void Stop()
	{
		if (mState != MEDIAPLAYER_STATE.NOT_READY) mState = MEDIAPLAYER_STATE.STOPPED;
	}

	public void UnLoad()
	{
		mState = MEDIAPLAYER_STATE.NOT_READY;
	}

	/// <summary>No sound is played, so there is nothing to set.</summary>
	public void SetVolume(float fVolume)
	{
	}

	void Update()
	{
		if (mState == MEDIAPLAYER_STATE.PLAYING)
		{
			mState = MEDIAPLAYER_STATE.END;
			if (OnEnd != null) OnEnd();
		}
	}
}
