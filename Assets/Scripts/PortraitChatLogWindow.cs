/*
 * Keeps a list of chat log bars under one root object and decides which of them are shown, either
 * by a bitmask of chat categories or, in whisper mode, by the whisper partner. Shown bars are
 * stacked downward by each bar's height. SetChatLog rebuilds the whole list and resets the scroll
 * position. AddChatLog appends a bar, drops the oldest bars beyond LogMaxCount and filters again.
 * Every filter change goes through UpdateChatLog, which toggles bar visibility and then re-aligns,
 * because alignment skips inactive bars.
 */
using UnityEngine;
using System.Collections.Generic;

public class PortraitChatLogWindow : MonoBehaviour
{
    /// <summary>
    /// チャットのログデータの最大保持数
    /// 例えば50なら、51個目が来たら1個目から消えていく
    /// </summary>
    private const int LogMaxCount = 100;
    /// <summary>
    /// Sets the low 16 bits, so every category bit is on.
    /// </summary>
    public const int AllBitMask = 0x0000_0000_0000_ffff;

    [SerializeField] private UIDraggablePanel m_draggable_panel;
    [SerializeField] private UIScrollBar m_scroll_bar;
    [SerializeField] private GameObject _barRoot, _ownBarPrefab, _otherBarPrefab;
    [SerializeField] private float defaultScrollValue =  1f;

    protected          GameObject barRoot    { get { return this._barRoot; } }
    protected          GameObject ownBarPrefab   { get { return this._ownBarPrefab; } }
    protected          GameObject otherBarPrefab { get { return this._otherBarPrefab; } }
    //個々のバーを保存して行く配列
    private List<PortraitChatLogBar> _barList = new List<PortraitChatLogBar>();
    protected List<PortraitChatLogBar> barList { get { return this._barList; } }

    private int display_mask      = AllBitMask;
    public int currentDisplayMask { get { return display_mask; } }

    /// <summary>
    /// 【ささやき対象キャラID】 ささやき以外表示される際はNULLが入る
    /// </summary>
    public int? whisperCharaId { get; private set; }

    /// <summary>
    /// ログウィンドウに表示可能なログタイプであるかどうか
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool IsEnableType(ChatType type)
    {
        // This is always false in whisper mode, whatever the mask holds; otherwise it is true when
        // the type's bit overlaps the current mask.
        return whisperCharaId == null 
            && (ChatTypeInfo.GetChatTypeInfo(type).mask_bit & currentDisplayMask) > 0;
    }

    protected void DispChatLogSet(int category_bit)
    {
        this.display_mask = category_bit;
        UpdateChatLog();
    }

    protected void DispChatLogAdd(int category_bit)
    {
        this.display_mask |= category_bit;
        UpdateChatLog();
    }

    protected void DispChatLogRemove(int category_bit)
    {
        this.display_mask &= ~category_bit;
        UpdateChatLog();
    }

    /// <summary>
    /// ログタイプが呼ばれた時に処理
    /// </summary>
    /// <param name="type"></param>
    public void UpdateChatLogType(ChatType type)
    {
        // Whisper mode is cleared first, so IsEnableType below checks only the mask, and picking
        // any type leaves whisper mode.
        whisperCharaId = null;
        switch (type)
        {
            case ChatType.ALL:
                DispChatLogSet(AllBitMask);
                break;

            default:
                // Toggles the type's bit: with mask 0b0110 and bit 0b0010, the type is shown, so
                // the bit is removed and the mask becomes 0b0100.
                if (IsEnableType(type))
                {
                    DispChatLogRemove(ChatTypeInfo.GetChatTypeInfo(type).mask_bit);
                }
                else
                {
                    DispChatLogAdd(ChatTypeInfo.GetChatTypeInfo(type).mask_bit);
                }

                break;
        }
    }

    // ささやき画面のログ表示を想定
    public void UpdateChatLogWhisper(int charaId)
    {
        // display_mask is not changed here, so it is still in place once whisper mode is cleared.
        this.whisperCharaId = charaId;
        UpdateChatLog();
    }

    /// <summary>
    /// ログ一括登録関数（初回）
    /// </summary>
    /// <param name="datas"></param>
    public void SetChatLog(ChatLogTextBar.BarMetaData[] datas)
    {
        RemoveAllBars();
        
        //データの数だけ回すループ
        for( int i=0; i<datas.Length; i++ )
        {
            CreateBar( datas[i] );
        }

        // This path neither runs the UpdateChatLog filter nor trims to LogMaxCount.
        AlignmentBars();

        m_draggable_panel.UpdateScrollBarsMaintainScroll();
        // The configured scroll value is clamped into 0..1 before it is applied.
        m_draggable_panel.SetDragAmount( 0f, Mathf.Clamp01( defaultScrollValue ), false );
    }

    /// <summary>
    /// ログを追加する場合
    /// </summary>
    /// <param name="data"></param>
    public void AddChatLog( ChatLogTextBar.BarMetaData data )
    {
        CreateBar( data );

        // Trimming happens before filtering; the trimmed bars leave the list, so alignment no
        // longer counts them even though Destroy is deferred.
        RemoveOverflowBars();

        UpdateChatLog();
    }

    /// <summary>
    /// チャット種別によりログを切り替える
    /// </summary>
    public void UpdateChatLog()
    {
        m_draggable_panel.DisableSpring();

        for (int i = 0; i < barList.Count; i++)
        {
            ChatLogTextBar.BarMetaData data = barList[i].MetaData;

            bool disp = false;

            // In whisper mode only WHIS messages between the partner and the local player, in
            // either direction, are shown.
            if (whisperCharaId == null)
            {
                disp = (data.chat_type.mask_bit & this.display_mask) > 0;
            }
            else
            {
                //ささやきの時 -> ささやき相手とプレイヤーのささやきだけを表示する
                disp = data.chat_type.type == ChatType.WHIS
                    && (data.character_id == whisperCharaId && data.target_char_id == PlayerController.inst.fieldPlayer.playerNo
                    || (data.character_id == PlayerController.inst.fieldPlayer.playerNo && data.target_char_id == whisperCharaId));
            }

            // Hidden bars take no space, because AlignmentBars skips inactive objects.
            barList[i].gameObject.SetActive( disp );
        }

        AlignmentBars();

        m_draggable_panel.UpdateScrollBarsMaintainScroll();
    }
    
    /// <summary>
    /// ログオブジェクト生成処理
    /// </summary>
    /// <param name="data"></param>
    protected virtual void CreateBar( ChatLogTextBar.BarMetaData data )
    {
        // Bars spoken by the local player use ownBarPrefab; all others use otherBarPrefab.
        GameObject prefab = this.otherBarPrefab;

        //プレイヤーは違うBarを使用
        if (data.character_id == PlayerController.inst.fieldPlayer.playerNo)
        {
            prefab = this.ownBarPrefab;
        }
        
        GameObject bar = Object.Instantiate( prefab );

        if (bar)
        {
            bar.transform.SetParent(barRoot.transform, false);
            PortraitChatLogBar barComponent = bar.GetComponent<PortraitChatLogBar>();
            // Setting MetaData computes the bar's height, which AlignmentBars needs.
            barComponent.MetaData = data;
            this.barList.Add( barComponent );
        }
    }

    /// <summary>
    /// 溢れたらバーを削除する処理
    /// </summary>
    protected virtual void RemoveOverflowBars()
    {
        // With 103 bars, 3 is the overflow, so the 3 oldest at the front of the list are removed.
        int overflowCount = barList.Count - LogMaxCount;
        if ( overflowCount > 0 )
        {
            for ( int i=0; i<overflowCount; i++ )
            {
                Object.Destroy( barList[i].gameObject );
            }

            // The range is removed only after the loop, so indices 0 to overflowCount-1 stay valid
            // while destroying.
            barList.RemoveRange( 0, overflowCount );
        }
    }

    /// <summary>
    /// ログが一纏めに置いてあるオブジェクトを全消去する
    /// </summary>
    protected virtual void RemoveAllBars()
    {
        for( int i=0; i<barList.Count; i++ )
        {
            Object.Destroy( barList[i].gameObject );
        }

        this.barList.Clear();
    }

    /// <summary>
    /// 各ログを配置する位置を揃える、置いていく処理
    /// </summary>
    protected virtual void AlignmentBars()
    {
        float nextY = 0;

        PortraitChatLogBar bar;
        for( int i=0; i<barList.Count; i++ )
        {
            bar = barList[i];

            if ( bar.gameObject.activeInHierarchy )
            {
                // The first visible bar sits at y=0 and each later one sits below by the previous
                // bar's height; heights 125 and 90 put bars at 0, -125 and -215.
                bar.gameObject.transform.localPosition = new Vector3(0, nextY, 0);
                nextY -= bar.height;
            }
        }
    }
}
