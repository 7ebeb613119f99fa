/*
 * Shows a name label, a point label and three horizontal bars (red, blue, green) whose widths
 * split one fixed total width in proportion to three scores. Init must run first, because it
 * captures the total width that SetForce later divides among the bars. SetForcePoint turns raw
 * scores into fractions and passes them to SetForce, which scales each bar and then places it
 * after the one before it.
 */
using UnityEngine;

public class WvWForceBarPanel : MonoBehaviour {
	[SerializeField]
	private UILabel m_ForceNameLabel;
	[SerializeField]
	private UILabel m_PointLabel;
	[SerializeField]
	private UISprite m_RedBar;
	[SerializeField]
	private UISprite m_BlueBar;
	[SerializeField]
	private UISprite m_GreenBar;

	/// <summary>
	/// Total width shared by the three bars, in local scale units. It stays 0 until Init runs, so
	/// any bars drawn before then all fall back to the minimum width of 1.
	/// </summary>
	private float m_BarSizeX;

	public string ForceNameText
	{
		get { return m_ForceNameLabel.text; }
		set { m_ForceNameLabel.text = value; }
	}

	public string PointText
	{
		get { return m_PointLabel.text; }
		set { m_PointLabel.text = value; }
	}

	protected UISprite RedBar
	{
		get { return m_RedBar; }
	}

	protected UISprite Bluebar
	{
		get { return m_BlueBar; }
	}

	protected UISprite GreenBar
	{
		get { return m_GreenBar; }
	}

	protected float BarSizeX
	{
		get { return m_BarSizeX; }
		set { m_BarSizeX = value; }
	}

	public virtual void Init ()
	{
		ForceNameText = "";
		SetPoint (0);
		// Reads the red bar's scale at call time, so calling Init again after SetForce has resized
		// that bar gives a different total. For example, a starting x scale of 100 gives 300.
		m_BarSizeX = m_RedBar.transform.localScale.x * 3.0f;
	}

	public void SetPoint (int point)
	{
		PointText = string.Format (StringTable.GetStringTable (StringTable.TableData.XT_BDO_NUMERAL), point.ToString ());
	}

	public void SetForcePoint (int redPoint, int bluePoint, int greenPoint)
	{
		// The scores are added as ints before the cast, so very large scores can overflow the sum.
		// For example, 30, 10 and 60 give 100, and the fractions are 0.3, 0.1 and 0.6.
		float deno = (float)(redPoint + bluePoint + greenPoint);
		// A zero sum skips the division, and SetForce then raises all three widths to the minimum.
		if (deno != 0f)
		{
			SetForce (redPoint / deno, bluePoint / deno, greenPoint / deno);
		}
		else
		{
			SetForce (0f, 0f, 0f);
		}
	}

	public virtual void SetForce (float redPar, float bluePar, float greenPar)
	{
		Vector3 redScale = m_RedBar.transform.localScale;
		Vector3 blueScale = m_BlueBar.transform.localScale;
		Vector3 greenScale = m_GreenBar.transform.localScale;
		redScale.x = m_BarSizeX * redPar;
		blueScale.x = m_BarSizeX * bluePar;
		greenScale.x = m_BarSizeX * greenPar;
		// A zero width becomes 1 so the sprite stays visible. Because of this, the three bars can
		// add up to slightly more than m_BarSizeX.
		if (redScale.x == 0f)
		{
			redScale.x = 1.0f;
		}
		if (blueScale.x == 0f)
		{
			blueScale.x = 1.0f;
		}
		if (greenScale.x == 0f)
		{
			greenScale.x = 1.0f;
		}
		m_RedBar.transform.localScale = redScale;
		m_BlueBar.transform.localScale = blueScale;
		m_GreenBar.transform.localScale = greenScale;
		// Red is placed at minus half the total width, and each following bar is offset by the
		// adjusted width of the one before it. With a total of 300 and fractions 0.3, 0.1 and 0.6,
		// red goes at -150 with width 90, blue at -60 with width 30, and green at -30 with width
		// 180.
		Vector3 redPos = m_RedBar.transform.localPosition;
		redPos.x = -(m_BarSizeX * 0.5f);
		Vector3 bluePos = m_BlueBar.transform.localPosition;
		bluePos.x = redPos.x + redScale.x;
		Vector3 greenPos = m_GreenBar.transform.localPosition;
		greenPos.x = bluePos.x + blueScale.x;
		m_RedBar.transform.localPosition = redPos;
		m_BlueBar.transform.localPosition = bluePos;
		m_GreenBar.transform.localPosition = greenPos;
	}
}
