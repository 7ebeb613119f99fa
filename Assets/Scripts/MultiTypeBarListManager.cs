/*
 * Builds bar objects from an array of BarInfo as children of this object and shows them one page
 * at a time when m_max_bar_count is positive. Setting bar_infos rebuilds the list from index 0 and
 * resets the page control. The handler registered in Start rebuilds the list for the chosen page,
 * rewinds the scroll bar and then raises the list change event. Each bar gets a
 * MultiTypeBarCommand that holds its command. OnBarClick updates the selection and runs that
 * command.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 複数種類のバーを管理する
/// </summary>
public class MultiTypeBarListManager : MonoBehaviour 
{
    /// <summary>
    /// 複数種類のバーのリストマネージャーが必要とする情報
    /// </summary>
    public class BarInfo
    {
        public UnityEngine.Object bar_prefab;
        public System.Object meta_data;
        public IBarCommand command;
    }

    [SerializeField] UIGrid m_grid = null;
    [SerializeField] UIScrollBar m_scroll_bar = null;
    [SerializeField] BarPageControl m_bar_page_control = null;
    /// <summary>
    /// Bars per page; zero or less puts every info on a single page and turns off page rebuilds.
    /// </summary>
    [SerializeField] int m_max_bar_count = 0;
    [SerializeField] bool m_is_multi_select = false;

    List<BarBase> m_bar_list = new List<BarBase>();

    BarInfo[]    m_bar_infos = null;
    Action m_list_change_event = null;

    /// <summary>
    /// 複数種類のバーの情報
    /// </summary>
    public virtual BarInfo[] bar_infos {
        set {
            m_bar_infos = value;

            // The old bars are destroyed before new ones are built, so pages never mix; CreateBar
            // reads m_bar_infos.Length, so the array must not be null.
            AllDestroy();
            CreateBar(0);

            if (m_bar_page_control != null)
            {
                // 1ページ目からスタート
                m_bar_page_control.NowPage = 1;

                if (m_bar_infos.Length > 0 && m_max_bar_count > 0)
                {
                    // ページ数計算
                    m_bar_page_control.MaxPage = (m_bar_infos.Length / m_max_bar_count) 
                        + (m_bar_infos.Length % m_max_bar_count == 0 ? 0 : 1);
                }
                else
                {
                    // An empty list, or one without paging, still reports one page.
                    m_bar_page_control.MaxPage = 1;
                }
            }
        }
    }

	public BarBase[] bar_list{
        get { return m_bar_list.ToArray();}
    }

	/// <summary>
	/// Only the page change handler in Start raises this event; setting bar_infos does not.
	/// </summary>
	public Action list_chagne_event {
		protected get {
			return m_list_change_event;
		}
		
		set {
			m_list_change_event = value;
		}
	}	

    // Use this for initialization
    public void Start()
    {
        if (m_bar_page_control != null)
        {
            // ページ切り替え時にバーを作り直すように関数ポインタ登録
            m_bar_page_control.UpdateFunc += (page) => {
                int start_index = 0;

                // Without a page size, all bars are already shown, so a page change leaves the
                // list untouched.
                if (m_max_bar_count > 0)
                {
                    // Pages start at 1, so page 2 with 5 bars per page starts at info index 5.
                    start_index = (page - 1) * m_max_bar_count;
                    AllDestroy();
                    // ページの最初のバーの位置からバーを再生成
                    CreateBar(start_index);

                    // スクロールを先頭に戻す
                    // Movile + Unity5 の環境で Gridコンポーネントを変更するとスクロールバーが画面サイズ以上に伸びる為、スクロールを先頭に戻す。
                    if (m_scroll_bar != null)
                    {
                        m_scroll_bar.scrollValue = 0.0f;
                    }

                    if (m_list_change_event != null)
                    {
                        m_list_change_event();
                    }
                }
            };
        }
    }

    /// <summary>
    /// バー生成
    /// </summary>
    /// <param name="start_index">生成開始位置のバーインデックス</param>
    void CreateBar(int start_index)
    {
        // This is a count of bars to create, not an end index; the loop also stops at the end of
        // the array, so the last page may be short.
        int end_index = m_max_bar_count;
        if (end_index <= 0)
        {
            end_index = m_bar_infos.Length;
        }

        // バーを生成
        for (int i = 0; i < end_index; ++i)
        {
            int index = start_index + i;
            // バーの上限を超えていたら抜ける
            if (index >= m_bar_infos.Length) break;

            BarBase bar_base = 
                ((GameObject)Instantiate(m_bar_infos[index].bar_prefab)).GetComponent<BarBase>();
            // The suffix is the offset within the page, so bar names restart at 0 on every page.
            bar_base.name = bar_base.GetType().ToString() + i.ToString();
            // グリッドの子に
            bar_base.transform.parent = transform;
            bar_base.parentScroll = gameObject;
            // 初期化
            bar_base.transform.localPosition = Vector3.zero;
            bar_base.transform.localScale = Vector3.one;
            bar_base.MetaData = m_bar_infos[index].meta_data;
            // OnBarClick later finds this component through GetComponent<ButtonCommandComponent>
            // to run the info's command.
            ButtonCommandComponent button_command = bar_base.gameObject.AddComponent<MultiTypeBarCommand>();
            ((MultiTypeBarCommand)button_command).command = m_bar_infos[index].command;

            m_bar_list.Add(bar_base);
        }

        // レイアウもだを更新
        m_grid.repositionNow = true;
    }

    /// <summary>
    /// 先頭のバーの選択
    /// </summary>
    public void FirstBarClick()
    {
        // リストの一番最初のバーを選択とみなす
        if (m_bar_list.Count > 0)
        {
            OnBarClick(m_bar_list[0]);
        }
    }

    public void AllDestroy()
    {
        // バーを削除
        foreach (var item in m_bar_list)
        {
            // DestroyImmediate removes the old bars at once instead of at the end of the frame, so
            // they are gone before new bars are added under the same transform.
            DestroyImmediate(item.gameObject);
        }
        // バーリストを空にする
        m_bar_list.Clear();
    }

    public void OnBarClick(BarBase bar)
    {
        if (bar != null)
        {
            // 選択対象のみ処理する
            if (m_is_multi_select)
            {
                // マルチセレクト設定の場合
                // 選択対象のみ、選択状態を反転
                bar.IsSelected = !bar.IsSelected;
            }
            else
            {
                // 排他選択設定の場合
                // 選択対象以外の選択状態をオフに
                foreach (var item in m_bar_list)
                {
                    // Only the clicked bar ends up selected; if it is not in the list, every
                    // listed bar is deselected.
                    item.IsSelected = (item == bar);
                }
            }

            // The command runs after the selection update in both modes, even when a multi-select
            // click has just turned the bar off.
            ButtonCommandComponent button_command = bar.GetComponent<ButtonCommandComponent>();
            if (button_command != null)
            {
                button_command.Execute();
            }
        }
    }

    public GameObject[] GetFocusObjects()
    {
        // The bar objects come first in reverse creation order, and the page control's focus
        // objects are added after them.
        List<GameObject> focusObjs = m_bar_list.ConvertAll
        (bar =>
            {
                return bar.gameObject;
            }
        );

        // 表示順を逆順で
        focusObjs.Reverse();

        // ページコントロールのフォーカスしているオブジェクトを追加
        if (m_bar_page_control != null)
        {
            focusObjs.AddRange(m_bar_page_control.GetFocusObjList().ToArray());
        }

        return focusObjs.ToArray();
    }
}
