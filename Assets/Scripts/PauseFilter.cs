/*
 * Pause overlay state. Visible is toggled by the pad's Pause button and shows or hides the label,
 * background and collider through Active. A click hides it on the next Update. isPause reads the
 * static instance and is false when none exists.
 */
using UnityEngine;

[System.Serializable]
public class PauseFilter : MonoBehaviour {
	
	private static PauseFilter inst;
	public static PauseFilter instance
	{
		get { return inst; }
	}

	bool visible = false;
	public bool Visible
	{
		get { return visible; }
		set { visible = value;
            // Only when ignore_enable_mainUI is false and a control pad exists, this records
            // whether the main UI was already disabled when the overlay is hidden.
            if ( !ignore_enable_mainUI && null != UIManager.playerControlPad )
			    already_disabled = !value && !UIManager.MainUIEnabled;
			Active = value;
		}
	}
	private bool Active
	{
		set { 
			objLabel.SetActive(value);
			objBack.SetActive(value);
			box_col.enabled=value;
            // With the flag false, showing sets MainUIEnabled false unless already_disabled is
            // set, and hiding sets it true.
            if ( !ignore_enable_mainUI && ( !already_disabled || !value ) )
			    UIManager.MainUIEnabled = !value;
			if(value)
				already_disabled = false;
		}
	}
	
	bool already_disabled = false;

	GameObject objLabel;
	GameObject objBack;
	UILabel label;
	BoxCollider box_col;


	bool b_req_hide = false;
    private bool ignore_enable_mainUI = true;
	
	Color txt_color = Color.white;
	float labelScale = 50f;

	public static bool isPause
	{
		get
		{
			if ( null != instance )
				return instance.Visible;
			return false;
		}
	}

	void Awake()
	{
		// Clears the static instance and destroys this object, so isPause returns false afterward.
		inst = null;
		Destroy(gameObject);
	}

	void Update()
	{
		if ( PadInput.GetButtonDown ( PadInput.Axes.Pause ) )
		{
			Visible = !isPause;
		}

		if ( null != label && label.enabled )
		{
			// Alpha rises from 0 to 2 and back every 4 seconds; at Time.time 2.5 it is 1.5.
			float alpha = Mathf.PingPong(Time.time, 2f);
			label.color = new Color(txt_color.r, txt_color.g, txt_color.b, alpha);
		}

		// This runs after the Pause toggle, so a click and a Pause press in the same frame leave
		// the overlay hidden.
		if ( b_req_hide )
		{
			b_req_hide = false;
			Visible = false;
		}
	}

	public void OnClick()
	{
		// The hide is deferred to the next Update instead of applied inside the click.
		b_req_hide = true;
	}
}
