/*
 * Replaces a field's force-field objects. It deletes the previous ones, then creates one object
 * per data entry for the field. Entries that match the current force type are loaded one after
 * another, each waited for. The remaining entries are then started without waiting and stay
 * inactive. SetForceType only switches which objects are active.
 */
using System.Collections;

public class WvWForceObjectManager
{
	private WvWForceObject[] m_force_objects = new WvWForceObject[0];

	// コンストラクタ
	public WvWForceObjectManager ()
	{
	}

	/// 力場Objectを生成.
	public IEnumerator CreateForceObjectTask (int field_no, int force_type)
	{
		// 以前生成した力場オブジェクトを削除.
		foreach (WvWForceObject old_force_object in m_force_objects) {
			// Delete also marks these objects, so their unfinished loads destroy the result on
			// completion.
			old_force_object.Delete ();
		}

		// WvWForceObjectデータから、指定フィールドに配置する力場を取得.
		WvWForceObjectElement[] bgm_data_array = GlobalResources.GLOBAL_RESOURCES.wvwForceObjectData.FindAll (field_no);

		// 生成した力場オブジェクト格納用.
		m_force_objects = new WvWForceObject[bgm_data_array.Length];

		// 配置する力場オブジェクトを設定.
		for (int i = 0; i < m_force_objects.Length; i++) {
			// データから力場オブジェクトを生成.
			m_force_objects [i] = new WvWForceObject ();
			WvWForceObject force_object = m_force_objects [i];
			WvWForceObjectElement data = bgm_data_array [i];
			force_object.force_type = data.force_type;

			// 現在の力場状態に合わせて有効状態を設定.
			force_object.SetActive (force_type == data.force_type);

			// 現在の力場状態の力場オブジェクトは生成完了を待つ.
			if (data.force_type == force_type) {
				// For example, with entry types [0, 1, 0] and force_type 0, entries 0 and 2 are
				// each loaded before the loop continues.
				yield return force_object.CreateForceObjectStart (data.resource_path, data.position, data.rotation);
			}
		}

		// 残りの力場オブジェクトは完了を待たずに生成.
		for (int i = 0; i < bgm_data_array.Length; i++) {
			WvWForceObjectElement data = bgm_data_array [i];
			WvWForceObject force_object = m_force_objects [i];
			if (data.force_type != force_type) {
				// Not awaited, so the coroutine can end before these instances exist.
				force_object.CreateForceObjectStart (data.resource_path, data.position, data.rotation);
			}
		}
	}

	/// 指定した力場状態のみ力場Objectの有効状態を設定.
	public void SetForceType (int force_type)
	{
		foreach (var force_object in m_force_objects) {
			force_object.SetActive (force_object.force_type == force_type);
		}
	}

	/// 力場Objectをクリア.
	public void Clear ()
	{
		foreach (WvWForceObject force_object in m_force_objects) {
			force_object.Delete ();
		}

		// 力場Object格納バッファ初期化.
		m_force_objects = new WvWForceObject[0];
	}
}
