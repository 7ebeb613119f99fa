/*
 * Drives a scrollable list panel that keeps a small pool of bar objects under the panel's grid,
 * while a BarSpacer sized to the full logical bar count gives the scroll area its length.
 * Initialize must run first: it stores the ScrollBarPanelInfo, derives the pool size from the back
 * sprite scale and cell size, and creates the spacer that every later sizing call edits.
 * CreateAndSetBar, SetBarSpaceSize, CreateAddBar, AddBar and DestroyBar keep the pool and spacer
 * length in step, then hand scroll repositioning to the panel. Bar clicks return through
 * OnChildClick, and the focus helpers link bars and scroll them for key input.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// بار 리스트 
/// block자동화를 지향하자 ..
/// </summary>
public class ScrollBarList<T> : UiPanelControl where T : MonoBehaviour
{
    /// <summary>
    /// Set only by Initialize; the properties and most methods below read it, so calling them
    /// before Initialize throws on a null reference.
    /// </summary>
    private ScrollBarPanelInfo panel;

    /// <summary>
    /// Kept at about (logical bar count × barSize) along the scroll axis, and active only while
    /// that count exceeds maxViewBarCount, that is, when the list needs scrolling.
    /// </summary>
    private BarSpacer m_BarSpace = null;
    /// <summary>
    /// Holds only created bars, not one entry per logical item; the creating methods cap it at
    /// maxViewBarCount.
    /// </summary>
    private List<T> m_BarList = null;

    //바 클릭 함수
    System.Action<GameObject> m_BarClickFunc;

    public List<T> list { get { return m_BarList; } }
    public int listCount { get { return m_BarList.Count; } }

    public UIDraggablePanel draggablePanel { get { return panel.DragPanel; } }
    public UIGrid BarRoot { get { return panel.BarRoot; } }
    public UIScrollBar ScrollBar { get { return panel.ScrollBar; } }

    public System.Action<GameObject> BarClickFunc
    {
        get { return m_BarClickFunc; }
        set { m_BarClickFunc = value; }
    }

    /// <summary>
    /// One cell along the scroll axis: cellWidth when horizontal, cellHeight otherwise.
    /// </summary>
    private float barSize = 0.0f;
    /// <summary>
    /// Visible bar count rounded up, plus one.
    /// </summary>
    private int maxViewBarCount = 0;

    public int ViewMax => maxViewBarCount;
    public int topIndex => panel.BarRoot.topIndex;
    public float barSizeOnScroll => panel.BarRoot.CalculateBarSizeOnScroll();


    protected override void Awake()
    {        
        base.Awake();
    }


    public void Initialize(ScrollBarPanelInfo _panel)
    {
        panel = _panel;

        var scale = panel.BackSprite.transform.localScale;

        var size = 0.0f;

        if(panel.isHorizontal)
        {
            size = scale.x;
            barSize = panel.BarRoot.cellWidth;
        }
        else
        {
            size = scale.y;
            barSize = panel.BarRoot.cellHeight;
        }

        // Example: back sprite y scale 500 and cellHeight 120 give 4.17, which CeilToInt turns
        // into 5.
        var barViewMax = size / barSize;

        maxViewBarCount = Mathf.CeilToInt(barViewMax);

        m_BarList = new List<T>();

        CreateBarSpacer();
        // Incremented after the spacer is built, so the pool holds one bar beyond the rounded-up
        // visible count; 5 becomes 6.
        maxViewBarCount++;
    }

    // 클릭한 특정 게임 오브젝트 반환
    public override void OnChildClick(GameObject component)
    {
        // With no handler assigned, the click is ignored.
        if (null != m_BarClickFunc)
        {
            m_BarClickFunc(component);
        }        
    }

    /// <summary>
    /// 바 셋팅하고 배치하기 [UI기준]
    /// 원하는 컴포넌트로 넣어줘야함..
    /// </summary>
    public void CreateAndSetBar(System.Action<T, int> create, int barNum, string barResPath)
    {
        // An existing list has its bars destroyed and the spacer reset, so the list is rebuilt
        // from scratch.
        if (null != m_BarList)
        {
            AllBarDestroy();
        }

        else
        {
            m_BarList = new List<T>();
        }

        for (int i = 0; i < barNum; i++)
        {
            // 처음에 필요한 Bar 생성하기
            if (i < maxViewBarCount)
            {
                var bar = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, barResPath, true).GetComponent(typeof(T)) as T;
                bar.transform.localScale = new Vector3(1, 1, 1);
                bar.transform.parent = panel.BarRoot.transform;
                bar.transform.localPosition = Vector3.zero;
                // UiComponentControl pointing back to this panel routes the bar's clicks to
                // OnChildClick.
                bar.gameObject.AddComponent<UiComponentControl>().panelControll = this;
                m_BarList.Add(bar);

                create?.Invoke(bar, i);
            }
        }

        // The spacer covers every logical bar, for example 20 × 120 = 2400.
        if (panel.isHorizontal)
            m_BarSpace.Width = barNum * barSize;
        else
            m_BarSpace.Height = barNum * barSize;
        m_BarSpace.gameObject.SetActive(barNum > maxViewBarCount);
        ScrollReset();
    }

    // 여기에 다른 ui가 들어갈 수 있으니 다시 setting으로 barlist넣어줘서 설정해줘야함.. ㅎ;;
    public void SetBarSpaceSize(string barResPath, int barCount)
    {
        // Walks backward so RemoveAt does not shift indices still to be visited.
        if (m_BarList.Count > barCount)
        {      
            for (int i = m_BarList.Count - 1; i >= 0; i--)
            {
                if (i >= barCount && m_BarList[i])
                {
                    var bar = m_BarList[i];
                    bar.transform.parent = null;

                    T destroyObject = m_BarList[i];
                    DestroyImmediate(destroyObject.gameObject);

                    m_BarList[i] = null;
                    m_BarList.RemoveAt(i);
                }
            }
        }

        if (panel.isHorizontal)
        {
            m_BarSpace.Width = barSize * barCount;
        }

        else
        {
            m_BarSpace.Height = barSize * barCount;
        }

        m_BarSpace.gameObject.SetActive(barCount > maxViewBarCount);

        // Creates only the bars missing up to min(pool, barCount). Example: pool 6, barCount 4,
        // two bars held gives 2 new bars. A negative result skips the loop.
        var viewBarCount = Mathf.Min(maxViewBarCount, barCount) - m_BarList.Count;
        for (int i = 0; i < viewBarCount; i++)
        {
            T bar = CommonApiBase.CreateUi(panel.BarRoot.gameObject, panel.BarRoot.name, barResPath, true).GetComponent(typeof(T)) as T;
            bar.transform.parent = panel.BarRoot.transform;

            bar.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            TransformExtend.SetLocalPosZ(bar.gameObject.transform, 0);

            m_BarList.Add(bar);
        }

        panel.ScrollReset();
    }

    //struct create
    public T CreateAddBar(string barResPath)
    {
        T bar = null;

        // 화면 사이즈 보다 작으면 list안늘리기
        if (m_BarList.Count >= maxViewBarCount)
        {
            AddBarSpace();
        }

        else
        {
            bar = CommonApiBase.CreateUi(BarRoot.name, barResPath, true).GetComponent<T>();
            AddBar(bar);
        }

        return bar;
    }
    public void AddBar(T bar)
    {
        // The spacer grows by one bar even when bar is null or the pool is already full.
        AddBarSpace();

        if (m_BarList.Count < maxViewBarCount && bar)
        {
            bar.transform.parent = panel.BarRoot.transform;

            bar.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            TransformExtend.SetLocalPosZ(bar.gameObject.transform, 0);

            m_BarList.Add(bar);
            m_BarSpace.Height = m_BarList.Count * panel.BarRoot.cellHeight;
        }
    }

    public void DestroyBar(T obj)
    {       
        // Matches by reference, so only a bar held in the pool is removed.
        var find = m_BarList.FindIndex(it => it == obj);
        var viewMax = 0.0f;

        if (find >= 0)
        {
            var destroyObject = m_BarList[find];
            DestroyImmediate(destroyObject.gameObject);

            m_BarList.RemoveAt(find);

            // viewMax is the spacer length measured in bars.
            if (panel.isHorizontal)
                viewMax = m_BarSpace.Width / barSize;

            else
                viewMax = m_BarSpace.Height / barSize;

            // Shrinks the spacer only while it still spans at least the pool size. Example: 2400 /
            // 120 = 20 ≥ 6, so it drops to 19 bars.
            if (maxViewBarCount <= viewMax)
                RemoveBarSpace();

            // Keeps the current scroll position after the removal.
            RepositionHoldScroll();
        }
    }

    public void AllBarDestroy()
    {
        for (int i = m_BarList.Count - 1; i >= 0; i--)
        {
            // Unity's bool check is false for destroyed objects, so entries destroyed elsewhere
            // are skipped.
            if (m_BarList[i])
            {
                var bar = m_BarList[i];
                bar.transform.parent = null;

                var destroyObject = m_BarList[i];
                DestroyImmediate(destroyObject.gameObject);

                m_BarList[i] = null;
            }
        }

        m_BarList.Clear();
        TransformExtend.SetLocalPosZ(m_BarSpace.transform, 0);
        m_BarSpace.Height = 0;
        m_BarSpace.gameObject.SetActive(false);
    }

    public int FindIndex(T findBar)
    {
        // Compares GameObjects rather than component references.
        return m_BarList.FindIndex(it => it.gameObject == findBar.gameObject);
    }

    public T Find(System.Predicate<T> match)
    {
        return m_BarList.Find(match);
    }

    public GameObject GetBarObject(int index)
    {
        // Indices outside the pool return null.
        if(0 <= index)
        {
            if(index < m_BarList.Count)
            {
                var bar = m_BarList[index];
                return bar.gameObject;
            }                
        }

        return null;
    }

    private void CreateBarSpacer()
    {
        // An existing spacer is reused and hidden instead of being created again.
        if (m_BarSpace != null)
        {
            m_BarSpace.gameObject.SetActive(false);
        }
        else
        {
            m_BarSpace = CommonApiBase.CreateUi(panel.BarRoot.gameObject, panel.BarRoot.name, PrefabName.UI_BAR_SPACER, true).GetComponent<BarSpacer>();
            m_BarSpace.name = PrefabName.UI_BAR_SPACER;
        }

        // Starts at one cell in both axes before any bars are counted.
        m_BarSpace.Width = panel.BarRoot.cellWidth;
        m_BarSpace.Height = panel.BarRoot.cellHeight;

        TransformExtend.SetLocalPosZ(m_BarSpace.transform, 0);

        // Registers the spacer transform with the grid.
        panel.BarRoot.barSpace = m_BarSpace.transform;
    }

    private void AddBarSpace()
    {
        if (panel.isHorizontal)
        {
            m_BarSpace.Width += barSize;
            // Example: 840 / 120 = 7 > 6 turns the spacer on.
            m_BarSpace.gameObject.SetActive(m_BarSpace.Width / barSize > maxViewBarCount);
        }

        else
        {
            m_BarSpace.Height += barSize;
            m_BarSpace.gameObject.SetActive(m_BarSpace.Height / barSize > maxViewBarCount);
        }
    }

    public void RemoveBarSpace()
    {
        if (panel.isHorizontal)
        {
            // Shrinks only while the length is positive.
            if (m_BarSpace.Width > 0)
                m_BarSpace.Width -= barSize;

            m_BarSpace.gameObject.SetActive(m_BarSpace.Width / barSize > maxViewBarCount);
        }

        else
        {
            if (m_BarSpace.Height > 0)
                m_BarSpace.Height -= barSize;

            m_BarSpace.gameObject.SetActive(m_BarSpace.Height / barSize > maxViewBarCount);
        }
    }

    public void ScrollReset()
    {
        panel.ScrollReset();
    }

    public void RepositionBottom()
    {
        panel.RepositionBottom();
    }

    public void RepositionHoldScroll()
    {
        panel.RepositionHoldScroll();
    }

    public void RepositionBarCount(float barCount)
    {
        // Sets the scroll to barCount times the per-bar step computed by BarRoot. Fractional
        // counts are accepted.
        ScrollBar.scrollValue = (barSizeOnScroll * barCount);
        RepositionHoldScroll();
    }

    /// <summary>
    /// 인풋 할 때 포커스 리스트 만들기
    /// </summary>
    public List<GameObject> GetFocusList()
    {
        // Returns only pooled bars, so the focus list matches the pool size, not the item count.
        return m_BarList.ConvertAll(x => x.gameObject);
    }

    /// <summary>
    /// focusLink 셋팅
    ///  만약 return 정상적인 키 입력이 되지않으면 왼쪽 오른쪽을 반대로 넣어주자...
    /// </summary>
    public void SetFocusLink(UIFocusableComponent focus, GameObject left, GameObject right)
    {
        //좌우 없으면 수평으로 밖에 이동 불가능
        for (int i = 0; i < m_BarList.Count; i++)
        {
            var bar = m_BarList[i];
            var linkItem = new UIFocusableItemLinkElem(bar.gameObject, null, null, right, left);
            focus.AddItemLinkElem(linkItem);
        }
    }

    /// <summary>
    /// 스크롤 될 시 포커스가 이동할때 설정해줘야함.
    /// </summary>
    public void SetFocusMoveAction(UIFocusableComponent focus)
    {
        // Each call adds another handler to OnCursorMoveAction.
        focus.OnCursorMoveAction += (GameObject focusedObject) =>
        {
            if (m_BarList.Count > 0)
            {
                switch (focusedObject.GetInstanceID())
                {
                    // Uses case var with when, because instance IDs are not constants and cannot
                    // be case labels.
                    case var a when a == m_BarList[0].gameObject.GetInstanceID():
                        if (focus.isDown)
                        {
                            ScrollReset();
                        }

                        // A nonzero topIndex means earlier items exist. The scroll steps back one
                        // bar, clamps at 0, and focus moves to the second bar, so focus stays off
                        // the edge row while content shifts.
                        if (topIndex != 0)
                        {
                            ScrollBar.scrollValue = ScrollBar.scrollValue - barSizeOnScroll;
                            if (ScrollBar.scrollValue < 0.0f)
                                ScrollBar.scrollValue = 0.0f;

                            focus.SelectObject(m_BarList[1].gameObject, true);
                        }

                        break;

                    case var b when b == m_BarList[m_BarList.Count - 1].gameObject.GetInstanceID():
                        // When the pool is not full, every item is already visible and no
                        // scrolling happens.
                        if (m_BarList.Count < maxViewBarCount)
                        {
                            break;
                        }

                        if (focus.isUp)
                        {
                            RepositionBottom();
                        }

                        var count = 0.0f;
                        if (panel.isHorizontal)
                        {
                            // count is the topIndex at the final scroll position. Example: 2400 /
                            // 120 - 6 = 14.
                            count = m_BarSpace.Width / barSize - maxViewBarCount;
                        }
                        else
                        {
                            count = m_BarSpace.Height / barSize - maxViewBarCount;
                        }

                        // Until the bottom is reached, the scroll steps forward one bar, clamps at
                        // 1, and focus moves to the second-to-last bar.
                        if (topIndex != count)
                        {
                            ScrollBar.scrollValue = (ScrollBar.scrollValue + barSizeOnScroll);
                            if (ScrollBar.scrollValue > 1.0f)
                                ScrollBar.scrollValue = 1.0f;

                            focus.SelectObject(m_BarList[m_BarList.Count - 2].gameObject, true);
                        }

                        break;

                    default:
                        break;
                }
            }
        };
    }
}
