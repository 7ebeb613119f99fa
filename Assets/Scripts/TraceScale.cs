using System.Runtime.CompilerServices;
using UnityEngine;

// ターゲットのスケールを自身に反映する
// 親がtweenScaleReverseを使用した情報を元にScaleしようとしてして、最後のフレームだけ変な情報が混入するため
// それを復元する必要がある処理をした

public class TraceScale : MonoBehaviour
{
	[SerializeField]
	public Transform targetTransform;       // ターゲット情報


	[SerializeField]
	public float multiply = 1;

	// Update is called once per frame
	void LateUpdate ()
	{
		// 親（正しいはずの値）をスケールをこの値にする
		transform.localScale = targetTransform.localScale * multiply;
	}
}
