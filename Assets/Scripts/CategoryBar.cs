/*
 * Shows a category name on a label with a background and holds a category number for whoever
 * receives its clicks. On click, it calls the method named in callWhenSelected on eventReceiver
 * and passes itself as the argument.
 */
using UnityEngine;

public class CategoryBar : MonoBehaviour
{
    [SerializeField]
    private UILabel Label;
    [SerializeField]
    private UISlicedSprite Background;
    public GameObject eventReceiver;
    public string callWhenSelected;
    private TweenColor tweenColor;
    private int category_no;

    public int CategoryNo
    {
        get
        {
            return this.category_no;
        }
        set
        {
            this.category_no = value;
        }
    }

    public string CategoryName
    {
        get
        {
            return this.Label.text;
        }
        set
        {
            this.Label.text = value;
        }
    }

    public Color UILableColor
    {
        get
        {
            return this.Label.color;
        }
        set
        {
            this.Label.color = value;
        }
    }

    public UISlicedSprite BackGround
    {
        get
        {
            return this.Background;
        }
        set
        {
            this.Background = value;
        }
    }

    public bool ColliderEnable
    {
        set
        {
            // Requires a Collider on the same GameObject. Disabling it stops the bar from
            // receiving clicks.
            base.gameObject.GetComponent<Collider>().enabled = value;
        }
    }

    private void OnClick()
    {
        // Nothing is sent when there is no receiver or the method name is empty.
        // DontRequireReceiver means a missing method raises no error.
        if ((this.eventReceiver != null) && (this.callWhenSelected != string.Empty))
        {
            this.eventReceiver.SendMessage(this.callWhenSelected, this, SendMessageOptions.DontRequireReceiver);
        }
    }
}
