/*
 * Shows one defense element's name and switches its background sprite and colour between the
 * selected and unselected looks; clicking it raises onClick with the current element.
 */
using UnityEngine;

public class DefenseKindBar : MonoBehaviour {

	[SerializeField] UILabel _nameLabel;
	private UILabel nameLabel { get { return _nameLabel; } }
    [SerializeField] UISprite _backSprite;
    private UISprite backSprite { get { return _backSprite; } }

	private DefenseElement _element;
	public DefenseElement element
	{
		get { return _element; }
		set
		{
			// Assigning the element also updates the name label right away.
			_element = value;

			nameLabel.text = _element.name;
		}
	}

    private readonly string NON_SELECT_SPRITE = GetResourcesPath.gwo(1462850658u);
    private readonly Color NON_SELECT_COLOR = new Color32(255, 255, 255, 255);
    private readonly string SELECT_SPRITE = GetResourcesPath.gwl(3452292811u);
    /// <summary>
    /// Selected tint with alpha 80 of 255, against opaque white when not selected.
    /// </summary>
    private readonly Color SELECT_COLOR = new Color32(84, 255, 0, 80);


    public void Select()
    {
        // Colour and sprite name are set together, so the two states never mix.
        backSprite.color = SELECT_COLOR;
        backSprite.spriteName = SELECT_SPRITE;
    }

    /// <summary>
    /// 未選択時
    /// </summary>
    public void NonSelect()
    {
        backSprite.color = NON_SELECT_COLOR;
        backSprite.spriteName = NON_SELECT_SPRITE;
    }

    private DefenseCreateWindow.BarClickEvent _onClick = new DefenseCreateWindow.BarClickEvent();
	public DefenseCreateWindow.BarClickEvent onClick { get { return _onClick; } }

	private void OnClick()
	{
		// Passes the element currently held, so listeners receive whatever was last assigned.
		onClick.Invoke(this.element);
	}

}
