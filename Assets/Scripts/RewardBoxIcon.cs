/*
 * Shows one reward box icon, created from a Resources prefab under the center UI anchor and placed
 * near the left edge. Awake stores each new instance in the static inst, which IconCreate,
 * IconDelete and IconOnOff all check, so a second create returns null until IconDelete clears
 * inst. Clicking opens the temporary item window and hides the return-home dialog. ShakeStart
 * turns on the shake tween, and Update turns it off after SHAKE_TIME.
 */
using UnityEngine;

// 冒険中のホームへ戻るににランダムで出現する宝箱
public class RewardBoxIcon : MonoBehaviour
{
	public enum IconType
	{
		RewardBoxShow,      // 宝箱を表示
		RewardBoxUI,        // UIを表示
	}

	private const float SHAKE_TIME = 0.6f;	// 揺れている時間
	private float shakeStartTime;			// 揺れ始めた時間

	private IconType type;						// 現在の状態
	public static RewardBoxIcon inst = null;

	// render
	[SerializeField] private UILabel _nameLabel;
	[SerializeField] private UISprite _iconSprite;
	[SerializeField] private UITweener _shakeTween;

	// member
	public UILabel nameLabel { get { return _nameLabel; } }
	public UISprite iconSprite { get { return _iconSprite; } }
	private UITweener shakeTween { get { return _shakeTween; } }

	public static RewardBoxIcon IconCreate()
	{
		// An existing icon blocks creation, so callers must handle a null result.
		if (inst)
		{
			return null;
		}

		GameObject iconObject = Resources.Load("WorldMap/Icon/RewardBoxIcon") as GameObject;
		iconObject = GameObject.Instantiate(iconObject) as GameObject;
		RewardBoxIcon icon = iconObject.GetComponent<RewardBoxIcon>();

		Vector3 cale = icon.iconSprite.transform.localScale;
		iconObject.transform.SetParent(GameSystemBase.AnchorCenter.transform, false);

		// 正しい位置を計算

		float uiw = GameSystemBase.UIRootWidth;
		float uih = GameSystemBase.UIRootHeight;
		// With a root width of 1280 and a sprite scale x of 100, x = -640 + 50 + 20 = -570.
		iconObject.transform.localPosition = new Vector3(-uiw * 0.5f + cale.x * 0.5f + 20, uih * 0.5f - cale.y * 0.5f - 310, 30);

		return icon;
	}

	public static void IconDelete()
	{
		if (inst)
		{
			GameObject.Destroy(inst.gameObject);
			inst = null;
		}
	}

	// Use this for initialization
	void Awake ()
	{

		// staticを参照にいれておく

		inst = this;

		// 初期

		if ((UIManager.playerControlPad.Visible && (PvController.m_inst == null)))
		{
			type = IconType.RewardBoxShow;

			nameLabel.text = string.Empty;

			shakeTween.enabled = false;
		}
		else
		{
			gameObject.SetActive(false);
		}

	}

	// 押された時
	void OnClick()
	{
		TemporaryItemWindow.Create((res)=>
		{
		});
		ReturnHomePointDialog dialog = NetManager.inst.returnHomeDialog;
		if (dialog != null)
		{
			dialog.SetDialogVisible(false);
		}
	}

	// 可視性制御
	public static void IconOnOff(bool enable)
	{
		if (inst == null)
		{
			return;
		}

		inst.gameObject.SetActive(enable);
	}

	/////////////////////////////////////////////////////
	// アニメーション系
	/////////////////////////////////////////////////////

	// 揺れ開始
	public void ShakeStart()
	{
		// Returning early keeps repeated calls from pushing back the end time.
		if (shakeTween.enabled == true)
		{
			return;
		}
		// This holds the end time: a shake started at 10.0 stops once Time.time passes 10.6.
		shakeStartTime = Time.time + SHAKE_TIME;
		shakeTween.enabled = true;
	}

	// Update is called once per frame
	void Update ()
	{
		// 揺れ

		if (shakeTween.enabled)
		{
			if (Time.time > shakeStartTime)
			{
				shakeTween.enabled = false;
				// The tween may stop partway, so the rotation is reset to level.
				transform.localRotation = Quaternion.identity;
			}
		}
	}
}
