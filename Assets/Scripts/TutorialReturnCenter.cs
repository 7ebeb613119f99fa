/*
 * Waits five seconds after the component starts, then sends one chat message with 40000 formatted
 * into its placeholder.
 */
using UnityEngine;
using System.Collections;

public class TutorialReturnCenter : MonoBehaviour {

	public TutorialReturnCenter inst;

	////////////////////////////////////////////////////////////////////////////////////////////////
	IEnumerator Start () {
		yield return new WaitForSeconds(5.0f);
		CommonApi.ChatSay(0, string.Format("移動サーバーのメモリが圧迫しているので、移動サーバーを停止します。\nある施設を利用して、次の施設に移動してください。\n利用できる施設 {0}", 40000));
	}

	////////////////////////////////////////////////////////////////////////////////////////////////
	// Update is called once per frame.
	private void Update() {
	}
}
