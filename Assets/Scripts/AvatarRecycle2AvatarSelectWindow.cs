/*
 * Shows a paged scroll list of avatar bars with its title, category, select and back buttons, and
 * lets the owning panel drive it. InitListBox loads the data and wraps the caller's change handler
 * so that an empty list first gets a placeholder bar. Button actions are stored by child object
 * name and run from OnChildClick. The placeholder bar's object is kept in a field so that
 * GetTopBarData can recognize it. Adding and removing bars go through the list box's data set, and
 * removal rebuilds the whole set.
 */
using UnityEngine;
using System.Collections.Generic;

public class AvatarRecycle2AvatarSelectWindow : UiPanelControl
{
    [SerializeField]
    ScrollBarPagePanel m_list_box;

    [SerializeField]
    UILabel m_title_label;

    [SerializeField]
    UILabel m_category_label;

    [SerializeField]
    UILabel m_select_button_label;

    [SerializeField]
    UILabel m_back_button_label;

    [SerializeField]
    GameObject m_filter_button;

    [SerializeField]
    GameObject m_left_button;

    [SerializeField]
    GameObject m_right_button;

    //ボタンクリック時のコールバックの辞書
    CompactDictionary<string,System.Action> m_button_click_call_back;

    //「そんなアバターパーツは持っていない」バー参照(親のいなくなったバーの削除などに使う)
    GameObject m_not_exit_bar;

    //タイトルラベルのテキスト設定用プロパティ
    public string title_label_text{set{m_title_label.text=value;}}

    //カテゴリーボタンラベルのテキスト設定用プロパティ
    public string category_button_label_text{set{m_category_label.text=value;}}

    //選択ボタンラベルのテキスト設定用プロパティ
    public string select_button_label_text{set{m_select_button_label.text=value;}}

    //戻るボタンラベルのテキスト設定用プロパティ
    public string back_button_label_text{set{m_back_button_label.text=value;}}

    /// <summary>
    /// The getter reports whether the select button's BoxCollider is enabled. The setter turns that
    /// collider on or off and moves the button to z 4.0 when active or -2.0 when inactive, keeping
    /// x and y. Both assume the label's parent carries a BoxCollider.
    /// </summary>
    public bool select_button_active_flag
    {
        get
        {
            BoxCollider col=m_select_button_label.transform.parent.gameObject.GetComponent<BoxCollider>();
            return col.enabled;
        }
        set
        {
            float z;
            Vector3 pos=m_select_button_label.transform.parent.localPosition;
            if(value){
                z=4.0f;
            }else{
                z=-2.0f;
            }
            m_select_button_label.transform.parent.gameObject.GetComponent<BoxCollider>().enabled=value;
            m_select_button_label.transform.parent.localPosition=new Vector3(pos.x,pos.y,z);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // The dictionary is created here, so AddButtonClickCallBack and OnChildClick only work
        // after Awake has run.
        m_button_click_call_back=new CompactDictionary<string,System.Action>();
        m_list_box.GetScrollBarPanel().InvertSelctionFlag=false;
    }
    //////////////////////////////////////////////////////////////
    //機能:リストボックスの読み込み処理
    //引数:filters フィルターに表示する文字列名、フィルター条件をおこなう関数
    //     meta_datas リストに入れられるデータの配列
    //     list_change_event リスト内容を変更したときに呼ばれる関数
    //戻値:なし
    public void InitListBox(ScrollBarPagePanel.FilterInfo[] filters,AvatarRecycle2AvatarBar.BarMetaData[] meta_datas,System.Action list_change_event)
    {
        m_list_box.Init(filters,meta_datas);
        // The handler is added with +=, so every InitListBox call adds one more handler to the
        // list box.
        m_list_box.listChangeEvent+=delegate()
        {
            //バーのオブジェクトがない場合、「そんなアバターパーツは持っていない」というバーを入れ込む
            if(m_list_box.GetScrollBarPanel().BarRoot.transform.childCount==0){
                m_list_box.GetScrollBarPanel().CreateAndSetBar<AvatarRecycle2NotExitBar>(null,delegate(List<AvatarRecycle2NotExitBar> bars){
                    m_not_exit_bar=bars[0].gameObject;
                },1,"AvatarRecycle2NotExistBar",this);
                list_change_event();
                return;
            }
            list_change_event();
        };
    }
    //////////////////////////////////////////////////////////////
    //機能:ボタンクリック時に実行する処理を追加する
    //引数:button_name ボタンとしてフォーカスがあたる名前
    //     call_back ボタンが選択され、決定したときに呼ばれる関数
    //戻値:なし
    public void AddButtonClickCallBack(string button_name,System.Action call_back)
    {
        // The first registration for a name wins, and later ones with the same name are ignored.
        if(m_button_click_call_back.ContainsKey(button_name)){
            return;
        }
        m_button_click_call_back.Add(button_name,call_back);
    }
    public override void OnChildClick(GameObject component)
    {
        // Clicks are matched by GameObject name, and a name with no registered action does
        // nothing.
        if(m_button_click_call_back.ContainsKey(component.name)){
            m_button_click_call_back[component.name]();
        }
    }
    //////////////////////////////////////////////////////////////
    //機能:フォーカス可能なオブジェクトを取得
    //引数:なし
    //戻値:フォーカスできるオブジェクトのリスト
    public GameObject[] GetForcusObjectList()
    {
        // The array is built in this order: filter button, all bars, the select button only while
        // it is active, then left, right and back.
        List<GameObject> forcus_objects=new List<GameObject>();
        forcus_objects.Add(m_filter_button);
        forcus_objects.AddRange(m_list_box.GetScrollBarPanel().GetAllBarArray());
        if(select_button_active_flag)
        {
            forcus_objects.Add(m_select_button_label.transform.parent.gameObject);
        }
        forcus_objects.Add(m_left_button);
        forcus_objects.Add(m_right_button);
        forcus_objects.Add(m_back_button_label.transform.parent.gameObject);
        return forcus_objects.ToArray();
    }
    //////////////////////////////////////////////////////////////
    //機能:現在選択されているクラスを返す
    //引数:なし
    //戻値:クラス
    public AvatarRecycle2AvatarBar.BarMetaData GetSelectBarData()
    {
        return m_list_box.GetSelectedBarData<AvatarRecycle2AvatarBar.BarMetaData>();
    }
    //////////////////////////////////////////////////////////////
    //機能:リスト内容追加
    //引数:meta_data 追加するメタデータ
    //戻値:なし
    public void AddBar(AvatarRecycle2AvatarBar.BarMetaData meta_data)
    {
        UiListlItemParam[] param=new UiListlItemParam[1];
        // A single entry is wrapped in a one-element array with a null first argument, the same
        // form DestroyBar uses.
        param[0]=new UiListlItemParam(null,meta_data);
        m_list_box.AddDataSet(param);
    }
    //////////////////////////////////////////////////////////////
    //機能:リスト内容を削除
    //引数:meta_data 削除するメタデータ
    //戻値:なし
    //説明:メタデータを指定して削除できないため、残ったメタデータを再登録する
    public void DestroyBar(AvatarRecycle2AvatarBar.BarMetaData meta_data)
    {
        // Every entry that compares unequal to meta_data is copied, the list is reset, and the
        // copies are added back. If meta_data is not in the list, the same entries are re-added.
        AvatarRecycle2AvatarBar.BarMetaData[] meta_datas=m_list_box.GetAllData<AvatarRecycle2AvatarBar.BarMetaData>();
        List<UiListlItemParam> param_list=new List<UiListlItemParam>();
        for(int i=0;i<meta_datas.Length;i++)
        {
            if(meta_datas[i]!=meta_data){
                param_list.Add(new UiListlItemParam(null,meta_datas[i]));
            }
        }
        //残ったメタデータのリストボックスへの登録
        m_list_box.ResetAll();
        m_list_box.AddDataSet(param_list.ToArray());
    }
    //////////////////////////////////////////////////////////////
    //機能:現在表示されているバーの一番上のものを取得
    //引数:なし
    //戻値:メタデータ(「そんなアバターパーツは持っていない」バーの場合はnull)
    public AvatarRecycle2AvatarBar.BarMetaData GetTopBarData()
    {
        AvatarRecycle2AvatarBar.BarMetaData[] meta_datas;
        GameObject[] forcus_objects=m_list_box.GetScrollBarPanel().GetAllBarArray();
        // Returns null when there are no bars or when the bars carry no BarMetaData.
        if(forcus_objects==null||forcus_objects.Length==0)
        {
            return null;
        }
        meta_datas=m_list_box.GetScrollBarPanel().GetAllBarDataArray<AvatarRecycle2AvatarBar.BarMetaData>();
        if(meta_datas==null||meta_datas.Length==0)
        {
            return null;
        }
        // If the first bar is the stored placeholder, the stored reference is cleared and null is
        // returned.
        if(forcus_objects[0]==m_not_exit_bar)
        {
            m_not_exit_bar=null;
            return null;
        }
        return meta_datas[0];
    }
}
