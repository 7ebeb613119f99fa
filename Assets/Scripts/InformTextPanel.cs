/*
 * Shows a timed information message that fades in once the main menu is visible, stays for
 * Duration seconds, then fades out and destroys itself. Create instantiates the UI and calls Init,
 * which resets the state and leaves the fade tween disabled. Update then moves through waiting,
 * fading in, holding, fading out and destroying, treating the tween as still running while it is
 * enabled.
 */
using UnityEngine;

/// <summary>
/// インフォメーションテキストパネル.
/// </summary>
public class InformTextPanel : MonoBehaviour
{
    /// <summary>
    /// フェードプレイヤー.
    /// </summary>
    [SerializeField]
    TweenAlpha tweenFade;

    /// <summary>
    /// インフォメーションテキスト.
    /// </summary>
    [SerializeField]
    UILabel textLabel;

    /// <summary>
    /// メッセージを表示している時間.
    /// </summary>
    public float Duration = 3.0f;

    /// <summary>
    /// カウント用タイム.
    /// </summary>
    float currentTime;

    /// <summary>
    /// フェードが終わったら自身を削除します.
    /// </summary>
    bool destroyWhenDisable;
    /// <summary>
    /// Set once fade-in starts; until then Update only polls for the main menu.
    /// </summary>
    bool enableAtOnce;

    /// <summary>
    /// 初期化を行います.
    /// </summary>
    /// <param name="text">インフォメーションテキスト</param>
    public static InformTextPanel Create(string text)
    {
        var ui = CommonApiBase.CreateUi("SystemUi", "ShowInformTextPanel").GetComponent<InformTextPanel>();
        ui.Init(text);

        return ui;
    }

    /// <summary>
    /// 設定されているテキストを取得/設定する.
    /// </summary>
    public string Text
    {
        get
        {
            return textLabel.text;
        }
        set
        {
            textLabel.text = value;
        }
    }

    /// <summary>
    /// インスタンスを初期化します.
    /// </summary>
    /// <param name="text">インフォメーションテキスト</param>
    public void Init(string text)
    {
        this.Text = text;
        this.currentTime = 0.0f;
        this.destroyWhenDisable = false;
        this.enableAtOnce = false;
        tweenFade.Play(true);
        // The tween is primed and then disabled, so nothing animates until Update enables it.
        tweenFade.Reset(false);
        tweenFade.enabled = false;
    }

    private void Update()
    {
        if (!this.enableAtOnce)
        {
            if (UIManager.inst.MainMenuVisible)
            {
                // メインメニューが表示されたらフェードインを開始
                tweenFade.enabled = true;
                this.enableAtOnce = true;
            }
            return;
        }
        // No time is counted while a fade runs, so Duration starts after fade-in.
        if (tweenFade.enabled)
        {
            return;
        }
        if (this.destroyWhenDisable)
        {
            // フェードが終了したら削除
            Destroy(this.gameObject);
            return;
        }
        this.currentTime += Time.deltaTime;
        // With Duration 3, the reversed fade begins on the first frame after 3 seconds of hold,
        // and destruction follows once that fade disables the tween.
        if (this.currentTime > this.Duration)
        {
            // 表示時間が終わったら、フェードアウトして削除
            tweenFade.Play(false);
            this.destroyWhenDisable = true;
        }
    }

}
