using System.Collections;
using UnityEngine;

/// <summary>
/// UI表示クラス継承元
/// </summary>
public partial class WindowManager : MonoBehaviour
{
	/// <summary>
	/// 結果用デリゲート
	/// </summary>
	protected System.Action<GameConstants.WindowResult> m_result;

	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <param name="result">結果用デリゲート</param>
	/// <param name="resource_path">リソースパス</param>
	public static WindowManager Create(System.Action<GameConstants.WindowResult> result, string resource_path)
	{
		// This assumes the created UI has a WindowManager component on its root; otherwise
		// GetComponent returns null and the next line throws.
		WindowManager manager = CommonApiBase.CreateUi("OffConstants", resource_path).GetComponent<WindowManager>();
		manager.m_result = result;

		return manager;
	}
	
	/// <summary>
	/// OKウィンドウ表示
	/// </summary>
	/// <param name="client_window" >クライアントのgameObject  </param>
	/// <param name="title_text"    >表示するタイトルの文字列      </param>
	/// <param name="message_text"  >表示するメッセージの文字列    </param>
	public void ShowOKWindow(GameObject client_window, string title_text, string message_text)
	{
		// The coroutine runs on this manager, so the manager must stay alive and active until the
		// dialog closes.
		StartCoroutine(CreateOKWindow(client_window, title_text, message_text, false, 0.0f, null));
	}

	/// <summary>
	/// OKウィンドウ表示
	/// </summary>
	/// <param name="client_window" >クライアントのgameObject  </param>
	/// <param name="title_text"    >表示するタイトルの文字列      </param>
	/// <param name="message_text"  >表示するメッセージの文字列    </param>
	public void ShowOKWindow(GameObject client_window, string title_text, string message_text, System.Action call_back)
	{
		StartCoroutine(CreateOKWindow(client_window, title_text, message_text, false, 0.0f, call_back));
	}

	/// <summary>
	///	OKウィンドウ表示
	/// </summary>
	public void ShowOKWindow(GameObject client_window, string title_text, string message_text, float z)
	{
		StartCoroutine(CreateOKWindow(client_window, title_text, message_text, true, z, null));
	}

	/// <summary>
	///	OKウィンドウ表示
	/// </summary>
	public void ShowOKWindow(GameObject client_window, string title_text, string message_text, float z, System.Action call_back)
	{
		StartCoroutine(CreateOKWindow(client_window, title_text, message_text, true, z, call_back));
	}

	/// <summary>
	/// YesNoウィンドウ表示
	/// </summary>
	/// <param name="client_window" >クライアントのgameObject  </param>
	/// <param name="title_text"    >表示するタイトルの文字列      </param>
	/// <param name="message_text"  >表示するメッセージの文字列    </param>
	public void ShowYesNoWindow(GameObject client_window, string title_text, string message_text)
	{
		// The Yes and No labels come from the shared string table. Use the overload that takes
		// explicit texts to change them.
		StartCoroutine(CreateYesNoWindow(client_window, title_text, message_text, false, 0.0f, null,
										StringTable.GetStringTable(StringTable.TableData.COMMON_BUTTON_YES),
										StringTable.GetStringTable(StringTable.TableData.COMMON_BUTTON_NO)));
	}
	
	/// <summary>
	/// YesNoウィンドウ表示
	/// </summary>
	/// <param name="client_window" >クライアントのgameObject  </param>
	/// <param name="title_text"	 >表示するタイトルの文字列      </param>
	/// <param name="message_text"  >表示するメッセージの文字列    </param>
	public void ShowYesNoWindow(GameObject client_window, string title_text, string message_text, System.Action<bool> call_back)
	{
		StartCoroutine(CreateYesNoWindow(client_window, title_text, message_text, false, 0.0f, call_back,
										StringTable.GetStringTable(StringTable.TableData.COMMON_BUTTON_YES),
										StringTable.GetStringTable(StringTable.TableData.COMMON_BUTTON_NO)));
	}

	/// <summary>
	///	YesNoウィンドウ表示
	/// </summary>
	public void ShowYesNoWindow(GameObject client_window, string title_text, string message_text, float z)
	{
		StartCoroutine(CreateYesNoWindow(client_window, title_text, message_text, true, z, null,
										 StringTable.GetStringTable(StringTable.TableData.COMMON_BUTTON_YES),
										 StringTable.GetStringTable(StringTable.TableData.COMMON_BUTTON_NO)));
	}

	/// <summary>
	///	YesNoウィンドウ表示
	/// </summary>
	public void ShowYesNoWindow(GameObject client_window, string title_text, string message_text, float z, System.Action<bool> call_back)
	{
		StartCoroutine(CreateYesNoWindow(client_window, title_text, message_text, true, z, call_back,
										StringTable.GetStringTable(StringTable.TableData.COMMON_BUTTON_YES),
										StringTable.GetStringTable(StringTable.TableData.COMMON_BUTTON_NO)));
	}

	/// <summary>
	/// YesNoウィンドウ表示
	/// </summary>
	/// <param name="client_window" >クライアントのgameObject  </param>
	/// <param name="title_text"   	 >表示するタイトルの文字列      </param>
	/// <param name="message_text"  >表示するメッセージの文字列    </param>
	/// <param name="yes_text"       >YesButtonの文字列       </param>
	/// <param name="no_text"           >NoButtonの文字列        </param>
	public void ShowYesNoWindow(GameObject client_window, string title_text, string message_text, float z, System.Action<bool> call_back, string yes_text, string no_text)
	{
		StartCoroutine(CreateYesNoWindow(client_window, title_text, message_text, true, z, call_back, yes_text, no_text));
	}

	/// <summary>
	/// Statusウィンドウ表示
	/// </summary>
	/// <param name="client_window" >クライアントのgameObject  </param>
	public void ShowStatusWindow(GameObject client_window, int item_no)
	{
		StartCoroutine(CreateStatusWindow(client_window, item_no));
	}
	
	/// <summary>
	/// ウィンドウ表示
	/// </summary>
	/// <param name="client_window" >クライアントのgameObject  </param>
	/// <param name="resource_path">リソースパス        </param>
	public void ShowWindow(GameObject client_window, string resource_path, float z)
	{
		StartCoroutine(CreateWindow(client_window, resource_path, true, z));
	}

	/// <summary>
	/// ウィンドウ表示
	/// </summary>
	/// <param name="client_window" >クライアントのgameObject  </param>
	/// <param name="resource_path">リソースパス        </param>
	public void ShowWindow(GameObject client_window, string resource_path)
	{
		StartCoroutine(CreateWindow(client_window, resource_path, false, 0.0f));
	}

	/// <summary>
	/// UI終了
	/// </summary>
	public void CloseUI()
	{
		// 押されたボタンからの結果
		m_result(GameConstants.WindowResult.BACK);
		
		// The dialog coroutines are started on this component, so destroying it stops any dialog
		// still open. That dialog's client then stays hidden and its callback never fires.
		Destroy(gameObject);
	}
	
	/// <summary>
	/// OKWindow生成コルーチン
	/// </summary>
	///	<param name="is_manage_window_active">falseならクライアントを非表示にする。</param>
	protected IEnumerator CreateOKWindow(GameObject client_window, string title_text, string message_text, bool is_manage_window_active, float z, System.Action call_back)
	{
		// The flag is inverted: passing true leaves the client visible. The overloads without z
		// pass false, so those hide the client, while the overloads with a z keep it shown behind
		// the dialog.
		if(!is_manage_window_active)
		{
			client_window.gameObject.SetActive(false);
		}

		GameObject ok_window = CopperCoinGashaOKWindow.Create(title_text, message_text, z).gameObject;

		// The dialog signals that it is finished by deactivating its own GameObject, and this loop
		// polls that once per frame. If the dialog destroys itself rather than deactivating, the
		// dialog is torn down while the loop is still polling it.
		while(ok_window.activeSelf)
		{
			yield return null;
		}

		// Destroy runs at the end of the frame, so the dialog object still exists while the client
		// is reactivated just below.
		Destroy(ok_window);

		// The client is reactivated even when is_manage_window_active was true and it was never
		// hidden, so a client that was already inactive becomes visible here.
		client_window.gameObject.SetActive(true);

		if(call_back != null)
		{
			call_back();
		}
	}

	/// <summary>
	/// YesNoWindow生成コルーチン
	/// </summary>
	///	<param name="is_manage_window_active">falseならクライアントを非表示にする。</param>
	protected IEnumerator CreateYesNoWindow(GameObject client_window, string title_text, string message_text, bool is_manage_window_active, float z, System.Action<bool> call_back, string yes_text, string no_text)
	{
		if(!is_manage_window_active)
		{
			client_window.gameObject.SetActive(false);
		}

		bool result = false;

		// The dialog reports its answer only through this lambda. If it closes without invoking
		// it, call_back receives false, which is indistinguishable from pressing No.
		GameObject yes_no_window = CopperCoinGashaYesNoWindow.Create(title_text, message_text, z, ((res) => result = res), yes_text, no_text).gameObject;

		// The answer has to be captured before the dialog is deactivated, because it is only read
		// after this loop ends.
		while(yes_no_window.activeSelf)
		{
			yield return null;
		}

		Destroy(yes_no_window);

		// The client is shown again before call_back runs, so the callback sees the restored
		// screen and can open another dialog from it.
		client_window.gameObject.SetActive(true);

		if(call_back != null)
		{
			call_back(result);
		}
	}

	/// <summary>
	/// StatusWindow生成コルーチン
	/// </summary>
	protected IEnumerator CreateStatusWindow(GameObject client_window, int item_no)
	{
		// The status window always hides its client, and it takes no depth or callback.
		client_window.gameObject.SetActive(false);
		GameObject status_window = CopperCoinGashaStatusWindow.Create(item_no).gameObject;
		
		while(status_window.activeSelf)
		{
			yield return null;
		}

		Destroy(status_window);

		client_window.gameObject.SetActive(true);
	}

	/// <summary>
	/// ウィンドウ生成コルーチン
	/// </summary>
	/// <param name="client_window" >クライアントのgameObject  </param>
	/// <param name="resource_path">リソースパス        </param>
	///	<param name="is_manage_window_active">falseならクライアントを非表示にする。</param>
	protected IEnumerator CreateWindow(GameObject client_window, string resource_path, bool is_manage_window_active, float z)
	{
		GameObject window = null;

		if(!is_manage_window_active)
		{
			client_window.gameObject.SetActive(false);
		}

		// Only z is overwritten; x and y keep whatever localPosition the created UI came with. For
		// example, (10, 20, 0) with z = -5 becomes (10, 20, -5).
		window = CommonApiBase.CreateUi("Window2/Prefab/WindowCanvas01", resource_path);
		Vector3 position = window.transform.localPosition;
		window.transform.localPosition = new Vector3(position.x, position.y, z);

		while(window.activeSelf)
		{
			yield return null;
		}

		Destroy(window);

		client_window.gameObject.SetActive(true);
	}
}
