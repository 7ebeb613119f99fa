/*
 * Draws a two-page immediate-mode GUI debug panel that looks up items in
 * GlobalResources.GLOBAL_RESOURCES.itemData and sends formatted chat commands through
 * CommonApi.ChatSay. OnGUI_Draw must be called during an OnGUI pass. It opens an area, draws the
 * page switcher and hands the same layout sizes to Page1 or Page2 according to pageIndex. Page1
 * selects one item, by ID or by the first name match, and sends a command with a typed count.
 * Page2 lists every name match in pages of listMaxCount rows, each row with its own command
 * buttons. Both pages share itemText, and Clear resets the state of both pages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アイテム検索デバッグ
/// </summary>
public class ItemSearchDebug : MonoBehaviour
{
	int pageIndex;
	/// <summary>
	/// Last valid page index, so pages 0 and 1 exist; the page label hard-codes 2 as the total.
	/// </summary>
	const int pageIndexMax = 1;
	int itemId;
	string itemText = string.Empty;
	string itemIdText = string.Empty;
	string itemCountText = "1";
	int itemCount = 1;

	ItemElement itemEle = null;
	List<ItemElement> foundElements = new List<ItemElement>();
	int listPageIndex = 0;
	/// <summary>
	/// Rows per result page in Page2.
	/// </summary>
	const int listMaxCount = 20;

	Vector2 scrollPosition = Vector2.zero;

	public ItemSearchDebug()
	{
	}

	/// <summary>
	/// 描画
	/// </summary>
	public void OnGUI_Draw(float cx, float bw, float bm, float bh, float wy)
	{
		int selectPage;

		// The left edge centres a width of four buttons plus three margins, while the area itself
		// is six buttons wide. For example, cx=400, bw=100 and bm=10 give a left edge of 400 -
		// 430/2 = 185.
		GUILayout.BeginArea(new Rect(cx - (bw * 4 + bm * 3) / 2f, wy, bw * 6, bh * 12));
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("＜前", GUILayout.Width(bw), GUILayout.Height(bh)))
		{
			// Going below 0 wraps to the last page, and the next button wraps past the last page
			// back to 0.
			pageIndex--;
			if (pageIndex < 0)
			{
				pageIndex = pageIndexMax;
			}
		}
		if (GUILayout.Button("ページ" + (pageIndex + 1) + "/" + 2, GUILayout.Width(bw * 2), GUILayout.Height(bh)))
		{
		}
		if (GUILayout.Button("次＞", GUILayout.Width(bw), GUILayout.Height(bh)))
		{
			pageIndex++;
			if (pageIndex > pageIndexMax)
			{
				pageIndex = 0;
			}
		}
		GUILayout.EndHorizontal();

		selectPage = pageIndex;

		switch (selectPage)
		{
			case 0:
				Page1(cx, bw, bm, bh, wy);
				break;
			case 1:
				Page2(cx, bw, bm, bh, wy);
				break;
		}

		GUILayout.EndArea();
	}

	/// <summary>
	/// ページ1
	/// </summary>
	public void Page1(float cx, float bw, float bm, float bh, float wy)
	{
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("アイテムID", GUILayout.Width(bw), GUILayout.Height(bh)))
		{
		}
		itemIdText = GUILayout.TextField(itemIdText, GUILayout.Width(bw), GUILayout.Height(bh));
		if (GUILayout.Button("検索", GUILayout.Width(bw), GUILayout.Height(bh)))
		{
			// Text that does not parse becomes 0, and Max then turns any negative ID into 0, so a
			// bad entry searches for ID 0.
			if (!int.TryParse(itemIdText, out itemId))
			{
				itemId = 0;
			}
			itemId = Mathf.Max(0, itemId);
			itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemId);
			if (itemEle != null)
			{
				itemText = itemEle.jpName;
				// Only the text is capped to maxStack; itemCount keeps its last parsed value until
				// 支給 reparses the text. For example, itemCount 50 with maxStack 10 sets the text
				// to "10".
				if (itemCount > itemEle.maxStack)
				{
					itemCountText = itemEle.maxStack.ToString();
				}
			}
			else
			{
				itemText = string.Empty;
			}
		}
		if (GUILayout.Button("クリア", GUILayout.Width(bw), GUILayout.Height(bh)))
		{
			Clear();
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		if (GUILayout.Button("アイテム名", GUILayout.Width(bw), GUILayout.Height(bh)))
		{
		}
		itemText = GUILayout.TextField(itemText, GUILayout.Width(bw), GUILayout.Height(bh));
		if (GUILayout.Button("名前検索", GUILayout.Width(bw), GUILayout.Height(bh)))
		{
			// An empty itemText is contained in every name, so every item matches. Only the first
			// match is selected.
			var findItems = GlobalResources.GLOBAL_RESOURCES.itemData.FindAll(item => item.jpName.Contains(itemText));
			if (findItems.Count > 0)
			{
				itemEle = findItems[0];
				itemIdText = itemEle.itemNo.ToString();
				itemText = itemEle.jpName;
				if (itemCount > itemEle.maxStack)
				{
					itemCountText = itemEle.maxStack.ToString();
				}
			}
			else
			{
				itemEle = null;
				itemIdText = string.Empty;
			}
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		// The count row and send button appear only while an item is selected.
		if (itemEle != null)
		{
			if (GUILayout.Button("個数", GUILayout.Width(bw), GUILayout.Height(bh)))
			{
			}
			itemCountText = GUILayout.TextField(itemCountText, GUILayout.Width(bw), GUILayout.Height(bh));
			if (GUILayout.Button("支給", GUILayout.Width(bw), GUILayout.Height(bh)))
			{
				// A count that does not parse becomes 0 and the field is rewritten to "0". Any
				// count of 0 or less sends nothing.
				if (!int.TryParse(itemCountText, out itemCount))
				{
					itemCount = 0;
					itemCountText = itemCount.ToString();
				}
				if (itemCount > 0)
				{
					CommonApi.ChatSay(0, string.Format("ITEM/KD2/{0},{1}/3", itemEle.itemNo, itemCount));
				}
			}
		}
		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// ページ2
	/// </summary>
	public void Page2(float cx, float bw, float bm, float bh, float wy)
	{
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("アイテム名", GUILayout.Width(bw), GUILayout.Height(bh)))
		{
		}
		itemText = GUILayout.TextField(itemText, GUILayout.Width(bw), GUILayout.Height(bh));
		if (GUILayout.Button("検索", GUILayout.Width(bw), GUILayout.Height(bh)))
		{
			// A new search returns to the first result page and scrolls back to the top.
			foundElements = GlobalResources.GLOBAL_RESOURCES.itemData.FindAll(item => item.jpName.Contains(itemText));
			listPageIndex = 0;
			scrollPosition = Vector2.zero;
		}
		if (GUILayout.Button("クリア", GUILayout.Width(bw), GUILayout.Height(bh)))
		{
			Clear();
		}
		GUILayout.EndHorizontal();

		// The widened scrollbar styles are assigned back into the current GUI.skin, so later
		// controls drawn with this skin use them as well.
		var skin = GUI.skin;
		var scrollbar = new GUIStyle(skin.verticalScrollbar);
		scrollbar.fixedWidth = bw / 3f;
		skin.verticalScrollbar = scrollbar;

		var scrollbarT = new GUIStyle(skin.verticalScrollbarThumb);
		scrollbarT.fixedWidth = scrollbar.fixedWidth;
		skin.verticalScrollbarThumb = scrollbarT;
		// List rows are drawn at half height; the value is doubled again after the scroll view for
		// the pager buttons.
		bh /= 2f;

		scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(bw * 4.6f), GUILayout.Height(bh * 8));
		// Page count is integer division plus one. For example, 45 results give 45/20+1 = 3 pages,
		// and 0 results give 1 page, so no pager is drawn.
		int countWindow = foundElements.Count / listMaxCount + 1;
		for (int i = 0; i < listMaxCount; ++i)
		{
			GUILayout.BeginHorizontal();
			// For example, page index 1 and row 3 give 3 + 1*20 = 23.
			int findElementIndex = i + (listPageIndex * listMaxCount);
			// Rows past the end of the results draw an empty horizontal group, so each page keeps
			// listMaxCount rows.
			if (findElementIndex < foundElements.Count)
			{
				var ele = foundElements[findElementIndex];
				GUILayout.TextField(ele.itemNo.ToString(), GUILayout.Width(bw), GUILayout.Height(bh));
				GUILayout.TextField(ele.jpName, GUILayout.Width(bw), GUILayout.Height(bh));
				if (GUILayout.Button("このアイテム", GUILayout.Width(bw), GUILayout.Height(bh)))
				{
					CommonApi.ChatSay(0, string.Format("/setitem {0}", ele.itemNo));
				}
				if (GUILayout.Button("初期所持数", GUILayout.Width(bw), GUILayout.Height(bh)))
				{
					CommonApi.ChatSay(0, string.Format("ITEM/KD2/{0},{1}/3", ele.itemNo, ele.maxStack));
				}
			}
			GUILayout.EndHorizontal();
		}
		GUILayout.EndScrollView();
		bh *= 2;

		// The pager is shown only when there is more than one page. Both arrows wrap around and
		// reset the scroll position.
		if (countWindow > 1)
		{
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("<前", GUILayout.Width(bw), GUILayout.Height(bh)))
			{
				listPageIndex--;
				if (listPageIndex < 0)
				{
					listPageIndex = countWindow - 1;
				}
				scrollPosition = Vector2.zero;
			}
			if (GUILayout.Button(string.Format("{0}/{1}", listPageIndex + 1, countWindow), GUILayout.Width(bw * 2), GUILayout.Height(bh)))
			{
			}
			if (GUILayout.Button("次>", GUILayout.Width(bw), GUILayout.Height(bh)))
			{
				listPageIndex++;
				if (listPageIndex >= countWindow)
				{
					listPageIndex = 0;
				}
				scrollPosition = Vector2.zero;
			}
			GUILayout.EndHorizontal();
		}
	}

	/// <summary>
	/// クリア
	/// </summary>
	private void Clear()
	{
		// Resets the selection, search texts, results, count and list page. itemCountText,
		// scrollPosition and pageIndex keep their values.
		itemEle = null;
		itemIdText = string.Empty;
		itemText = string.Empty;
		foundElements.Clear();
		itemCount = 1;
		itemId = 0;
		listPageIndex = 0;
	}
}
