/*
 * Shows a waiting message whose trailing characters grow one per interval and then wrap back to
 * the base text. Create instantiates the prefab and stores the text and timing settings before
 * Unity calls Start. Start shows the base text, and Update then appends the character on each
 * tick. SetModal sizes the collider to the UI root and moves the dialog forward in z.
 */
using UnityEngine;

public class WaitingDialog : MonoBehaviour 
{
	[SerializeField]
	UILabel msgLabel;

    [SerializeField]
    BoxCollider boxCollider;

    float timer = 0f;
	int dotCnt	= 0;
    int _maxDotNum;
    float _updateIniterval;
    string _dotChar;

    // 基本文のプロパティ
	public string baseText { get; set; }

    // .が表示される最大数
    public int maxDotNum { set { _maxDotNum = value; } }

    // ...文言の更新間隔
    public float updateInterval { set { _updateIniterval = value; } }

    // 増やす文字(大抵.)
    public string dotChar { set { _dotChar = value; } }

    /// <summary>
    /// Defaults: one "." every 0.7 seconds, up to 4 of them.
    /// </summary>
    public static WaitingDialog Create(string baseText, string dotChar = ".", float updateInterval = 0.7f ,int maxDot = 4)
    {
        WaitingDialog msgDlg = CommonApiBase.CreateUi(MenuManagerBase.PrefabDirPath_Common, BasePrefabDir.CommonPrefabDirPath + "WaitingDialog").GetComponent<WaitingDialog>();

        msgDlg.baseText = baseText;
        msgDlg.dotChar = dotChar;
        msgDlg.maxDotNum = maxDot;
        msgDlg.updateInterval = updateInterval;

        return msgDlg;
    }

    void Start()
	{
		timer = 0;
		msgLabel.text = baseText;
	}

	void Update ()
	{
		//経過時間を追加していく
		timer += Time.deltaTime;

		//経過時間が更新間隔を超えたらテキストを更新
		if (_updateIniterval < timer) 
		{
			//0に戻しておく
			timer = 0;

			//.を追加
			msgLabel.text += _dotChar;
			++dotCnt;

			//checkDotCount
			if( dotCnt > _maxDotNum)
			{
				//リセット
				msgLabel.text = baseText;
				dotCnt = 0;
			}
		}
	}
    public void SetModal()
    {
        Vector3 pos = gameObject.transform.position;
        boxCollider.size = new Vector3(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 1);
        // The z offset is scaled by lossyScale so the world depth stays fixed whatever the parent
        // scale.
        pos.z = -595f * gameObject.transform.lossyScale.z;
        gameObject.transform.position = pos;
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}
