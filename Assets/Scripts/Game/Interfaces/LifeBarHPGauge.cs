using UnityEngine;

/// <summary>HP gauge of a life bar (a single bar, or several stacked bars for a boss).</summary>
public interface LifeBarHPGauge
{
	GameObject gameObject { get; }
	bool visible { get; set; }
	Vector3 position { get; }
	Vector3 local_position { get; set; }
	/// <summary>Depth of the gauge's frame; the life bar's other widgets are drawn relative to it.</summary>
	int base_depth { get; }
	/// <summary>Fills the gauge to rate (0..1).</summary>
	void SetGaugeRate(float rate);
	void SetGaugeName(string name);
	float GetGaugeLenght();
	void DestroyGauge();
}
