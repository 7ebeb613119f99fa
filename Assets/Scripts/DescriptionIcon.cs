/*
 * A menu icon variant that shows a centred description text on a yellow backing and removes itself
 * after a delay. Awake first runs the base visibility checks, then builds the label. Start styles
 * the first child sprite and starts a timer coroutine. The timer reads an optional constant for
 * the wait, then asks MenuIconExec to delete the Description icon kind.
 */
using UnityEngine;
using System.Globalization;

public class DescriptionIcon : MenuIcon
{
    private UILabel m_label;

    protected override void Awake()
    {
        base.Awake();
        base.gameObject.layer = LayerMask.NameToLayer("HUD");
        this.m_label = UIUtil.CreateTextLabel(GameSystemBase.AnchorCenter.gameObject);
        // The label is created under the centre anchor and then reparented to this object, so it
        // follows the icon and goes away when the icon's object is destroyed.
        this.m_label.transform.parent = base.gameObject.transform;
        this.m_label.pivot = UIWidget.Pivot.Center;
        this.m_label.transform.localScale = new Vector3(24f, 24f, 1f);
        this.m_label.transform.localPosition = new Vector3(-20f, 0f, -1f);
        this.m_label.text = StringTable.GetStringTable(StringTable.TableData.AssistanceDescMine);
    }

    private void Start()
    {
        UISprite componentInChildren = base.gameObject.GetComponentInChildren<UISprite>();

        if (componentInChildren != null)
        {
            componentInChildren.transform.localScale = new Vector3(450f, 80f, 0f);
            componentInChildren.color = Color.yellow;
        }

        CommonUtilBase.StartCoroutine(this.DeleteTimer());
    }

    private System.Collections.IEnumerator DeleteTimer()
    {
        ConstElement deleteTime = GlobalResources.GLOBAL_RESOURCES.constData.Find("DESCRIPTION_ICON_DELETE_TIME");

        if (deleteTime != null)
        {
            // Invariant culture makes a stored value such as "2.5" parse the same on every locale;
            // when the constant is missing, the wait falls back to 5 seconds.
            yield return new WaitForSeconds(float.Parse(deleteTime.value[0], CultureInfo.InvariantCulture));
        }
        else
        {
            yield return new WaitForSeconds(5f);
        }

        // Deletion is requested by kind, not by this instance.
        MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.Description);
    }
}
