/*
 * Lets the player set the lowest and highest level a created room accepts, through two text
 * inputs. Start fills them with the default range and reads the player's level.
 * ReincarnationCountMode only raises a flag; the next Update then switches the range, caption and
 * player value to reincarnation counts. Each submit handler resets non-digit text to a range
 * bound, clamps the number into the range, keeps the player's own value inside it, and pushes the
 * other field if the pair would cross. DisableInputUI hides both inputs' backgrounds and
 * colliders.
 */
using UnityEngine;

public class PvRoomCreateLimitLevel : MonoBehaviour {
	[SerializeField]
	private UILabel m_LimitLabel;

	//自分のレベル
	private int m_MyLevel;
	//最低レベル
	public UIInput m_LowLevelInput;
	//最高レベル
	public UIInput m_HighLevelInput;
	//入力した最低レベルの値
	public int m_lowLv;
	//最高レベル
	public int m_HighLv;

	[SerializeField]
	private GameObject m_highLevelBackObj;
	[SerializeField]
	private Collider m_highLevelCollider;
	[SerializeField]
	private GameObject m_lowLevelBackObj;
	[SerializeField]
	private Collider m_lowLevelCollider;
	//クリックしてるインプットの種類　0.LEVEL_LOW/1.LEVEL_High
	enum ClickInputKind { LEVEL_LOW = 0, LEVEL_HIGH };
	private ClickInputKind m_ClickInputKind;
	//周回数モード起動
	private bool changeReincarnationMode;
	//レベルのペア適用範囲
	private int m_limitLowLv;
	private int m_limitHighLv;

	// Use this for initialization
	void Start () {
		m_LimitLabel.text = StringTable.GetStringTable (StringTable.TableData.REINCARNATION_COUNT_LEVEL_SETTING);
		m_lowLv = PvRuleElement.DEFAULT_LOW_LIMIT_LEVEL;
		m_HighLv = ReincarnationUtilBase.GetMaxLevelFromReinCountMax();
		m_LowLevelInput.label.text = m_lowLv.ToString ();
		m_HighLevelInput.label.text = m_HighLv.ToString ();

		m_MyLevel = PvRoomWindowManager.inst.PlayerLevel;
		m_limitLowLv = PvRuleElement.DEFAULT_LOW_LIMIT_LEVEL;
		m_limitHighLv = ReincarnationUtilBase.GetMaxLevelFromReinCountMax();
	}

	void Update () {
		if (changeReincarnationMode) {
			m_MyLevel = PlayerController.inst.playerStatus.reincarnationCount;
			m_lowLv = 0;
			ConstElement reinMax = GlobalResources.GLOBAL_RESOURCES.constData.Find (GameConstants.REINCARNATION_COUNT_MAX);
			int max;
			if(reinMax == null){
				// Without the reincarnation maximum constant, 8 is the upper bound.
				max = 8;
			}else{
				max = int.Parse(reinMax.value[0]);
			}
			m_HighLv = max;
            m_LowLevelInput.label.text = m_lowLv.ToString();
			m_HighLevelInput.label.text = m_HighLv.ToString();
			m_limitLowLv = 0;
			m_limitHighLv = max;

			m_LimitLabel.text = StringTable.GetStringTable (StringTable.TableData.REINCARNATION_COUNT_SETTING);
			changeReincarnationMode = false;
		}
	}

	void SubmitHighLevel ()
	{
		bool numOutFlag = false;
		char[] levelC = m_HighLevelInput.text.ToCharArray ();

		// Empty input shows the last accepted maximum again without parsing.
		if (levelC.Length == 0) {
			m_HighLevelInput.text = m_HighLv.ToString ();
			return;
		}

		//数値以外の入力があった場合は上限レベルに置き換え
		for (int i = 0; i < levelC.Length; i++) {

			if ('0' <= levelC [i] && '9' >= levelC [i]) {

			} else {
				//数値出ない場合フラグ1に
				m_HighLevelInput.text = m_limitHighLv.ToString ();
				// Moving i past the end stops the scan at the first non-digit; a minus sign counts
				// as one, so negatives reset.
				i = levelC.Length + 1;
				numOutFlag = true;
			}
		}

		if (numOutFlag == false) {
			//文字列変換処理
			//最高レベルに変換
			int myLevel = m_MyLevel;
			int highLevel = int.Parse(m_HighLevelInput.text);
			highLevel = Mathf.Clamp(highLevel, m_limitLowLv, m_limitHighLv);
			// Example: range 0..8, own count 3; typing 12 gives 8, typing 1 gives 3.
			if(highLevel < myLevel){
				highLevel = myLevel;
			}
			int lowLevel = int.Parse (m_LowLevelInput.label.text);
			if(highLevel < lowLevel){
				m_LowLevelInput.text = m_HighLevelInput.text;
			}
			m_HighLv = highLevel;
			m_HighLevelInput.text = m_HighLv.ToString();
		}
	}

	void SubmitLowLevel ()
	{
		bool numOutFlag = false;
		char[] levelC = m_LowLevelInput.text.ToCharArray ();

		if (levelC.Length == 0) {
			m_LowLevelInput.text = m_lowLv.ToString ();
			return;
		}

		//数値以外の入力があった場合は下限レベルに置き換え
		for (int i = 0; i < levelC.Length; i++) {
			if ('0' <= levelC [i] && '9' >= levelC [i]) {

			} else {
				//数値出ない場合フラグ1に
				m_LowLevelInput.text = m_limitLowLv.ToString ();
				i = levelC.Length + 1;
				numOutFlag = true;
			}
		}

		if (numOutFlag == false) {
			//文字列変換処理
			//設定した最低レベルまでに変換
			int myLevel = m_MyLevel;
			int lowLevel = int.Parse (m_LowLevelInput.text);
			lowLevel = Mathf.Clamp(lowLevel, m_limitLowLv, m_limitHighLv);
			// Example: own count 3, typing 5 gives 3; if the high field shows 2, it becomes 3.
			if(myLevel < lowLevel){
				lowLevel = myLevel;
			}
			int lowLv = int.Parse (m_HighLevelInput.label.text);
			if(lowLv < lowLevel){
				m_HighLevelInput.text = lowLevel.ToString();
			}
			m_lowLv = lowLevel;
			m_LowLevelInput.text = m_lowLv.ToString();
		}
	}

	public void DisableInputUI(){
		// A collider is disabled only when its background object exists.
		if (m_highLevelBackObj != null) {
			m_highLevelBackObj.SetActive (false);
			if (m_highLevelCollider != null) {
				m_highLevelCollider.enabled = false;
			}
		}
		if (m_lowLevelBackObj != null) {
			m_lowLevelBackObj.SetActive (false);
			if (m_lowLevelCollider != null) {
				m_lowLevelCollider.enabled = false;
			}
		}

	}

	public void ReincarnationCountMode()
	{
		changeReincarnationMode = true;
	}
}
