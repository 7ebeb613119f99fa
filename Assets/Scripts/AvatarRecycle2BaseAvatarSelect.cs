/*
 * Lets the player pick the base avatar for a recycle and shows what it would create. Start builds
 * three filters (all, warehouse, bag) and turns each owned item that is the base of some recipe
 * into a bar. It then sets the labels, registers the two button actions and loads the list. Every
 * list change rebuilds focus, selects the top bar and updates the result window. Selecting a bar
 * reaches CallBackFunction through the GenericCallBack interface, because each bar's metadata is
 * given this panel. CanRecycle checks the owned items against the recipe material rules.
 */
using UnityEngine;
using System.Collections.Generic;

public class AvatarRecycle2BaseAvatarSelect : UiPanelControl,GenericCallBack<AvatarRecycle2AvatarBar.BarMetaData>
{
    [SerializeField]
    AvatarRecycle2AvatarSelectWindow m_select_window;

    [SerializeField]
    AvatarRecycle2RecycleResultWindow m_result_window;

    AvatarRecycle2Manager m_manager;

    UIFocusableComponent m_focus;

    protected override void Awake()
    {
        base.Awake();
        // The manager is taken from the parent object, and Start, the button actions and
        // CanRecycle all depend on it.
        m_manager=transform.parent.gameObject.GetComponent<AvatarRecycle2Manager>();
    }

    void Start()
    {
        ScrollBarPagePanel.FilterInfo[] filters;
        List<AvatarRecycle2AvatarBar.BarMetaData> meta_list;
        //ウィンドウのタイトルラベル設定
        m_select_window.title_label_text=StringTable.GetStringTable(StringTable.TableData.eTITLE_AVATARRECYCLE2_BASE);
        //フィルターの設定
        filters=new ScrollBarPagePanel.FilterInfo[3]{
            new ScrollBarPagePanel.FilterInfo(StringTable.GetStringTable(StringTable.TableData.eAVATARRECYCLE2_BASE_ALL),delegate(object metaObject){
                return true;
            }),
            new ScrollBarPagePanel.FilterInfo(StringTable.GetStringTable(StringTable.TableData.eAVATARRECYCLE2_BASE_WAREHOUSE),delegate(object metaObject){
                //倉庫の場合
                return ((AvatarRecycle2AvatarBar.BarMetaData)metaObject).item_info.filter==AvatarRecycle2Manager.ListBoxFilter.eWAREHOUSE;
            }),
            new ScrollBarPagePanel.FilterInfo(StringTable.GetStringTable(StringTable.TableData.eAVATARRECYCLE2_BASE_BAG),delegate(object metaObject){
                //鞄の場合
                return ((AvatarRecycle2AvatarBar.BarMetaData)metaObject).item_info.filter==AvatarRecycle2Manager.ListBoxFilter.eBAG;
            })
        };
        //所持アイテムがリサイクルのベースになるか判定し、なるものをリストに登録
        meta_list=new List<AvatarRecycle2AvatarBar.BarMetaData>();
        AvatarRecycle2Manager.MaterialItemInfo[] items=m_manager.possessed_items;
        // One bar is made for each pair of an owned item and a recipe whose base_item equals that
        // item's number. For example, item number 500 that is the base of recipes 3 and 7 gives
        // two bars.
        for(int i=0;i<items.Length;i++)
        {
            AvatarRecycle2Element[] elements=GlobalResources.GLOBAL_RESOURCES.avatarRecycle2Data.elements;
            for(int j=0;j<elements.Length;j++)
            {
                AvatarRecycle2Element element=elements[j];
                if(element.base_item==items[i].item_no){
                    // The first argument is the recipe's id, not an item id. Init and
                    // CallBackFunction later pass this id to find with eBASE_ITEM_ID.
                    AvatarRecycle2Manager.MaterialItemInfo item_info=new AvatarRecycle2Manager.MaterialItemInfo(element.id,items[i].item_uid,items[i].item_no,items[i].filter);
                    AvatarRecycle2AvatarBar.BarMetaData meta_data=new AvatarRecycle2AvatarBar.BarMetaData(item_info,this);
                    meta_list.Add(meta_data);
                }
            }
        }
        //ボタンの右のラベルの設定
        m_select_window.category_button_label_text=StringTable.GetStringTable(StringTable.TableData.eAVATARRECYCLE2_BASE_WAREHOUSE)
            +"／"+StringTable.GetStringTable(StringTable.TableData.eAVATARRECYCLE2_BASE_BAG);
        //選択ボタンラベルの設定
        m_select_window.select_button_label_text=StringTable.GetStringTable(StringTable.TableData.eMAKE_ITEM);
        //戻るボタンラベルの設定
        m_select_window.back_button_label_text=StringTable.GetStringTable(StringTable.TableData.eCOMMON_00);
        //選択ボタンのコールバック関数設定
        m_select_window.AddButtonClickCallBack("SelectDecideButton",delegate(){
            m_manager.CloseUI();
        });
        m_select_window.AddButtonClickCallBack("AvatarSelectButton",delegate(){
            m_manager.ChangeMaterialAvatarSelect();
        });
        //リストボックス読み込み
        m_select_window.InitListBox(filters,meta_list.ToArray(),delegate(){
            //フォーカスの設定
            SetForcus();
            //先頭のバーを選択状態にし、なければ結果表示を空にする
            AvatarRecycle2AvatarBar.BarMetaData meta_data=m_select_window.GetTopBarData();
            // A non-null top entry has its bar marked selected. Otherwise SetItem(0) clears the
            // result window.
            if(meta_data!=null){
                AvatarRecycle2AvatarBar bar=meta_data.bar.GetComponent<AvatarRecycle2AvatarBar>();
                if(bar!=null){
                    bar.IsSelected=true;
                }
            }else{
                m_result_window.SetItem(0);
            }
            //選択データがなければボタンを非選択状態に設定
            m_select_window.select_button_active_flag=!(m_select_window.GetSelectBarData()==null);
        });
    }
    //////////////////////////////////////////////////////////////
    //機能:初期化処理
    //引数:なし
    //戻値:なし
    public void Init()
    {
        int result_item_id=0;
        // With a selection, focus is rebuilt and the result window shows the create_item of the
        // recipe found by the selected bar's id. Without one, the result is cleared with 0 and
        // focus is left as it is.
        if(m_select_window.GetSelectBarData()!=null){
            SetForcus();
            //作成出来るものの情報の取得
            result_item_id=GlobalResources.GLOBAL_RESOURCES.avatarRecycle2Data.find(m_select_window.GetSelectBarData().item_info.id,AvatarRecycle2Data.SearchType.eBASE_ITEM_ID).create_item;
            m_result_window.SetItem(result_item_id);
        }else{
            m_result_window.SetItem(0);
        }
    }

    //////////////////////////////////////////////////////////////
    //機能:バーが選択されたときのコールバック
    //引数:メタデータ
    //戻値:なし
    public void CallBackFunction(AvatarRecycle2AvatarBar.BarMetaData meta_data)
    {
        // The window's current selection decides the button state and whether to clear the result.
        // The recipe lookup uses the meta_data passed in.
        AvatarRecycle2AvatarBar.BarMetaData select_data=m_select_window.GetSelectBarData();
        //バーが選択されているか?
        m_select_window.select_button_active_flag=!(select_data==null);
        //選択しているデータがない場合
        if(select_data==null)
        {
            m_result_window.SetItem(0);
            return;
        }
        int item_id=GlobalResources.GLOBAL_RESOURCES.avatarRecycle2Data.find(meta_data.item_info.id,AvatarRecycle2Data.SearchType.eBASE_ITEM_ID).create_item;
        m_result_window.SetItem(item_id);
    }
    //////////////////////////////////////////////////////////////
    //機能:作成出来るか判定する関数
    //引数:素材情報
    //戻値:作成できるレシピIDのバッファ
    public int[] CanRecycle(AvatarRecycle2Manager.MaterialItemInfo info)
    {
        // Returns the ids of the recipes whose base_item equals info.item_no and whose material
        // count reaches cost_amount. An owned item counts when it is not the base itself (checked
        // by uid), its itemKind and itemsubKind match the recipe, and its number is not the
        // recipe's create_item. For example, with cost_amount 2 and three matching owned items,
        // one of them the base, the count is 2 and the recipe qualifies. With no match the array
        // is empty.
        AvatarRecycle2Element[] elements=GlobalResources.GLOBAL_RESOURCES.avatarRecycle2Data.elements;
        List<int> item_list=new List<int>();
        AvatarRecycle2Manager.MaterialItemInfo[] items=m_manager.possessed_items;
        for(int j=0;j<elements.Length;j++)
        {
            AvatarRecycle2Element element=elements[j];
            //ベースアイテムが一致してるか
            if(element.base_item!=info.item_no){
                continue;
            }
            //所持してるアイテムから素材になるものを数える
            int material_count=0;
            for(int i=0;i<items.Length;i++)
            {
                //ベース自身は素材にしない
                if(items[i].item_uid==info.item_uid){
                    continue;
                }
                ItemElement item_element=GlobalResources.GLOBAL_RESOURCES.itemData.find(items[i].item_no);
                //メジャーカテゴリーが一致しているか
                if(element.material_category!=item_element.itemKind){
                    continue;
                }
                //マイナーカテゴリーが一致しているか
                if(element.material_sub_category!=item_element.itemsubKind){
                    continue;
                }
                //作成されるアイテムそのものは素材にしない
                if(element.create_item==item_element.itemNo){
                    continue;
                }
                material_count++;
            }
            //必要な素材数を満たしているか
            if(material_count>=element.cost_amount){
                item_list.Add(element.id);
            }
        }
        return item_list.ToArray();
    }
    //////////////////////////////////////////////////////////////
    //機能:選択されているベースアバターのメタデータを返す
    //引数:なし
    //戻値:アイテム情報クラス
    public AvatarRecycle2Manager.MaterialItemInfo GetBaseItem()
    {
        // Returns null when no bar is selected, and otherwise the selected bar's item_info, whose
        // id is a recipe id.
        AvatarRecycle2AvatarBar.BarMetaData meta_data=m_select_window.GetSelectBarData();
        if(meta_data==null)
        {
            return null;
        }
        return meta_data.item_info;
    }

    //////////////////////////////////////////////////////////////
    //機能:フォーカスを設定する
    //引数:なし
    //戻値:なし
    void SetForcus()
    {
        List<GameObject> object_list=new List<GameObject>();
        // The focus order is the select window's objects followed by the result window's.
        object_list.AddRange(m_select_window.GetForcusObjectList());
        object_list.AddRange(m_result_window.GetForcusObjectList());
        //フォーカスオブジェクトを取っている場合、一旦削除する
        if(m_focus!=null){
            // Any earlier focus object is destroyed first, so only one focus component is kept per
            // rebuild.
            Destroy(m_focus.gameObject);
        }
        m_focus=UIFocusableComponent.CreateAndSetFocus(object_list.ToArray(),UIFocusableComponent.OperationMode.eLEFT_RIGHT,gameObject);
    }
    //////////////////////////////////////////////////////////////
    //機能:戻るボタン処理
    //引数:なし
    //戻値:なし
    public override void OnBackKey()
    {
        // The back key closes the whole UI, as the decide button does.
        m_manager.CloseUI();
    }
}
