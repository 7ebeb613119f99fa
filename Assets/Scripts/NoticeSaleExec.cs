/*
 * Shows a countdown icon for beginner gacha sales when the player is in a PVP room.
 * CheckNoticeSale starts a coroutine that fetches the shop revision. When the manager's revision
 * check passes, the coroutine downloads the gacha list and stores only the beginner categories in
 * the manager. It then builds the icon from the manager's limit time. The isExecNow flag blocks
 * overlapping runs until an exit path clears it, and Update then refreshes the label once a minute
 * and removes the icon when it reports expiry.
 */
using PaidShop;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NoticeSaleExec : MonoBehaviour 
{
	// 一秒毎に動いても意味ないので、一分に一回。
	private readonly float updateInterval = 60f;
	
	/// <summary>
	/// Holds the beginner gacha list and the current icon. It is created in Awake, so the other
	/// methods rely on Awake having run first.
	/// </summary>
	private NoticeSaleManager manager;
	
	/// <summary>
	/// Stays set for a whole coroutine run; each exit path clears it, directly or through
	/// CreateNoticeIconExec, so later checks can start again.
	/// </summary>
	private bool isExecNow;
	/// <summary>
	/// Seconds gathered since the last label refresh; it only advances while an icon exists.
	/// </summary>
	private float updateTimer;

	#region stateMethod
	private void Awake()
	{
		manager = new NoticeSaleManager();
	}
	
	/// <summary>
	/// Ignored while a run is in progress, when the field is not a PVP room, or while the room is
	/// being edited.
	/// </summary>
	public void CheckNoticeSale(FieldElement checkField)
	{
		if(isExecNow == true) return;
		if(CheckField(checkField) == false) return;
		
		StartCoroutine(CheckNoticeSaleExec());
	}

	private bool CheckField(FieldElement checkField)
	{
		if(checkField.field_type != FieldType.PVPROOM) return false;
		if(MenuIconManagerBase.IsRoomEdit == true) return false;
		
		return true;
	}

	private IEnumerator CheckNoticeSaleExec() 
	{
		isExecNow = true;

		string nowRivision = string.Empty;
		
		bool isGetRivisinResult = false;
		// The callback writes into locals that are read only after the yield, so the result is
		// ready by the next line.
		yield return PaidShopUtil.GetShopRevision((string revision, bool isSuccess) => 
		{
			nowRivision = revision;
			isGetRivisinResult = isSuccess;
		});
		
		if(isGetRivisinResult == false)
		{
			isExecNow = false;
			yield break;
		}
		
		// リビジョンが変わってない場合
		if(manager.CheckRivision(nowRivision) == false)
		{
			// When CheckRivision returns false, the icon is rebuilt from the list the manager
			// already holds, and the list download is skipped.
			isExecNow = false;
			CreateNoticeIconExec();
			yield break;
		}
		
		bool isGetGachaInfo = false;
		List<PaidShop.GachaDetailInfo> gachaList = null;
		
		yield return PaidShopUtil.GetGachaDetailList((List<PaidShop.GachaDetailInfo> list, bool result) => 
		{
			isGetGachaInfo = result;
			gachaList = list;
		}, string.Empty, string.Empty, default(int), this);
		
		// A failed request or a null list ends the run without replacing the stored beginner list.
		if(isGetGachaInfo == false || gachaList == null)
		{
			isExecNow = false;
			yield break;
		}

		// Replaces the stored list with entries from the five beginner categories. An empty result
		// still replaces it, and an icon then appears only if the manager reports a limit time.
		manager.beginnerGachaInfoList = gachaList.FindAll((PaidShop.GachaDetailInfo info) => 
		{
			return info.category_id == GachaCategory.Beginner
					|| info.category_id == GachaCategory.BeginnerItem
					|| info.category_id == GachaCategory.BeginnerEquip
					|| info.category_id == GachaCategory.BeginnerAvatar
					|| info.category_id == GachaCategory.BeginnerPet;
		});

		CreateNoticeIconExec();
	}
	
	/// <summary>
	/// Posts a one-byte body with a JSON content type to the revision path. On any error it passes
	/// false and an empty string to dst; otherwise it passes true and the response text.
	/// </summary>
	private IEnumerator GetGachaRivisionInfo(Action<bool, string> dst)
	{
		string error = string.Empty;
		string rivisionInfo = string.Empty;

		string path = GachaWindowManager.GetGachaRevisionPath();
		yield return WWWUtil.LoadWWW(
				(string err, string text) => {error = err; rivisionInfo = text;}, 
				path,
				new byte[1],
				new Dictionary<string, string>{{"Content-Type", "text/json"}},
				30, 6);
		
		if(!string.IsNullOrEmpty(error))
		{
			rivisionInfo = string.Empty;
			dst(false, string.Empty);
			yield break;
		}

		dst(true, rivisionInfo);
	}
	#endregion
	
	#region iconMethod
	/// <summary>
	/// Unregisters the icon from the shortcut bar before destroying it, then clears the reference
	/// so Update and NoticeSaleIconVisible stop acting on it.
	/// </summary>
	public void ResetIcon()
	{
		if(manager.saleIcon == null) return;

		// バナー上部のアイコンの登録解除
		if(UIManager.inst.mainUi.shop_shortcut != null)
		{
			UIManager.inst.mainUi.shop_shortcut.UnregisterIcon(manager.saleIcon.gameObject);
		}

		Destroy(manager.saleIcon.gameObject);
		manager.saleIcon = null;
	}
	
	private void CreateNoticeIconExec()
	{
		// 通知アイコンがあったら生成。
		DateTime? limitTime = null;
		// The callback fills limitTime, and an icon is made only when the call returns true.
		bool result = manager.GetBeginnerCategoryLimitTime((time) =>
		{
			limitTime = time;
		});
		
		if(result == true)
		{
			NoticeSaleIcon icon = CreateBeginnerIcon(ref limitTime);
			icon.clickEvent = ClickBeginnerIcon;
			
			manager.saleIcon = icon;
		}

		// This clears the flag on the path that ends after the gacha list is filtered.
		isExecNow = false;
	}
	

	
	#region 共通

	private NoticeSaleIcon CreateIcon(string spriteName, ref DateTime? limitTime, NoticeSaleManager.NoticeType noticeType)
	{
		NoticeSaleIcon icon = NoticeSaleIcon.Create();
		icon.iconSprite.spriteName = spriteName;

		// セールの時間か?
		icon.limitTime = limitTime;
		
		// アイコンの座標を更新
		icon.transform.localPosition = UIManager.inst.main_menu_manager.noticeSaleIconPos;

		// 大きさの調整
		Vector3 scale = transform.localScale;
		Vector3 statusBarScale = UIManager.inst.mainUi.status_bar.transform.localScale;
		
		// Combines this object's scale with the status bar's scale; for example, (1,1) and
		// (0.8,0.8) give (0.8,0.8,1).
		icon.transform.localScale = new Vector3(scale.x * statusBarScale.x, scale.y * statusBarScale.y, 1);

		// 表示を更新。
		icon.UpdateLabel(SceneManager.serverTimeManager.SeverTime);
		
		// 表示状態
		icon.gameObject.SetActive(UIManager.inst.MainMenuVisible);

		// トップ部分に表示させる。
		icon.type = noticeType;
		// Registration is skipped when there is no shortcut bar, and ResetIcon then skips unregistering.
		if(UIManager.inst.mainUi.shop_shortcut != null)
		{
			UIManager.inst.mainUi.shop_shortcut.RegisterIcon(icon.gameObject);
		}
		
		return icon;
	}
	#endregion
	
	#region 初心者アイコン
	private NoticeSaleIcon CreateBeginnerIcon(ref DateTime? limitTime)
	{
		return CreateIcon("sale_start", ref limitTime, NoticeSaleManager.NoticeType.BEGINNER);
	}

	private void ClickBeginnerIcon()
	{
		// Clicks are ignored while the main UI is disabled.
		if(UIManager.MainUIEnabled == false) return;

		// ガチャのウィンドウを開く。リビジョンの問題がある場合、
		// ちゃんとリビジョンを更新してガチャのウィンドウを開く。
		
		// 初心者ガチャのウィンドウを開く。
		AcShopManager.Create((_) => {}, AcShopTopWindow.AcShopCategory.BEGINNER_ID);
	}
	#endregion
	#endregion

	#region methodForUser
	public void NoticeSaleIconVisible(bool isVisible)
	{
		if(manager.saleIcon == null) return;
		
		manager.saleIcon.gameObject.SetActive(isVisible);
	}
	
	/// <summary>
	/// Uses Unity's object-to-bool conversion, so a destroyed icon whose reference was not cleared
	/// also returns false.
	/// </summary>
	public bool IsIconCreated()
	{
		if(manager != null)
		{
			return manager.saleIcon;
		}
		return false;
	}
	#endregion
	
	#region MonoBehaviour
	/// <summary>
	/// At 60 fps the timer passes 60 after about 3600 frames. The label is then redrawn, and an
	/// icon that reports expiry is removed through ResetIcon.
	/// </summary>
	private void Update()
	{
		if(manager.saleIcon == null) return;
		
		updateTimer += Time.deltaTime;
		if(updateTimer < updateInterval) return;
		
		if(manager.saleIcon.UpdateLabel(SceneManager.serverTimeManager.SeverTime) == false)
		{
			ResetIcon();
		}
		
		updateTimer = 0f;
	}
	#endregion
}
