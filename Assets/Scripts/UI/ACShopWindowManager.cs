using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The item-money shop of the my page: holds the product lists, switches between its main window
/// and its item-buy window, downloads the main window's banner images, and opens the web course
/// and coin pages. The product API and receipt handling are shared with the newer shop managers.
/// </summary>
public class ACShopWindowManager : MonoBehaviour
{
	/// <summary>A banner image to download: its file path, the bar it belongs to and its slot.</summary>
	public class ACShopImageInfo
	{
		public string path;
		public int id;
		public int index;

		public ACShopImageInfo(string path, int id, int index)
		{
			this.path = path;
			this.id = id;
			this.index = index;
		}
	}

	private const string URI_COURSE_PAGE = "/payment/course/";
	private const string URI_BUYCOIN_PAGE = "/payment/coin/";
	private const string PRODUCT_API_PATH = "/payment/api/v1/products/items";
	private const string MAINTENANCE_API_PATH = "/payment/api/v1/maintenance";
	private const float WEB_VIEW_Z = -500f;
	// Three steps of GachaWindowManager.GetGachaInfos and five of ACShopMainWindow.Init.
	private const int MAX_PROGRESS_CNT = 8;
	// GetProduct hands back one list per index: items, campaign, recommend, beginner, course,
	// voice, emotion and furniture.
	private const int PRODUCT_LIST_NUM = 8;
	// product_type codes of the lists after the beginner one, in list order from index 4.
	private static readonly string[] PRODUCT_TYPE_CODES = { "1", "2", "3", "4", "5" };

	[SerializeField] private ACShopMainWindow m_MainWindow = null;
	[SerializeField] private ACShopItemBuyWindow m_ItemBuyWindow = null;

	private static ACShopWindowManager m_Inst;
	private List<ACShopProductData> m_ProductList = new List<ACShopProductData>();
	private List<ACShopProductData> m_CampaignProductList = new List<ACShopProductData>();
	private List<ACShopProductData> m_BeginnerProductList = new List<ACShopProductData>();
	private Queue<ACShopImageInfo> m_TexImgQueue = new Queue<ACShopImageInfo>();
	private bool m_IsTexLoading;
	private LoadingWindow m_LoadingBar;
	private int m_ProgressCnt;
	private GachaWindowManager m_GachaWindowManager;

	public static ACShopWindowManager Inst { get { return m_Inst; } }
	public static string LanguageEndCode { get { return CommonUtilBase.GetSuffixOnLocale(StringTable.languageType); } }

	public MyPageWindow MyPageWindow { get; set; }
	public ACShopMainWindow MainWindow { get { return m_MainWindow; } }
	public List<ACShopProductData> ProductList { get { return m_ProductList; } }
	public List<ACShopProductData> CampaignProductList { get { return m_CampaignProductList; } }
	public List<ACShopProductData> BeginnerProductList { get { return m_BeginnerProductList; } }

	private void Awake()
	{
		m_Inst = this;
		if (m_ItemBuyWindow != null)
		{
			m_ItemBuyWindow.gameObject.SetActive(false);
		}
	}

	private void OnDestroy()
	{
		if (m_LoadingBar != null)
		{
			Destroy(m_LoadingBar.gameObject);
		}
		if (m_GachaWindowManager != null)
		{
			Destroy(m_GachaWindowManager.gameObject);
		}
		if (m_Inst == this)
		{
			m_Inst = null;
		}
	}

	/// <summary>Starts loading the shop. With showLoading a progress bar covers the loading steps.</summary>
	public void _Init(bool showLoading)
	{
		StartCoroutine(InitTask(showLoading));
	}

	private IEnumerator InitTask(bool showLoading)
	{
		UIManager.MainUIVisible = false;
		m_ProgressCnt = 0;
		if (showLoading)
		{
			m_LoadingBar = LoadingWindow.Create();
		}
		m_MainWindow.gameObject.SetActive(true);

		// The main window reads the gacha catalogue to build its avatar gacha banners.
		if (GachaWindowManager.inst == null)
		{
			m_GachaWindowManager = GachaWindowManager.Create();
		}
		// A failed catalogue load leaves the gacha banners out; the rest of the shop still opens.
		yield return GachaWindowManager.inst.GetGachaInfos((res) => { });

		yield return m_MainWindow.Init();

		if (m_LoadingBar != null)
		{
			Destroy(m_LoadingBar.gameObject);
			m_LoadingBar = null;
		}
		yield return ConsumeReceiptCheckAndStart();
	}

	/// <summary>Advances the loading bar by one of the loading steps.</summary>
	public void NextProgress()
	{
		m_ProgressCnt++;
		if (m_LoadingBar != null)
		{
			m_LoadingBar.SetProgress(Mathf.Min(1f, m_ProgressCnt / (float)MAX_PROGRESS_CNT));
		}
	}

	/// <summary>Queues a banner image download; the main window gets it through SetTexture.</summary>
	public void AddTexImgInfo(ACShopImageInfo info)
	{
		m_TexImgQueue.Enqueue(info);
		if (!m_IsTexLoading)
		{
			StartCoroutine(LoadTexImgTask());
		}
	}

	private IEnumerator LoadTexImgTask()
	{
		m_IsTexLoading = true;
		while (m_TexImgQueue.Count > 0)
		{
			ACShopImageInfo info = m_TexImgQueue.Dequeue();
			// Banner images sit in the same web folder as the settings XML that lists them.
			string url = string.Format("{0}/{1}/{2}", GameConstants.WebResURL, LanguageEndCode, info.path);
			string error = null;
			Texture2D texture = null;
			yield return WWWUtil.LoadWWW((string _error, Texture2D _texture) =>
			{
				error = _error;
				texture = _texture;
			}, url, new byte[1], new Dictionary<string, string>() { { "Content-Type", "image/png" } }, 30f, 6);
			if (m_MainWindow != null)
			{
				m_MainWindow.SetTexture(info, error, texture);
			}
		}
		m_IsTexLoading = false;
	}

	public void ChangeItemBuyWinwdow(string cat_name, ACShopItemBuyWindow.WINDOW_MODE mode)
	{
		m_MainWindow.gameObject.SetActive(false);
		m_ItemBuyWindow.gameObject.SetActive(true);
		StartCoroutine(m_ItemBuyWindow.Init(cat_name, mode));
	}

	public void ChangeItemBuyWinwdow(string cat_name, int item_id, ACShopItemBuyWindow.WINDOW_MODE mode)
	{
		m_MainWindow.gameObject.SetActive(false);
		m_ItemBuyWindow.gameObject.SetActive(true);
		StartCoroutine(m_ItemBuyWindow.Init(cat_name, item_id, mode));
	}

	public void ChangeShopMainWindow()
	{
		m_ItemBuyWindow.gameObject.SetActive(false);
		m_MainWindow.gameObject.SetActive(true);
		// A purchase in the item window changes the balance shown on the main window.
		StartCoroutine(m_MainWindow.GetAC());
	}

	/// <summary>Runs the receipt consume task when a receipt is left unpaid, then shows the new balance.</summary>
	public IEnumerator ConsumeReceiptCheckAndStart()
	{
		if (BillingUtil.ExistUnpaidReceipt())
		{
			yield return ConsumeReceiptTask();
			if (m_MainWindow != null && m_MainWindow.gameObject.activeInHierarchy)
			{
				yield return m_MainWindow.GetAC();
			}
		}
	}

	public void Close()
	{
		if (m_LoadingBar != null)
		{
			Destroy(m_LoadingBar.gameObject);
			m_LoadingBar = null;
		}
		CommonUtilBase.DeleteConnectDialog();
		UIManager.MainUIVisible = true;
		Destroy(gameObject);
	}

	/// <summary>Consumes every unpaid receipt behind a touch mask and a connect dialog.</summary>
	public static IEnumerator ConsumeReceiptTask()
	{
		CommonUtil.RemoveUITouchMask();
		CommonUtil.CreateUITouchMask(-510);
		CommonUtil.CreateConnectDialog();
		yield return BillingUtil.RequestConsumeAllTask((fail_count) => { });
		CommonUtil.DeleteConnectDialog();
		CommonUtil.RemoveUITouchMask();
	}

	public static IEnumerator GetIsACShopMaintenance(Action<bool, string> result, MonoBehaviour mono)
	{
		string _wwwText = null;
		string _wwwError = null;
		string param = WWWUtil.GetWebAPIRequestParamBase();
		yield return WWWUtil.WebAPIRequestTask((text, error, status) =>
		{
			_wwwText = text;
			_wwwError = error;
		}, GameConstants.WebAPIHttpHost, MAINTENANCE_API_PATH, param, mono);
		if (_wwwText == null || _wwwError != null)
		{
			result(false, _wwwError);
			yield break;
		}
		CompactDictionary<string, string> dic = new JSONObject(_wwwText).ToCompactDictionary();
		bool isMaintenance = false;
		try
		{
			isMaintenance = bool.Parse(dic["under_maintenance"]);
		}
		catch (Exception ex)
		{
			result(false, ex.ToString());
			yield break;
		}
		result(isMaintenance, null);
	}

	/// <summary>Reports the number of product pages and whether the request succeeded.</summary>
	public static IEnumerator GetProductNum(Action<int, bool> dst, MonoBehaviour mono)
	{
		string _wwwText = null;
		string _wwwError = null;
		string param = WWWUtil.GetWebAPIRequestParamBase();
		yield return WWWUtil.WebAPIRequestTask((text, error, status) =>
		{
			_wwwText = text;
			_wwwError = error;
		}, GameConstants.WebAPIHttpHost, PRODUCT_API_PATH, param, mono);
		if (_wwwText == null || _wwwError != null)
		{
			dst(0, false);
			yield break;
		}
		JSONObject pageObj = new JSONObject(_wwwText).GetField("meta");
		if (pageObj == null)
		{
			dst(0, false);
			yield break;
		}
		dst((int)pageObj.n, true);
	}

	/// <summary>
	/// Fetches one product page and sorts it into the lists GetProduct reports, by index: 0 items,
	/// 1 campaign, 2 recommend, 3 beginner, 4 course, 5 voice, 6 emotion, 7 furniture. A campaign
	/// product goes to the campaign list only; a recommended one is also kept in its own list.
	/// </summary>
	public static IEnumerator GetProduct(Action<List<ACShopProductData>[], bool> dst, int page, MonoBehaviour mono)
	{
		string _wwwText = null;
		string _wwwError = null;
		string param = WWWUtil.GetWebAPIRequestParamBase() + "&page=" + page.ToString();
		yield return WWWUtil.WebAPIRequestTask((text, error, status) =>
		{
			_wwwText = text;
			_wwwError = error;
		}, GameConstants.WebAPIHttpHost, PRODUCT_API_PATH, param, mono);
		if (_wwwText == null || _wwwError != null)
		{
			dst(null, false);
			yield break;
		}
		var lists = new List<ACShopProductData>[PRODUCT_LIST_NUM];
		for (int i = 0; i < lists.Length; i++)
		{
			lists[i] = new List<ACShopProductData>();
		}
		JSONObject json = new JSONObject(_wwwText);
		if (json.list != null)
		{
			foreach (object e in json.list)
			{
				Dictionary<string, string> dic = ((JSONObject)e).ToDictionary();
				if (dic == null)
				{
					continue;
				}
				var data = new ACShopProductData(new CompactDictionary<string, string>(dic));
				if (data.popular_flg)
				{
					lists[2].Add(data);
				}
				int typeIndex = Array.IndexOf(PRODUCT_TYPE_CODES, data.product_type);
				if (data.campaign_flg)
				{
					lists[1].Add(data);
				}
				else if (typeIndex == 0)
				{
					lists[3].Add(data);
				}
				else if (typeIndex > 0)
				{
					lists[3 + typeIndex].Add(data);
				}
				else
				{
					lists[0].Add(data);
				}
			}
		}
		dst(lists, true);
	}

	/// <summary>Opens the web course page and waits until it is closed; reports true then.</summary>
	public static IEnumerator OpenCoursePage(Action<bool> dst)
	{
		yield return OpenWebPage(URI_COURSE_PAGE);
		dst(true);
	}

	/// <summary>
	/// The course page with the store billing open around it, so a purchase made there is settled
	/// before returning. Reports false when billing could not be opened.
	/// </summary>
	public static IEnumerator OpenCoursePageWithBilling(Action<bool> dst)
	{
		bool billingOk = false;
		yield return BillingUtil.InitBilling((res) => { billingOk = res; }, GameSystem.inst);
		if (!billingOk)
		{
			BillingUtil.CloseBilling();
			dst(false);
			yield break;
		}
		yield return OpenWebPage(URI_COURSE_PAGE);
		yield return SettleBilling();
		dst(true);
	}

	/// <summary>The coin page with the store billing open around it.</summary>
	public static IEnumerator OpenBuyCoinPageWithBilling()
	{
		bool billingOk = false;
		yield return BillingUtil.InitBilling((res) => { billingOk = res; }, GameSystem.inst);
		if (!billingOk)
		{
			BillingUtil.CloseBilling();
			yield break;
		}
		yield return OpenWebPage(URI_BUYCOIN_PAGE);
		yield return SettleBilling();
	}

	private static IEnumerator SettleBilling()
	{
		BillingUtil.FireUpdateTransactions();
		yield return null;
		if (BillingUtil.ExistUnpaidReceipt())
		{
			yield return ConsumeReceiptTask();
		}
		BillingUtil.CloseBilling();
	}

	private static IEnumerator OpenWebPage(string uri)
	{
		WebViewShopWindow webView = WebViewShopWindow.LoginWebShop(uri, WEB_VIEW_Z);
		while (webView != null && webView.IsOpenWebView)
		{
			yield return null;
		}
		if (webView != null)
		{
			Destroy(webView.gameObject);
		}
	}

	/// <summary>
	/// Resumes the store purchase of a product: billing is opened, the product's purchase is
	/// requested and every receipt it leaves is settled before billing closes. page and index give
	/// the shop list the product was chosen from (0, 0: the top of the item list).
	/// </summary>
	public static void MoveBilling(int productId, int page, int index)
	{
		CommonUtilBase.StartCoroutine(MoveBillingTask(productId));
	}

	private static IEnumerator MoveBillingTask(int productId)
	{
		bool billingOk = false;
		yield return BillingUtil.InitBilling((res) => { billingOk = res; }, GameSystem.inst);
		if (!billingOk)
		{
			BillingUtil.CloseBilling();
			yield break;
		}
		yield return BillingUtil.RequestBillingStart(productId.ToString());
		yield return SettleBilling();
	}
}
