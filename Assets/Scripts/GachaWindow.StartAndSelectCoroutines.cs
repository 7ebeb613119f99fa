/*
 * Runs the gacha window's startup and prize-list loading as coroutines. StartCoroutine places the
 * window, fits the preview camera viewport to the detail frame and picks the preview avatar. It
 * then removes whichever change button does not apply and chains into SelectAddCoinCoroutine to
 * load coin and point totals. SelectGachaCoutine loads prizes only when none are cached, builds
 * one scroll bar per prize, and keeps the connect dialog up until every prize has been counted as
 * finished. A failed fetch shows an OK dialog that reports CLOSE and destroys the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ガチャ関連ウィンドウ
/// </summary>
public partial class GachaWindow : UiPanelControl
{
	// ガチャ詳細アバター設定リスト
	private partial class AvatarItemSet
	{
		public ItemAvatarSetsElement setData;           // データ
		public string setName;                          // セット名
		public ItemElement head;						// あたま
		public ItemElement tops;						// うわぎ
		public ItemElement bottoms;						// したぎ
		public ItemElement handR;						// みぎて
		public ItemElement handL;						// ひだりて
		public ItemElement acce1;						// アクセサリー１
		public ItemElement acce2;						// アクセサリー２
		public ItemElement acce3;						// アクセサリー３
		public ItemElement acce4;						// アクセサリー４
	};

	// ガチャ詳細所持チェック用データ
	private class AvatarItemSetCheckData
	{
		public ItemAvatarSetsElement setData;			// データ
		/// <summary>
		/// Sized to ITEM_NO_MAX so there is one item number per slot of the set data.
		/// </summary>
		public int[] itemNo = new int[ItemAvatarSetsElement.ITEM_NO_MAX];	// アイテムNo
	};

	//##########################################################//
	// インタフェース定義
	//##########################################################//

	// 開始処理
	public IEnumerator StartCoroutine ()
	{
		transform.localPosition = Vector3.zero;
		CommonUtilBase.CreateConnectDialog();

		m_PreviewControl.transform.parent = m_PreviewModeObj.transform;
		m_PreviewControl.ResetModelTransform();
		m_PreviewControl.ResetPreviewCamera();

		// Converts the frame's left edge, inset by 5 units, into a 0–1 viewport X. For example,
		// with width 960, window at 0, frame at x 100 and width 400: (0+100-200+5+480)/960 ≈
		// 0.401, and the width is (400-10)/960 ≈ 0.406.
		float markerPosX = (transform.localPosition.x + m_DetailFrameSprite.transform.localPosition.x - m_DetailFrameSprite.transform.localScale.x / 2.0f + 5.0f + GameSystemBase.UIRootWidth / 2.0f) / GameSystemBase.UIRootWidth;
		float markerWidth = (m_DetailFrameSprite.transform.localScale.x - 10.0f) / GameSystemBase.UIRootWidth;
		// The frame's Y terms cancel here, leaving 0.5 - height/2/rootHeight; a height of 300 on a
		// root of 640 gives about 0.266.
		float markerPosY = (m_DetailFrameSprite.transform.localPosition.y - m_DetailFrameSprite.transform.localScale.y * 0.5f) / GameSystemBase.UIRootHeight + 0.5f - m_DetailFrameSprite.transform.localPosition.y / GameSystemBase.UIRootHeight;
		float markerHeight = m_DetailFrameSprite.transform.localScale.y * 0.5f / GameSystemBase.UIRootHeight + 0.5f - m_DetailFrameSprite.transform.localPosition.y / GameSystemBase.UIRootHeight;
		m_PreviewCam.rect = new Rect(markerPosX, markerPosY, markerWidth, markerHeight);

		if (NetManager.inst.isLogin == true)
		{
			DestroyImmediate(m_SexChangeButtonObj);
			DestroyImmediate(m_CharaChangeButtonObj);
		}
		else
		{
			// Character info is fetched only outside maintenance and only when none is cached yet.
			if (AvabelSetting.Instance.MentenansExist == false && m_PlayerInfo == null)
			{
				yield return GetCharacterInfo();
			}

			if (m_PlayerInfo != null)
			{
				if (m_PlayerInfo.Length > 0)
				{
					m_PlayerInfoNo = 0;
					m_PreviewControl.BaseAvatar = GetAvatarDisplayFromCharacterInfo(m_PlayerInfo [ m_PlayerInfoNo ].info);
					m_CharaChangeButtonLabel.text = m_PlayerInfo [ m_PlayerInfoNo ].info.CharaName;
				}
				// The avatar comes from an existing character, so choosing a sex is not offered.
				DestroyImmediate(m_SexChangeButtonObj);
			}
			else
			{
				// Without character info, a default avatar for the selected sex is used, and there
				// is no character to switch between.
				m_AvaDisplay = CreateDefaultAvatar((int)m_SelectSex);
				m_PreviewControl.BaseAvatar = m_AvaDisplay;
				DestroyImmediate(m_CharaChangeButtonObj);
			}
		}

		m_PreviewControl.LightsActive = true;
		CommonUtilBase.SetActiveRecursively(m_PreviewModeObj, false);

		InfoUpdate();
		m_ScrollBarPanel.ScrollReset();

		yield return SelectAddCoinCoroutine();
	}

	// コイン追加ボタン決定時の処理
	public IEnumerator SelectAddCoinCoroutine ()
	{
		bool result = false;
		CommonUtilBase.CreateConnectDialog();
		// result stays false unless the callback runs with success, so a missing callback also
		// leads to the error dialog.
		yield return GachaWindowManager.GetCoinInfo((int coin, int point, bool res) => {
			m_NowCoinNum = coin;
			m_NowGachaPoint = point;
			m_CoinLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.GACHA_COIN), m_NowCoinNum);
			m_TicketLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.GACHA_TICKET), m_NowGachaPoint);
			result = res;
		}, this);
		CommonUtilBase.DeleteConnectDialog();

		if (result == false)
		{
			OkWindowExec.Create((bool res) => {
				m_Result(GameConstants.WindowResult.CLOSE); 
				Destroy(gameObject);
			}, StringTable.SystemUI38, StringTable.SystemUI1, true, false);
		}
	}

	// ガチャ選択時の処理
	public IEnumerator SelectGachaCoutine ()
	{
		CommonUtilBase.CreateConnectDialog();
		DeleteBar();
		m_ScrollBarPanel.ScrollReset();
		int end_count=0;

		// The fetched prizes are persisted through SaveGachaData only after a successful fetch.
		if (m_GachaDetailInfo.gacha_prize == null || m_GachaDetailInfo.gacha_prize.Count <= 0)
		{
			bool isResult = true;
			yield return GetGachaPrize((bool res) => {isResult = res;});
			if (isResult == false)
			{
				OkWindowExec.Create((bool res) => {
					m_Result(GameConstants.WindowResult.CLOSE); 
					Destroy(gameObject);
				}, StringTable.SystemUI38, StringTable.SystemUI1, true, false);
				// The normal path removes the dialog only at the end, so it must be removed here
				// before leaving.
				CommonUtilBase.DeleteConnectDialog();
				yield break;
			}
			GachaWindowManager.inst.SaveGachaData();
		}

		foreach(GachaPrize prize in m_GachaDetailInfo.gacha_prize)
		{
			GameObject barObj = CommonApiBase.CreateUi(m_ScrollBarPanel.BarRoot.gameObject, m_BarPrefab, true);
			if (barObj == null)
			{
				// A bar that could not be created still counts, so the wait loop below can finish.
				end_count++;
				continue;
			}

			UIDragPanelContents dragContents = barObj.AddComponent<UIDragPanelContents>();
			dragContents.draggablePanel = m_ScrollBarPanel.draggablePanel;

			TransformExtend.SetLocalPosZ(barObj.transform, 0f);

			GachaItemBar bar = barObj.GetComponent<GachaItemBar>();
			m_BarList.Add(bar);

			m_ScrollBarPanel.AddBar(barObj);
			bar.ProductID = prize.product_id;

			ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.FindFromItemNo(prize.game_id);
			// 取得できなかった場合
			if (element == null)
			{
				// For an unknown item number, the count is raised only when the detail callback
				// runs.
				GetShopItemDetailInfo((ShopItemDetail detail) =>
				{
					end_count++;
				}, bar, prize.product_id);
				continue;
			}

			bar.Element = element;
			bar.Name = prize.product_name;
			bar.PrizeData = prize;
			end_count++;

			// Only the first bar is auto-selected. If the first prize's item is unknown, the loop
			// continues before this check, so no bar is selected here.
			if (m_SelectElement == null && bar == m_BarList[0])
			{
				SelectExec(bar);
			}
		}

		m_ScrollBarPanel.BarRoot.Reposition();
		// The total includes prizes whose bars failed to be created.
		SetScrollBar(m_GachaDetailInfo.gacha_prize.Count);

		// Waits one frame at a time until every prize has been counted as finished.
		while (end_count < m_GachaDetailInfo.gacha_prize.Count)
		{
			yield return null;
		}
		CommonUtilBase.DeleteConnectDialog();
	}
}
