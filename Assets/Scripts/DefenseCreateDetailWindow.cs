/*
 * Builds the window for creating a defense room from a chosen DefenseElement, and keeps the
 * player's edits in a RoomSetting exposed as roomSetting. Awake fills the fixed label texts and
 * routes the create and close button clicks to the public onClickCreate and onClickClose events.
 * It also hooks the password, member-count and level inputs to callbacks that write back into
 * roomSetting. SetElement must run before any of those callbacks fires, because roomSetting is
 * null until SetElement creates it. The focus list for directional navigation is built once in
 * Awake from the serialized references alone.
 */
using System.Collections.Generic;
using UnityEngine;

public class DefenseCreateDetailWindow : UiPanelControl {
    #region Inspector field

    /// <summary>
    /// メインラベル
    /// </summary>
    [SerializeField]
    private UILabel _leftTitleLabel;

    /// <summary>
    /// メインラベル
    /// </summary>
    [SerializeField]
    private UILabel _rightTitleLabel;

    /// <summary>
    /// 閉じるボタンラベル
    /// </summary>
    [SerializeField]
    private UILabel _closeButtonLabel;

    /// <summary>
    /// 作成ボタンラベル
    /// </summary>
    [SerializeField]
    private UILabel _createButtonLabel;

    /// <summary>
    /// ミッションタイトルラベル
    /// </summary>
    [SerializeField]
    private UILabel _missionTitleLabel;

    /// <summary>
    /// ミッション説明ラベル
    /// </summary>
    [SerializeField]
    private UILabel _missionDescLabel;

    /// <summary>
    /// サブタイトルラベル
    /// </summary>
    [SerializeField]
    private UILabel _subMissionTitleLabel;

    /// <summary>
    /// サブタイトル説明ラベル
    /// </summary>
    [SerializeField]
    private UILabel _subMissionDescLabel;

    /// <summary>
    /// 鍵の数説明ラベル
    /// </summary>
    [SerializeField]
    private UILabel _passwordLabel;

    /// <summary>
    /// 募集人数説明ラベル
    /// </summary>
    [SerializeField]
    private UILabel _memberLabel;

    /// <summary>
    /// 作成ボタン
    /// </summary>
    [SerializeField]
    private GameObject _createButton;

    /// <summary>
    /// 閉じるボタン
    /// </summary>
    [SerializeField]
    private GameObject _closeButton;

    /// <summary>
    /// パスワードチェックボックス
    /// </summary>
    [SerializeField]
    private UICheckbox _passwordCheckBox;

    /// <summary>
    /// パスワード入力欄
    /// </summary>
    [SerializeField]
    private UIInput _passwordInput;

    /// <summary>
    /// レベル入力欄
    /// </summary>
    [SerializeField]
    private LimitLvInput _levelInput;

    /// <summary>
    /// 募集人数入力欄
    /// </summary>
    [SerializeField]
    private UIInput _memberInput;

    /// <summary>
    /// サブミッションドラッグパネル
    /// </summary>
    [SerializeField]
    private UIDraggablePanel _subMissionDragPanel;

    #endregion


    #region field

    /// <summary>
    /// 作成ボタンクリックイベント
    /// </summary>
    private ClickEvent _onClickCreate = new ClickEvent();
    /// <summary>
    /// Parameterless UnityEvent, so listeners on onClickCreate and onClickClose receive no
    /// arguments.
    /// </summary>
    public class ClickEvent : UnityEngine.Events.UnityEvent { }

    /// <summary>
    /// 作成ボタンクリックイベント
    /// </summary>
    private ClickEvent _onClickClose = new ClickEvent();

    #endregion


    #region property

    /// <summary>
    /// メインラベル
    /// </summary>
    private UILabel leftTitleLabel { get { return this._leftTitleLabel; } }

    /// <summary>
    /// メインラベル
    /// </summary>
    private UILabel rightTitleLabel { get { return this._rightTitleLabel; } }

    /// <summary>
    /// 閉じるボタンラベル
    /// </summary>
    private UILabel closeButtonLabel { get { return this._closeButtonLabel; } }

    /// <summary>
    /// 作成ボタンラベル
    /// </summary>
    private UILabel createButtonLabel { get { return this._createButtonLabel; } }

    /// <summary>
    /// ミッションタイトルラベル
    /// </summary>
    private UILabel missionTitleLabel { get { return this._missionTitleLabel; } }

    /// <summary>
    /// ミッション説明ラベル
    /// </summary>
    private UILabel missionDescLabel { get { return this._missionDescLabel; } }

    /// <summary>
    /// サブタイトルラベル
    /// </summary>
    private UILabel subMissionTitleLabel { get { return this._subMissionTitleLabel; } }

    /// <summary>
    /// サブタイトル説明ラベル
    /// </summary>
    private UILabel subMissionDescLabel { get { return this._subMissionDescLabel; } }

    /// <summary>
    /// 鍵の数説明ラベル
    /// </summary>
    private UILabel passwordLabel { get { return this._passwordLabel; } }

    /// <summary>
    /// 募集人数説明ラベル
    /// </summary>
    private UILabel memberLabel { get { return this._memberLabel; } }

    /// <summary>
    /// 作成ボタン
    /// </summary>
    private GameObject createButton { get { return this._createButton; } }

    /// <summary>
    /// 閉じるボタン
    /// </summary>
    private GameObject closeButton { get { return this._closeButton; } }

    /// <summary>
    /// パスワードチェックボックス
    /// </summary>
    private UICheckbox passwordCheckBox { get { return this._passwordCheckBox; } }

    /// <summary>
    /// パスワード入力欄
    /// </summary>
    private UIInput passwordInput { get { return this._passwordInput; } }

    /// <summary>
    /// レベル入力欄
    /// </summary>
    private LimitLvInput levelInput { get { return this._levelInput; } }

    /// <summary>
    /// 募集人数入力欄
    /// </summary>
    private UIInput memberInput { get { return this._memberInput; } }

    /// <summary>
    /// 作成ボタンクリックイベント
    /// </summary>
    public ClickEvent onClickCreate { get { return this._onClickCreate; } }

    /// <summary>
    /// 作成ボタンクリックイベント
    /// </summary>
    public ClickEvent onClickClose { get { return this._onClickClose; } }

    /// <summary>
    /// サブミッションドラッグパネル
    /// </summary>
    private UIDraggablePanel subMissionDragPanel { get { return this._subMissionDragPanel; } }

    /// <summary>
    /// ルーム設定
    /// </summary>
    public DefenseAcceptanceMode.RoomSetting roomSetting { get; private set; }

    #endregion


    #region life cycle

    /// <summary>
    /// Sets up labels, event wiring and focus only once, so the element-specific values are left
    /// for SetElement.
    /// </summary>
    protected override void Awake() {

        base.Awake();

        this.rightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Defense_CreateWindow_Title);
        this.passwordLabel.text = StringTable.GetStringTable(StringTable.TableData.Defense_PassWordLabel);
        this.subMissionTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Label_Recommended_level);
        this.memberLabel.text = StringTable.GetStringTable(StringTable.TableData.DefenseMemberLabelText);
        this.createButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Defense_CreateButtonLabel);
        // Delegate.Combine appends OnStateChangeIsPassword to the checkbox's existing handlers
        // instead of replacing them; the two onSubmit hooks below work the same way.
        this.passwordCheckBox.onStateChange = (UICheckbox.OnStateChange)System.Delegate.Combine(this.passwordCheckBox.onStateChange, new UICheckbox.OnStateChange(this.OnStateChangeIsPassword));


        this.missionTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Label_Mission);
        this.closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.AT_Close);

        // A new UiDelegateComponent is added at runtime and bound to the event's Invoke, so
        // listeners added to onClickCreate or onClickClose after Awake are still reached on click.
        this.createButton.AddComponent<UiDelegateComponent>().OnClickEvent += this.onClickCreate.Invoke;
        this.closeButton.AddComponent<UiDelegateComponent>().OnClickEvent += this.onClickClose.Invoke;
        this.memberInput.onSubmit = (UIInput.OnSubmit)System.Delegate.Combine(this.memberInput.onSubmit, new UIInput.OnSubmit(this.OnSubmitRecruitNum));
        this.passwordInput.onSubmit = (UIInput.OnSubmit)System.Delegate.Combine(this.passwordInput.onSubmit, new UIInput.OnSubmit(this.OnSubmitPassword));

        // Plain assignment, unlike the combined delegates above, so any UpdateFunc set earlier on
        // levelInput is replaced.
        this.levelInput.UpdateFunc = this.OnLevelInput;

        this.levelInput.isMyLevelCheck = false;

        // Called last in Awake, after every referenced control has its handlers attached.
        this.SetFocus();
    }

    /// <summary>
    /// Unity runs Start after Awake, before the first frame update, so the level label text is set
    /// later than the other labels.
    /// </summary>
    private void Start() {
        this.levelInput.LimitLabelText = StringTable.GetStringTable(StringTable.TableData.AT_Level);
    }

    /// <summary>
    /// The back key does the same as the close button: it calls every onClickClose listener.
    /// </summary>
    public override void OnBackKey() {
        this.onClickClose.Invoke();
    }

    #endregion


    /// <summary>
    /// 設定
    /// </summary>
    public void SetElement(DefenseElement element) {

        // Each call makes a new RoomSetting, so edits from an earlier element are dropped and
        // callers must read roomSetting again afterwards.
        this.roomSetting = new DefenseAcceptanceMode.RoomSetting();
        this.roomSetting.element = element;

        // 再転生の範囲最小値は0から固定
        this.roomSetting.reincarnationMin = 0;

        // 再転生の範囲最大値
        this.roomSetting.reincarnationMax = ReincarnationUtilBase.GetReincarnationCountMax();

        // 募集人数ウィンドウ
        this.roomSetting.recruitMemberNum = element.join_num - 1;

        // レベル制限
        this.roomSetting.levelMin = element.LimitLevelMin;
        this.roomSetting.levelMax = element.LimitLevelMax;

        // レベル制限表示
        this.levelInput.LowLv = this.levelInput.LimitLowLevel = this.roomSetting.levelMin;
        // Both the current range and the allowed bounds come from the element, so the range starts
        // out full. For example, limits of 10 and 50 give LowLv 10, HighLv 50, LimitLowLevel 10
        // and LimitHighLevel 50.
        this.levelInput.HighLv = this.levelInput.LimitHighLevel = this.roomSetting.levelMax;

        // パスワード
        this.passwordInput.text = string.Empty;
        // The input box is cleared but roomSetting.password is not set here, and the checkbox
        // shows whatever hasPassword holds in a new RoomSetting.
        this.passwordCheckBox.isChecked = this.roomSetting.hasPassword;

        // 募集人数
        this.memberInput.text = (element.join_num - 1).ToString();

        // The left title shows the element's name; the right title keeps the fixed text set in
        // Awake.
        this.leftTitleLabel.text = element.name;

        // The main and sub mission texts arrive through the callback; the sub-mission panel is
        // reset there, after its text changes.
        DefenseAcceptanceMode.CreateMissionString((main, sub) => {
            this.missionDescLabel.text = main;
            this.subMissionDescLabel.text = sub;
            this.subMissionDragPanel.ResetPosition();
        }, element.id);

    }


    #region callback

    /// <summary>
    /// Keeps the entered member count between 0 and join_num - 1, using that maximum as the
    /// fallback. With join_num 4: "2" stays 2, "7" becomes 3, and "-2", "abc" or an empty entry
    /// also become 3, not 0.
    /// </summary>
    private void OnSubmitRecruitNum(string text)
    {
        var result_num = 0;
        if (string.IsNullOrEmpty(text) == true || int.TryParse(text, out result_num) == false) {
            // パース出来ない場合はelementの値をそのまま入れる
            result_num = this.roomSetting.element.join_num - 1;
        }

        // 負数の場合はelementの値を入れる
        if (0 > result_num)
        {
            result_num = this.roomSetting.element.join_num - 1;
        }
        // 最大はelementの値
        if (result_num > this.roomSetting.element.join_num - 1)
        {
            result_num = this.roomSetting.element.join_num - 1;
        }

        // Writes the final value back to the field so it always shows what roomSetting holds.
        this.memberInput.text = result_num.ToString();
        this.roomSetting.recruitMemberNum = result_num;
    }

    /// <summary>
    /// The password is saved only on submit, whatever state the checkbox is in; text typed without
    /// submitting is not saved.
    /// </summary>
    private void OnSubmitPassword(string text) { this.roomSetting.password = text; }


    /// <summary>
    /// hasPassword follows only the checkbox and does not depend on whether any password text was
    /// entered.
    /// </summary>
    private void OnStateChangeIsPassword(bool state) { this.roomSetting.hasPassword = state; }

    /// <summary>
    /// levelInput calls this through UpdateFunc; it copies the current low and high levels into
    /// roomSetting.
    /// </summary>
    private void OnLevelInput() {
        this.roomSetting.levelMin = this.levelInput.LowLv;
        this.roomSetting.levelMax = this.levelInput.HighLv;
    }

    #endregion


    /// <summary>
    /// Focus navigation is created on this window's gameObject in XY_AND_Y mode, using the list
    /// below.
    /// </summary>
    private void SetFocus() { UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.XY_AND_Y, this.gameObject); }

    /// <summary>
    /// Builds the list from the password input, close button and checkbox, then levelInput's own
    /// focus objects, then the member input and create button.
    /// </summary>
    private List<GameObject> GetFocusObjList() {

        var focusList = new List<GameObject>();
        focusList.Add(this.passwordInput.gameObject);
        focusList.Add(this.closeButton);
        focusList.Add(this.passwordCheckBox.gameObject);
        focusList.AddRange(levelInput.GetFocusObjList());
        focusList.Add(this.memberInput.gameObject);
        focusList.Add(this.createButton);

        return focusList;
    }
}
