/*
 * Drives one stage button on the ranking top window. Assigning element sets the title, assigning
 * packet sets the score label, and a click raises onClick with both values so the top window can
 * forward them.
 */
using UnityEngine;
using UnityEngine.Events;

public class DefenseRankingKindBar : MonoBehaviour
{
    [SerializeField]
    private UILabel _titleLabel;
    [SerializeField]
    private UILabel _scoreLabel;

    private UILabel titleLabel
    {
        get
        {
            return this._titleLabel;
        }
    }

    private UILabel scoreLabel
    {
        get
        {
            return this._scoreLabel;
        }
    }

    public DefenseElement element
    {
        get
        {
            return this._element;
        }
        set
        {
            this._element = value;
            this.titleLabel.text = this._element != null ? this._element.name : string.Empty;
        }
    }

    public DefenseRankingResponsePacket packet
    {
        get
        {
            return this._packet;
        }
        set
        {
            this._packet = value;
            // Shows the score of the first dataS entry, or dashes when there is no packet or its
            // list is empty.
            this.scoreLabel.text = this._packet != null && this._packet.dataS.Length > 0 ? this._packet.dataS[0].score.ToString() : "----";
        }
    }

    private DefenseElement _element;
    private DefenseRankingResponsePacket _packet;

    /// <summary>
    /// Same event type as DefenseRankingTopWindow.onClickBar, which SetElements subscribes to for
    /// every created bar.
    /// </summary>
    private DefenseRankingTopWindow.BarClickEvent _onClick = new DefenseRankingTopWindow.BarClickEvent();

    public virtual DefenseRankingTopWindow.BarClickEvent onClick
    {
        get
        {
            return this._onClick;
        }
    }

    private void OnClick()
    {
        this.onClick.Invoke(this.element, this.packet);
    }
}
