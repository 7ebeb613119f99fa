using UnityEngine;

/// <summary>
/// 大きさが、変わるバーの基底クラス。
/// DynamicLayoutBarListManagerで使用する。
/// </summary>
public abstract class DynamicSizeBar : BarBase
{
	/// <summary>
	/// このバーの縦幅。
	/// </summary>
	/// <remarks>このプロパティをDynamicLayoutBarListManagerが使用して、バーを並べる位置を計算する。</remarks>
	public virtual float height
	{
		// Default height of 1 keeps the layout stepping even when a subclass does not override it.
		get { return 1.0f; }
	}

	/// <summary>
	/// このバーの横幅。
	/// </summary>
	public virtual float width
	{
		get { return 1.0f; }
		// The setter ignores the value unless a subclass overrides it.
		set{ }
	}
}
