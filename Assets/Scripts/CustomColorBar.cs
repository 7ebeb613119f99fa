using UnityEngine;

public class CustomColorBar : BarBase {

	/// <summary>
	/// アルファ値を設定
	/// </summary>
	public virtual void SetAlpha(float alpha) { }

	/// <summary>
	/// 色を設定
	/// </summary>
	public virtual void SetColor(Color color) { }
}
