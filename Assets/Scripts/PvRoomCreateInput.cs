using UnityEngine;

/// <summary>
/// ルーム作成画面の入力UIに付けるクラス
/// </summary>
public class PvRoomCreateInput:MonoBehaviour
{
	/// <summary>
	/// 入力するもののタイトル
	/// </summary>
	[SerializeField]
	private UILabel titleLabel = null;

	public string TitleLabel
	{
		set{ titleLabel.text = value; }
	}

	/// <summary>
	/// 入力する値
	/// </summary>
	[SerializeField]
	private UIInput labelInpt = null;

	/// <summary>
	/// ラベルのインプットを取得
	/// </summary>
	public UIInput LabelInput
	{
		get{ return labelInpt; }
	}

	/// <summary>
	/// プロパティの初期化
	/// </summary>
	void Awake()
	{
		// Filtering runs only on submit and rewrites the field's current text. Text read through
		// LabelInput before a submit has not been filtered.
		labelInpt.onSubmit = OnIputWord;
	}

	/// <summary>
	/// 入力決定時の動作
	/// NG文字かどうかチェック
	/// </summary>
	/// <param name="text">Text.</param>
	private void OnIputWord( string text )
	{
		// NGチェック
		labelInpt.text = GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString( labelInpt.text );
		return ;
	}
}
