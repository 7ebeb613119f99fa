/*
 * Runs a gacha reveal scene. Create adds the component with a callback and purchase info, and
 * Awake then limits the NGUI camera to the background layer. Start loads a map prefab, and a chest
 * effect picked by prize rarity, while a connecting dialog is shown. Init points the scene's
 * GachaEventComponentManager at EventStart and sets the rare or normal chest animations. The steps
 * of EventStart end in the result window; closing it invokes the callback and destroys this
 * object, and OnDestroy then restores the UI layer masks.
 */
using System.Collections;
using UnityEngine;

public class GachaEventManager : MonoBehaviour
{
	GameObject mapObject;
	GameObject chestNormalObj;
	GameObject chestRareObj;
	GachaEventComponentManager eveCompMana;
	GachaPurchaseInfo purchaseInfo;
	UISprite pushSprite;
	readonly string MAP_RESOUSE_PATH = "SceneObject/AvabelHall00/Event/GachaEventMap";
	/// <summary>
	/// Set true in Start when any prize has rare of 3 or more; it also decides which effect path
	/// OnDestroy releases.
	/// </summary>
	bool isRare;
	GameObject gachaRootObj;
	ItemElement productItemEle;
	readonly string NORMAL_EFFECT_PATH = GameConstants.RESOURCE_PATH_EFFECT + "Gacha" + GameConstants.RESOURCE_PATH_SLASH + "Gacha_Stop_Chest_Normal";
	readonly string RARE_EFFECT_PATH = GameConstants.RESOURCE_PATH_EFFECT + "Gacha" + GameConstants.RESOURCE_PATH_SLASH + "GachaMax_Stop_Chest_Normal";
	readonly string CHEST_STOP_NORMAL = "Normal@stop2";
	readonly string CHEST_STOP_RARE = "Normal@Super_stop2";
	readonly string CHEST_OPEN_NORMAL = "Normal@open";
	readonly string CHEST_OPEN_RARE = "Normal@Super_open";
	Object chestEffectPref;
	/// <summary>
	/// The earliest prize holding the highest rare, because the comparison in Start is strict.
	/// </summary>
	GachaProductObtain maxRarePrize;
	System.Action<GameConstants.WindowResult> result;

	public GachaEventManager()
	{
	}

	/// <summary>
	/// AddComponent runs Awake at once on the new active object, before result and purchaseInfo are
	/// assigned. Start runs later, so it can read purchaseInfo.
	/// </summary>
	public static GachaEventManager Create(System.Action<GameConstants.WindowResult> res, GachaPurchaseInfo info)
	{
		var manager = new GameObject("gachaEventManager").AddComponent<GachaEventManager>();
		manager.result = res;
		manager.purchaseInfo = info;
		return manager;
	}

	/// <summary>
	/// Needs mapObject already instantiated, which is why Start calls this last.
	/// </summary>
	void Init()
	{
		ItemElement tempEle = null;
		eveCompMana = GameObject.Find("GachaSoulDrop").GetComponent<GachaEventComponentManager>();
		if (eveCompMana == null)
		{
			return;
		}
		mapObject.transform.position = new Vector3(0, -1000, 0);
		chestNormalObj = GameObject.Find("529_0000(vk300)");
		chestRareObj = GameObject.Find("529_0003(vk300)");
		eveCompMana.SetEventSendObject(this.gameObject, "EventStart");
		// When the item is not in local data it is fetched asynchronously. productItemEle stays
		// null until the fetch completes, and EventStart step 3 then shows a placeholder sprite.
		tempEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(maxRarePrize.game_id);
		if (tempEle != null)
		{
			this.productItemEle = tempEle;
		}
		else
		{
			GetShopItemDetailInfo((r_ele) =>
			{
				productItemEle = r_ele;
			}, maxRarePrize.product_id);
		}
		// Event 1 plays the chest stop animation and event 2 opens a chest. Rarity swaps both
		// animation names and which chest object opens.
		if (isRare)
		{
			eveCompMana.eventClassArray[1].actionDataArray[0].animationName = CHEST_STOP_RARE;
			eveCompMana.eventClassArray[2].actionDataArray[0].targetObject = chestRareObj;
			eveCompMana.eventClassArray[2].actionDataArray[0].animationName = CHEST_OPEN_RARE;
		}
		else
		{
			eveCompMana.eventClassArray[1].actionDataArray[0].animationName = CHEST_STOP_NORMAL;
			eveCompMana.eventClassArray[2].actionDataArray[0].targetObject = chestNormalObj;
			eveCompMana.eventClassArray[2].actionDataArray[0].animationName = CHEST_OPEN_NORMAL;
		}
	}

	void Awake()
	{
		// NGUI
		UICamera.currentCamera.cullingMask = (1 << AvabelLayerMask.inst.BACKGROUND);
		this.gachaRootObj = new GameObject(GameConstants.UI_ROOT_PATH);
		gachaRootObj.layer = AvabelLayerMask.inst.BACKGROUND;
		UIRoot root = this.gachaRootObj.AddComponent<UIRoot>();
		UICamera.currentCamera.GetComponent<UICamera>().eventReceiverMask = (1 << AvabelLayerMask.inst.BACKGROUND);
		root.manualHeight = 800;
		root.minimumHeight = 320;
		root.maximumHeight = 1536;
		gachaRootObj.AddComponent<UIPanel>();
	}

	IEnumerator Start()
	{
		yield return null;

		// 通信中のダイアログ作成
		CommonUtilBase.CreateConnectDialog();
		var currentPrefab = (Object)null;
		// The callback keeps the asset only when there is no error and the asset is non-null, so a
		// null currentPrefab means the load failed.
		yield return AssetBundleManager.LoadResourceStart((string errorText, Object asset) =>
		{
			if (errorText == null)
			{
				if (asset != null)
				{
					currentPrefab = asset;
				}
			}
		}, MAP_RESOUSE_PATH);

		if (currentPrefab != null)
		{
			isRare = false;

			GachaProductObtain[] obtainArray = this.purchaseInfo.gacha_prize;
			maxRarePrize = obtainArray[0];
			// Example: rares [2,4,4,1] make maxRarePrize the prize at index 1, and isRare becomes
			// true.
			foreach (GachaProductObtain prize in obtainArray)
			{
				if (maxRarePrize.rare < prize.rare)
				{
					maxRarePrize = prize;
				}
				if (prize.rare >= 3)
				{
					isRare = true;
				}
			}

			string path;
			if (isRare)
			{
				path = RARE_EFFECT_PATH;
			}
			else
			{
				path = NORMAL_EFFECT_PATH;
			}

			// If this load fails, chestEffectPref stays null and step 3 skips the effect.
			yield return AssetBundleManager.LoadResourceStart((string errorText, Object asset) =>
			{
				if (errorText == null)
				{
					if (asset != null)
					{
						chestEffectPref = asset;
					}
				}
			}, path);
		}

		// 通信中のダイアログ削除
		CommonUtilBase.DeleteConnectDialog();
		// When the map fails to load, the animation is skipped and the result window opens
		// directly.
		if (currentPrefab == null)
		{
			GachaResultWindow gachaResultObj = GachaResultCreate(GameConstants.UI_ROOT_PATH);
			NGUITools.SetLayer(gachaResultObj.gameObject, AvabelLayerMask.inst.BACKGROUND);
			yield break;
		}

		this.mapObject = (GameObject)Instantiate(currentPrefab);
		// The resource is released once its instance exists.
		AssetBundleManager.inst.removeResource(MAP_RESOUSE_PATH, false);
		this.Init();
	}

	/// <summary>
	/// Step indexes come from the component manager. Step 0 shows the pulsing prompt, 1 removes it,
	/// 2 does nothing, 3 adds the effect and item balloon, and 4 opens the result window.
	/// </summary>
	void EventStart(int startIndex)
	{
		switch (startIndex)
		{
			case 0:
				this.pushSprite = PushSpriteCreate();
				pushSprite.enabled = true;
				break;

			case 1:
				if (pushSprite != null)
				{
					Destroy(pushSprite.gameObject);
				}
				break;

			case 2:
				break;

			case 3:
				if (chestEffectPref != null)
				{
					var eff = (GameObject)Instantiate(chestEffectPref);

					NGUITools.SetLayer(eff, AvabelLayerMask.inst.BACKGROUND);

					// The effect is parented to the map, so it moves with the map and is destroyed
					// with it.
					eff.transform.parent = mapObject.transform;
					eff.transform.localPosition = new Vector3(0f, 2.9f, 8f);
				}

				// endStop
				var endStop = CommonApiBase.CreateUi("Ui/Common/", GameConstants.IMAGE_BALLON_STOP);
				NGUITools.SetLayer(endStop, AvabelLayerMask.inst.BACKGROUND);
				var effSpr = endStop.transform.Find("Image").GetComponent<UISprite>();
				var effectSpr = endStop.transform.Find("Effect").GetComponent<UISprite>();
				if (productItemEle == null)
				{
					effSpr.atlas = AtlasResources.inst.item_atlas1;
					effSpr.spriteName = "egg_bg";
					effectSpr.enabled = false;
				}
				else
				{
					AtlasResources.inst.SetItemSpriteAtlas(effSpr, productItemEle.iconPath);
					// Only item kinds 6 and 7 show the extra effect sprite.
					if (productItemEle.itemKind == 6 || productItemEle.itemKind == 7)
					{
						effectSpr.enabled = true;
					}
					else
					{
						effectSpr.enabled = false;
					}
				}
				break;

			case 4:
				GachaResultWindow gachaResultObj = GachaResultCreate(GameConstants.UI_ROOT_PATH);
				NGUITools.SetLayer(gachaResultObj.gameObject, AvabelLayerMask.inst.BACKGROUND);
				break;
		}
	}

	GachaResultWindow GachaResultCreate(string rootName)
	{
		// Whatever result the window reports, the caller is told END and this manager destroys
		// itself, which triggers OnDestroy.
		GachaResultWindow resultWindow = GachaResultWindow.Create((GameConstants.WindowResult res) =>
		{
			this.result.Invoke(GameConstants.WindowResult.END);
			Destroy(gameObject);
		}, this.purchaseInfo, rootName);
		return resultWindow;
	}

	UISprite PushSpriteCreate()
	{
		// The sprite fades in and out over a 1.5 second ping-pong and is shown at double its
		// created scale.
		UISprite pushSprite = UIUtil.CreateUISprite(AtlasResources.inst.main_atlas1, GameConstants.IMAGE_ORDER_BACK, gachaRootObj, "pushSpr");
		pushSprite.transform.localPosition = new Vector3(0, -120, 0);
		var saveScale = pushSprite.transform.localScale;
		var tween = pushSprite.gameObject.AddComponent<TweenAlpha>();
		tween.method = UITweener.Method.EaseInOut;
		tween.duration = 1.5f;
		tween.style = UITweener.Style.PingPong;
		tween.from = 0.0f;
		tween.to = 1.0f;

		pushSprite.transform.localScale = new Vector3(saveScale.x * 2, saveScale.y * 2, saveScale.z);
		return pushSprite;
	}

	void OnDestroy()
	{
		string resource;
		if (gachaRootObj != null)
		{
			Destroy(gachaRootObj);
		}
		if (mapObject != null)
		{
			Destroy(mapObject);
		}
		// Releases the effect path Start chose. If Start never reached rarity selection, isRare is
		// still false and the normal path is released.
		if (isRare == false)
		{
			resource = this.NORMAL_EFFECT_PATH;
		}
		else
		{
			resource = this.RARE_EFFECT_PATH;
		}
		AssetBundleManager.inst.removeResource(resource, false);
		UICamera.currentCamera.cullingMask = (1 << AvabelLayerMask.inst.UI);
		UICamera.currentCamera.GetComponent<UICamera>().eventReceiverMask = (1 << AvabelLayerMask.inst.UI);
	}


	Coroutine GetShopItemDetailInfo(System.Action<ItemElement> ele, int product_id)
	{
		return this.StartCoroutine(getShopItemDetailInfo(ele, product_id));
	}

	IEnumerator getShopItemDetailInfo(System.Action<ItemElement> ele, int product_id)
	{
		// The product id is appended as the last query parameter.
		string url = WWWUtil.GetWebAPIRequestParamBase() + GameConstants.WEBAPI_SHOP_ITEM_DETAIL + GameConstants.WEBAPI_SHOP_ITEM_PARAM + product_id;
		string _wwwText = null;
		string _wwwError = null;
		object task = WWWUtil.WebAPIRequestTask((text, error, status) =>
		{
			_wwwText = text;
			_wwwError = error;
		}, GameConstants.WebAPIHttpHost, "setGachaShopItemInfo", url, this);
		yield return task;
		// A missing response body counts as an error, the same as a non-null error string.
		var isError = _wwwText == null || _wwwError != null;
		ItemElement obtain = null;
		if (!isError)
		{
			var json = new JSONObject(_wwwText);
			var detail = new ShopItemDetail();
			detail.SetData(json);
			obtain = GlobalResources.GLOBAL_RESOURCES.itemData.find(detail.game_id);
		}
		// Called on both success and failure; on failure, or when the item id is not in local
		// data, it passes null.
		ele(obtain);
	}
}
