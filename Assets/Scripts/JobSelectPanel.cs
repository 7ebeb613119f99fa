/*
 * Builds and maintains the scrolling list of job rows. SetJobList reuses pooled row instances: it
 * creates more from the prefab loaded in Awake when the list grows and hides the extra rows when
 * it shrinks. Each row's click is passed on through onSelectJob, and SetSelect highlights the row
 * whose element matches. Awake must run before SetJobList or barGameObjects, because it creates
 * the pool and loads the prefab; barGameObjects returns every pooled row, hidden ones included.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 職業選択パネル
/// </summary>
public class JobSelectPanel : MonoBehaviour
{
    /// <summary>
    /// 職業選択イベント
    /// </summary>
    public class JobSelectEvent : UnityEvent<JobElement>
    {
    }

    private JobSelectEvent _onSelectJob = new JobSelectEvent();
    public JobSelectEvent onSelectJob { get { return this._onSelectJob; } }

    [SerializeField]
    private UIDraggablePanel _dragPanel;
    private UIDraggablePanel dragPanel { get { return this._dragPanel; } }

    [SerializeField]
    private UIGrid _barRoot;
    private UIGrid barRoot { get { return this._barRoot; } }

    private List<JobSelectBar> barList { get; set; }
    public GameObject[] barGameObjects
    {
        get
        {
            return this.barList.ConvertAll<GameObject>(bar => bar.gameObject).ToArray();
        }
    }
    private JobSelectBar barPrefab { get; set; }

    private void Awake()
    {
        this.barList = new List<JobSelectBar>();
        this.barPrefab = Resources.Load<JobSelectBar>("Prefab/UI/On_Tutorial_Occupation_ItemTabMenus");
    }

    /// <summary>
    /// 職業リスト設定
    /// </summary>
    /// <param name="elements"></param>
    public void SetJobList(JobElement[] elements)
    {
        // For example, 5 elements with 3 pooled rows gives diff 2, so two rows are created. 2
        // elements with 5 pooled rows hides the rows at index 2 to 4 but keeps them for reuse.
        int diff = elements.Length - this.barList.Count;
        if (diff > 0)
        {
            for (int i = 0; i < diff; i++)
            {
                var bar = Instantiate(this.barPrefab);
                bar.transform.SetParent(this.barRoot.transform, false);
                // Listeners are added only when a row is created, so a reused row is never
                // subscribed twice.
                bar.onClick.AddListener(this.OnSelectJob);
                this.barList.Add(bar);
            }
        }
        else if (diff < 0)
        {
            for (int i = elements.Length; i < this.barList.Count; i++)
            {
                var bar = this.barList[i];
                bar.gameObject.SetActive(false);
            }
        }

        for(int i = 0; i < elements.Length; i++)
        {
            var bar = this.barList[i];
            var element = elements[i];
            bar.gameObject.SetActive(true);
            bar.element = element;
            bar.isSelect = false;
        }
        // Asks the grid to lay out its children again after rows have been shown or hidden.
        this.barRoot.repositionNow = true;
    }

    private void OnSelectJob(JobElement element)
    {
        this.onSelectJob.Invoke(element);
    }

    /// <summary>
    /// 選択状態変更
    /// </summary>
    /// <param name="element"></param>
    public void SetSelect(JobElement element)
    {
        for (int i = 0; i < this.barList.Count; i++)
        {
            // Elements are compared by reference; hidden rows keep their last element and are
            // compared too.
            this.barList[i].isSelect = this.barList[i].element == element;
        }
    }
}
