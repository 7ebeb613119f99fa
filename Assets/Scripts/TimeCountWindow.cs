/*
 * Counts an integer down once per second of game time and shows it through a minutes text
 * formatter. It starts stopped with an empty label. SetCountNum sets the value, CountStart shows
 * it and starts ticking, CountStop pauses it, and Reset returns it to the start value.
 */
using UnityEngine;


/// <summary>
/// 残り時間などをカウントダウン表示するウィンドウ
/// </summary>
public class TimeCountWindow : UiPanelControl
{
	[SerializeField] UILabel countLabel;


	//開始時の数
	int startNum;

	//現在の数
	int nowNum;

	//カウント経過時間
	float countTime;

	//カウント開始時間
	float countStartTime;

	//停止
	bool isStop;

	//前回最終更新時間
	float prevUpdateTime;


	/// <summary>
	/// 生成
	/// </summary>
	/// <param name="pos"></param>
	public static TimeCountWindow Create(Vector3 pos)
	{
		TimeCountWindow instance = null;

		GameObject windowObject =
			CommonApiBase.CreateUi(
				GameConstants.UI_ROOT_PATH,
				Module.gwo<string>(4161055582u),
				false);

		instance = windowObject.GetComponent<TimeCountWindow>();




		/*初期値を代入*/
		var trans = windowObject.transform;

		trans.localPosition = pos;

		return instance;
	}


	// ========================================
	// 初期化処理
	protected override void Awake()
	{
		base.Awake();
		isStop = true;
		countLabel.text = string.Empty;
	}

	//更新処理
	void Update()
	{
		if (!isStop)
		{
			// Whole seconds are taken out of countTime and the remainder is kept. For example, 1.3
			// becomes 0.3 and the count drops by one.
			countTime += Time.deltaTime;

			if (countTime >= 1 && nowNum > 0)
			{
				while (countTime > 1)
				{
					countTime -= 1;
					nowNum--;
				}

				countLabel.text = DungeonControllerSuperClass.GetCountTimeMinutesText(nowNum);
			}

		}
	}

	/// <summary>
	/// カウントする数のセット
	/// </summary>
	/// <param name="countNum"></param>
	public void SetCountNum(int countNum)
	{
		startNum = countNum;
		nowNum = countNum;
	}

	/// <summary>
	/// カウント停止
	/// </summary>
	public void CountStop()
	{
		isStop = true;
	}

	/// <summary>
	/// カウント開始
	/// </summary>
	public void CountStart()
	{
		isStop = false;
		countLabel.text = DungeonControllerSuperClass.GetCountTimeMinutesText(nowNum);
	}

	/// <summary>
	/// カウント経過時間を0にする
	/// </summary>
	public void Reset()
	{
		// Reset does not refresh the label or change isStop, so the text changes only on the next
		// tick or on CountStart.
		nowNum = startNum;
		countTime = 0;
	}
}
