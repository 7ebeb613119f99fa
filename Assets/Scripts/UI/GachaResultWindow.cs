using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The result of a gacha purchase for the shop windows: shows each obtained prize in turn in the
/// result window (GachaResult.GachaResultWindow) and reports Ok once the last one is closed.
/// </summary>
public class GachaResultWindow : MonoBehaviour
{
	private Action<GameConstants.WindowResult> m_Result;
	private GachaPurchaseInfo m_Info;
	private PaidShop.AvatarPreviewPack m_PreviewPack;

	/// <summary>
	/// playerInfo and sexNo are the avatar the prizes are previewed on (no player: sexNo's
	/// default avatar). rootName is the UI root the window is kept under.
	/// </summary>
	public static GachaResultWindow Create(Action<GameConstants.WindowResult> res, GachaPurchaseInfo info, string rootName, PlayerInfo? playerInfo = null, int sexNo = 0)
	{
		GameObject obj = new GameObject("GachaResultWindow");
		GameObject root = GameObject.Find(rootName);
		if (root != null)
		{
			obj.transform.parent = root.transform;
		}
		GachaResultWindow window = obj.AddComponent<GachaResultWindow>();
		window.m_Result = res;
		window.m_Info = info;
		window.m_PreviewPack = new PaidShop.AvatarPreviewPack();
		window.m_PreviewPack.playerIndex = 0;
		window.m_PreviewPack.playerInfo = playerInfo.HasValue ? new PlayerInfo[] { playerInfo.Value } : null;
		window.m_PreviewPack.sexNo = sexNo;
		window.StartCoroutine(window.ShowTask());
		return window;
	}

	private IEnumerator ShowTask()
	{
		GachaProductObtain[] prizes = (m_Info != null) ? m_Info.gacha_prize : null;
		if (prizes != null)
		{
			GachaResult.GachaResultWindow resultWindow = null;
			bool closed = false;
			foreach (GachaProductObtain prize in prizes)
			{
				ItemElement element = (prize != null) ? GlobalResources.GLOBAL_RESOURCES.itemData.find(prize.game_id) : null;
				if (element == null)
				{
					continue;
				}
				if (!resultWindow)
				{
					resultWindow = GachaResult.GachaResultWindow.Create(() => { closed = true; });
					if (!resultWindow)
					{
						break;
					}
				}
				closed = false;
				resultWindow.SetItemInfo(element, m_PreviewPack);
				yield return resultWindow.OpenTask();
				while (!closed && resultWindow)
				{
					yield return null;
				}
			}
			if (resultWindow)
			{
				Destroy(resultWindow.gameObject);
			}
		}
		if (m_Result != null)
		{
			m_Result(GameConstants.WindowResult.Ok);
		}
		Destroy(gameObject);
	}
}
