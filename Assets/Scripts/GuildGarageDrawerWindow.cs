/*
 * Sends clicks and input-field submits from this panel to the guild garage drawer, which Start
 * fetches from the manager: the panel pages forward or back, switches category and then re-sorts,
 * or submits the spec input.
 */
using System.Collections;
using UnityEngine;

public class GuildGarageDrawerWindow : UiPanelControl {
    private GuildGarageDrawerExec drawer;

	// Use this for initialization
	void Start () {
		drawer = GuildGarageManager.m_inst.garageDrawer;
	}

    public override void OnChildClick(GameObject component)
    {
        StartCoroutine(OnClickTask(component));
    }
    System.Collections.IEnumerator OnClickTask(GameObject component)
    {
        string name = component.name;
        if (name == "btnNext")
        {
            // No bounds check happens here, so from numPage 3 this asks for page 4.
            drawer.PageUpdate(drawer.numPage + 1);
        }
        else if (name == "btnBack")
        {
            drawer.PageUpdate(drawer.numPage - 1);
        }

        else if (name == "btnRarity")
        {
            drawer.CategoryChange();
            drawer.SortBar();
        }
        // Nothing is yielded, so the click is handled within the same frame.
        yield break;
    }

    public override void OnChildSubmit(GameObject component)
    {
        if (component.name == "SpecInputField")
        {
            drawer.SubmitTask();
        }
    }
}
