/*
 * Manages one force-field object. It loads a prefab through the asset bundle manager, instantiates
 * it at a given position and rotation, and mirrors a stored active flag onto it. SetActive may be
 * called before the instance exists, and the flag is applied when the instance is created. Delete
 * also marks the object, so a load that finishes later destroys what it just created.
 */
using System.Collections;
using UnityEngine;

public class WvWForceObject
{
	private GameObject m_game_object;
	private int m_force_type;
	private bool m_active;
	private bool m_delete = false;

	// コンストラクタ
	public WvWForceObject()
	{
	}

	/// 力場Objectの発生種別.
	public int force_type {
		get { return m_force_type; }
		set { m_force_type = value; }
	}

	/// 力場Objectの有効状態設定
	public void SetActive (bool active)
	{
		m_active = active;
		if (m_game_object != null) {
			m_game_object.SetActive (active);
		}
	}

	/// 力場Objectを生成開始.
	public Coroutine CreateForceObjectStart (string resource_path, Vector3 position, Quaternion rotation)
	{
		// 力場Objectを生成.
		return CommonUtilBase.StartCoroutine (CreateForceObjectTask (resource_path, position, rotation));
	}

	/// 力場Objectを生成.
	public IEnumerator CreateForceObjectTask (string resource_path, Vector3 position, Quaternion rotation)
	{
		// リソースをロード.
		Object prefab = null;
		// The coroutine waits for the load. The callback keeps the loaded asset and ignores the
		// error text.
		yield return AssetBundleManager.LoadResourceStart (
			(string errorText, Object asset) => {
				prefab = asset;
			}, resource_path);

		// The loop runs only once and acts as a block with early exits, so the resource is
		// released below on every path.
		while (true) {
			// 力場Objectのリソースパスが無効なら処理しない.
			if (string.IsNullOrEmpty (resource_path)) {
				break;
			}
			// 力場Objectのリソースがロードできていないなら処理しない.
			if (!prefab) {
				// Unity's bool conversion treats a failed load (null asset) as false.
				break;
			}

			// 以前生成した力場Objectがあるなら削除.
			DeleteForceObject ();

			// 力場Objectを生成.
			m_game_object = Object.Instantiate (prefab) as GameObject;
			Transform transform = m_game_object.transform;
			transform.position = position;
			transform.rotation = rotation;
			// Applies the active state that was recorded before the load completed.
			m_game_object.SetActive (m_active);
			break;
		}

		// リソースのロードを解放.
		AssetBundleManager.UnassignResource (resource_path);

		// 強制削除が求められているなら削除.
		if (m_delete) {
			// Handles Delete being called while the load was pending.
			DeleteForceObject ();
		}
	}

	/// 力場Objectを削除.
	public void DeleteForceObject ()
	{
		// 以前生成した力場Objectがあるなら削除.
		if (m_game_object != null) {
			Object.Destroy (m_game_object);
		}
	}

	/// このクラスのオブジェクトを削除.
	public void Delete ()
	{
		DeleteForceObject ();
		m_delete = true;
	}
}
