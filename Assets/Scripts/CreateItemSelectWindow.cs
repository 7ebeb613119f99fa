/*
 * Shows a list of recipes from one category as clickable bars, next to a detail window that is an
 * item detail or a skill detail depending on CreateWindowManager's createType. Create instantiates
 * the window and Init fills it. SetInfo builds the bars and shows the first recipe in the detail
 * window. Selecting a bar swaps the detail contents and its highlight. The create button hands off
 * to the detail window's check. The back button, the back key and CloseExec report a result to the
 * caller and destroy both windows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CreateItemSelectWindow : UiPanelControl
{
	[SerializeField]
	private UILabel TitleLabel;

	[SerializeField]
	private UILabel CreateLabel;

	[SerializeField]
	private UILabel BackLabel;

	[SerializeField]
	private UIGrid Grid;

	[SerializeField]
	private UIDraggablePanel	parentDraggablePanel;

    [SerializeField]
    private GameObject CreateButton;

    [SerializeField]
    private UISlicedSprite CreateButtonBackground;

    /// <summary>
    /// One bar per recipe, in recipe order; the bar's index is what RecipeSelect receives.
    /// </summary>
    private List<CreateItemBar> barList;
	private GameObject barPrefab;

	private List<ClientRecipesElement> recipesList;

	private CreateItemDetailWindow npcItemDetail;
	private CreateSkillItemDetailWindow skillItemDetail;

	/// <summary>
	/// Callback from Create, invoked once on every close path before destruction.
	/// </summary>
	private System.Action<GameConstants.WindowResult> result;

	private UIFocusableComponent m_FocusCom = null;
    private readonly Color32 OFF_BUTTON_COLOR = new Color32(80,80,80,255);

    /// <summary>
    /// Matches the private RecipeSelect method. Each bar is given this name together with this
    /// window's object and its index.
    /// </summary>
    private const string SELECT_METHOD_NAME = "RecipeSelect";
    private const float WINDOW_HALF_SIZE = 200f;

    /// <summary>
    /// Loads the window prefab under the UI root, then runs Init.
    /// </summary>
    public static CreateItemSelectWindow Create(System.Action<GameConstants.WindowResult> res, List<ClientRecipesElement> list, string category_name)
    {
        var windowObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Windows/CreateItemSelectWindow");
        var window = windowObject.GetComponent<CreateItemSelectWindow>();
        window.Init(res, list, category_name);
        return window;
    }

    /// <summary>
    /// Init relies on Awake having already loaded barPrefab and created the lists. SetFocus must
    /// run after SetInfo, because it reads the detail window that SetInfo creates.
    /// </summary>
    private void Init(System.Action<GameConstants.WindowResult> res, List<ClientRecipesElement> list, string category_name)
	{
		result = res;
        SetInfo(list, category_name);
        SetFocus();
    }

	protected override void Awake()
    {
        base.Awake();
        CreateLabel.text = StringTable.GetStringTable((StringTable.TableData)2225);
		BackLabel.text = StringTable.GetStringTable((StringTable.TableData)2226);
        barPrefab = (GameObject)Resources.Load("UI_Parts/CreateItemSelectWindowBar");
        this.barList = new List<CreateItemBar>();
        this.recipesList = new List<ClientRecipesElement>();
    }

    /// <summary>
    /// The list must hold at least one recipe, since list[0] is shown right away. The detail window
    /// is created only on first use and reused after that.
    /// </summary>
    public void SetInfo(List<ClientRecipesElement> list, string category_name)
    {
        CreateLabel.text = StringTable.GetStringTable((StringTable.TableData)2225);
        TitleLabel.text = category_name;
        this.recipesList = list;

        CreateBar(recipesList);

        if (CreateWindowManager.m_inst.createType != CreateWindowManager.CreateType.SKILL)
        {
            if (npcItemDetail == null)
            {
                this.npcItemDetail = CreateItemDetailWindow.Create(this);
            }
            this.npcItemDetail.SetInfo(list[0]);
        }
        else
        {
            if (skillItemDetail == null)
            {
                this.skillItemDetail = CreateSkillItemDetailWindow.Create(this);
            }
            StartCoroutine(this.skillItemDetail.SetInfo(list[0]));
        }

        // Passing 0 highlights the first bar, which matches the recipe just shown in the detail
        // window.
        foreach(var bar in barList)
        {
            bar.BackColorCheck(0);
        }
    }

    private void CreateBar(List<ClientRecipesElement> list)
    {
		for (int i = 0; i < list.Count; ++i)
		{
			// A bar whose prefab fails to instantiate is skipped.
			var barObject = ChatWindowExec.CreatePreUI(barPrefab, Grid.transform);
			if (barObject != null)
			{
				// Lets a drag that starts on a bar scroll the parent panel.
				var contents = barObject.AddComponent<UIDragPanelContents>();
				contents.draggablePanel = parentDraggablePanel;

				var bar = barObject.GetComponent<CreateItemBar>();
                // The icon comes from the recipe's first product, so every recipe needs at least
                // one product.
                var icon = GlobalResources.GLOBAL_RESOURCES.itemData.find(list[i].createProductInfos[0].item_no);
                bar.SetInfo(this.gameObject, SELECT_METHOD_NAME, list[i].recipe_name, i, WINDOW_HALF_SIZE);
				barList.Add(bar);
                bar.IconSet(icon);
                bar.NewLabelEnable(false);
            }
        }

		// Lays out all the bars at once, after they have been added.
		Grid.Reposition();

	}

	private void DeleteBar()
    {
        if (barList!=null)
        {
			for (int i = 0; i < barList.Count; ++i)
			{
				DestroyImmediate(barList[i].gameObject);
			}
			barList.Clear();
        }
    }

	/// <summary>
	/// If the manager instance is missing, the skill branch is taken. For example, selecting bar 2
	/// shows recipesList[2] and asks each bar to update its highlight for index 2.
	/// </summary>
	private void RecipeSelect(int in_index)
    {
        if (CreateWindowManager.m_inst && CreateWindowManager.m_inst.createType != CreateWindowManager.CreateType.SKILL)
        {
            if (this.npcItemDetail != null)
            {
                npcItemDetail.SetInfo(recipesList[in_index]);
            }
        }
        else
        {
            if (this.skillItemDetail != null)
            {
                StartCoroutine(skillItemDetail.SetInfo(recipesList[in_index]));
            }
        }

        foreach(var bar in barList)
        {
            bar.BackColorCheck(in_index);
        }
	}

	public override void OnChildClick(GameObject component)
    {
        StartCoroutine(OnClickTask(component));
    }

	/// <summary>
	/// Clicks are told apart by the name of the clicked object.
	/// </summary>
	private IEnumerator OnClickTask(GameObject component)
    {
		var	click_name = component.name;
		if (click_name == "CreateButton")
		{
			if (CreateWindowManager.m_inst.createType == CreateWindowManager.CreateType.SKILL)
			{
				// Waits for the detail window's check. Only a true result hides the windows, and
				// they are deactivated rather than destroyed.
				yield return skillItemDetail.CreateCheckExec((bool res) =>
				{
					if (res)
					{
						if (npcItemDetail != null)
							npcItemDetail.gameObject.SetActive(false);
						if (skillItemDetail != null)
							skillItemDetail.gameObject.SetActive(false);
						this.gameObject.SetActive(false);
					}
				});
			}
			else
			{
				yield return npcItemDetail.CreateCheckExec((bool res) =>
				{
					if (res)
					{
						if (npcItemDetail != null)
							npcItemDetail.gameObject.SetActive(false);
						if (skillItemDetail != null)
							skillItemDetail.gameObject.SetActive(false);
						this.gameObject.SetActive(false);
					}
				});
			}
		}
		else if (click_name == "BackButton")
		{
			// The caller is notified before the windows are destroyed.
			result.Invoke(GameConstants.WindowResult.CLOSE);
			if (npcItemDetail != null)
			{
				Destroy(npcItemDetail.gameObject);
			}

			if (skillItemDetail != null)
			{
				Destroy(skillItemDetail.gameObject);
			}

			Destroy(this.gameObject);
		}
    }

    public override void OnBackKey()
    {
        result.Invoke(GameConstants.WindowResult.CLOSE);
        if (skillItemDetail != null)
        {
            Destroy(skillItemDetail.gameObject);
        }

        if (npcItemDetail != null)
        {
            Destroy(npcItemDetail.gameObject);
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Works like the back button, but lets the caller close the window with any result instead of
    /// CLOSE.
    /// </summary>
    public void CloseExec(GameConstants.WindowResult res)
    {
        result.Invoke(res);
        if (npcItemDetail != null)
        {
            Destroy(npcItemDetail.gameObject);
        }

        if (skillItemDetail != null)
        {
            Destroy(skillItemDetail.gameObject);
        }

        Destroy(this.gameObject);
    }
    /// <summary>
    /// カーソル制御開始
    /// </summary>
    private void SetFocus()
    {
        //フォーカスオブジェクトの追加
        List<GameObject> setFoceObjects = new List<GameObject>();
        // Cursor order runs top to bottom through the bars, then the create button and the back
        // button, then the detail window's objects.
        setFoceObjects.AddRange(GetFocusObjList());
        if (npcItemDetail != null)
        {
            setFoceObjects.AddRange(npcItemDetail.GetFocusObjList());
        }
        else
        {
            // Reached when the skill detail window was created instead of the item detail window.
            setFoceObjects.AddRange(skillItemDetail.GetFocusObjList());
        }
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(setFoceObjects.ToArray(), UIFocusableComponent.OperationMode.CURSOL, this.gameObject);
        //キャンセル時の挙動指定
        m_FocusCom.onCancelKeyAction = () =>
        {
            // Cancel moves the cursor onto the back button instead of closing the window.
            m_FocusCom.SelectObject(BackLabel.transform.parent.gameObject, false);
        };
    }
    /// <summary>
    /// 操作対象のオブジェクト取得
    /// </summary>
    private List<GameObject> GetFocusObjList()
    {
        var returnList = new List<GameObject>();
        foreach (CreateItemBar bar in barList)
        {
            returnList.Add(bar.gameObject);
        }
        returnList.Add(CreateButton);
        // The back button is taken as the parent of BackLabel.
        returnList.Add(BackLabel.transform.parent.gameObject);
        return returnList;
    }
}
