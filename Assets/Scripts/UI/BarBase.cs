using UnityEngine;

/// <summary>
/// One row of a bar list. The list hands it its data through MetaData and its selection through
/// IsSelected; subclasses override them to draw the data.
/// </summary>
public abstract partial class BarBase : MonoBehaviour
{
	object m_meta_data;
	bool m_is_selected;

	/// <summary>The list (scroll object) this bar belongs to.</summary>
	public GameObject parentScroll;

	public virtual object MetaData
	{
		get { return m_meta_data; }
		set { m_meta_data = value; }
	}

	public virtual bool IsSelected
	{
		get { return m_is_selected; }
		set { m_is_selected = value; }
	}

	/// <summary>Resizes the bar's collider to width by height, keeping its depth.</summary>
	public virtual void SetSize(float width, float height)
	{
		BoxCollider collider = GetComponent<BoxCollider>();
		if (collider != null)
		{
			collider.size = new Vector3(width, height, collider.size.z);
		}
	}
}
