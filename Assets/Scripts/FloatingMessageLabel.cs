/*
 * Creates and places a floating text label on the UI. The static factory instantiates a resource
 * prefab under a parent and sets the text of its DamageLabel child. It then passes the still time
 * to every TweenColorOutReceiver inside the label and aligns it. SetAlign positions the label
 * within the UI root from its scaled WrapObject size. SetScale reapplies the stored alignment,
 * because that size depends on the scale.
 */
using UnityEngine;

public class FloatingMessageLabel : MonoBehaviour
{
	static public FloatingMessageLabel ShowFloatingMessageLabel(string in_text, GameObject parent, float posZ, float stillTime)
	{
		GameObject labelPrefab = (GameObject)Resources.Load("PreFab/FloatingMessageLabel");
		GameObject parentObj = parent.gameObject;           
		GameObject labelObject = parentObj.AddChild(labelPrefab);
		FloatingMessageLabel floatingMessageLabel = labelObject.GetComponent<FloatingMessageLabel>();
		
		UILabel label = floatingMessageLabel.transform.Find("DamageLabel").GetComponent<UILabel>();
		label.text = in_text;
		
		GameObject wrapObj = floatingMessageLabel.transform.Find("WrapObject").gameObject;
		
		Vector3 wrapLocalPos = wrapObj.transform.localPosition;

		float Size_x = wrapLocalPos.x;
		float Size_y = wrapLocalPos.y;
        float Size_z = posZ;

		// Only the z from posZ lasts here, since SetAlign below recomputes x and y.
		floatingMessageLabel.transform.localPosition = new Vector3(Size_x , Size_y , Size_z);

        floatingMessageLabel.SetAlign(GameConstants.Align.MIDDLE_CENTER);
		TweenColorOutReceiver[] tweenColorOutReceivers = floatingMessageLabel.GetComponentsInChildren<TweenColorOutReceiver>();

		for(int i = 0;i < tweenColorOutReceivers.Length; i++)
		{
			TweenColorOutReceiver tweenColorOutReceiver = tweenColorOutReceivers[i];
			
			tweenColorOutReceiver.stillTime = stillTime;
		}
		
		return floatingMessageLabel;
	}

	/// <summary>
	/// The scale is recorded in Awake, so SetScale multiplies the prefab's scale instead of
	/// compounding earlier calls.
	/// </summary>
	private Vector3 orgScale;
	private GameConstants.Align align;
	private float margin;

	void Awake()
	{
		orgScale = transform.localScale;
		align = GameConstants.Align.MIDDLE_CENTER;
		margin = 20.0f;
	}

	public void SetScale(float scale)
	{
		transform.localScale = orgScale * scale;

		SetAlign(align);
	}
	
	public void SetAlign(GameConstants.Align align)
	{
		this.align = align;

		GameObject wrapModel = transform.Find("WrapObject").gameObject;
		Vector3 modelScale = wrapModel.transform.localScale;
		

		
		// The box size is the label's own scale times the WrapObject scale.
		float w_x = transform.localScale.x * modelScale.x;
		float w_y = transform.localScale.y * modelScale.y;
		
		float targetMarginWidth = GameSystemBase.UIRootWidth / 2;
		float targetMarginHeigth =  GameSystemBase.UIRootHeight / 2;
		float hw = w_x / 2;
		float hh = w_y / 2;
		// Center cases keep px = -hw and middle cases keep py = hh, half the box size away from
		// the origin.
		float px = -hw;
		
		if(align == GameConstants.Align.TOP_LEFT || align == GameConstants.Align.MIDDLE_LEFT || align == GameConstants.Align.BOTTOM_LEFT)
		{
			px = - targetMarginWidth + margin;
		}else if
			(align == GameConstants.Align.TOP_RIGHT || align == GameConstants.Align.MIDDLE_RIGHT || align == GameConstants.Align.BOTTOM_RIGHT)
		{
			// Right alignment keeps the box margin units inside the right border: with a 960-wide
			// root and w_x of 200, px = 480 - 200 - 20 = 260.
			px = targetMarginWidth - w_x - margin;
		}
		
		float py = hh;
		if(align == GameConstants.Align.TOP_LEFT || align == GameConstants.Align.TOP_CENTER || align == GameConstants.Align.TOP_RIGHT )
		{
			py = targetMarginHeigth - margin;
		}else if(align == GameConstants.Align.BOTTOM_LEFT || align == GameConstants.Align.BOTTOM_CENTER || align == GameConstants.Align.BOTTOM_RIGHT)
		{
			py = -targetMarginHeigth + w_y + margin;
		}

		transform.localPosition = new Vector3(px , py , transform.localPosition.z);	
	}
}
