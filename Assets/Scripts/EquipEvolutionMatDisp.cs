/*
 * An item description panel that also exposes an inspector-assigned count label.
 */
using UnityEngine;

public class EquipEvolutionMatDisp : ItemDescPanel
{
	[SerializeField] private UILabel m_CountLabel;

	public UILabel CountLabel 
	{
		get { return m_CountLabel; }
		set { m_CountLabel = value; }
	}

	protected override void Awake()
	{
		base.Awake();
	}
}
