/*
 * Receives Photon RPCs that add or remove a blocked user number and passes each one straight to
 * the VoiceChatManager instance.
 */
using UnityEngine;

public class PhotonRPCDelegator : Photon.MonoBehaviour {


	[PhotonEngine.PunRPC]
	public void AddBlockUser(int userNo)
	{
		VoiceChatManager.Instance.AddBlockUser(userNo);
	}
	[PhotonEngine.PunRPC]
	public void RemoveBlockUser(int userNo)
	{
		VoiceChatManager.Instance.RemoveBlockUser(userNo);
	}

}
