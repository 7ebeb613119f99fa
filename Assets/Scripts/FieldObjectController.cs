/*
 * Wraps a spawned field object. Create instantiates a loaded resource, attaches this component
 * with its element, and places it at the element's position and rotation. Hide and Appear toggle
 * the object's active state, and Delete destroys it.
 */
using UnityEngine;

public class FieldObjectController : MonoBehaviour
{
	private FieldObjectElement m_element;

	public FieldObjectController ()
	{
	}

	public static FieldObjectController Create (Object resource, FieldObjectElement element)
	{
		var fieldObject = Object.Instantiate (resource) as GameObject;
		var control = fieldObject.AddComponent <FieldObjectController> ();
		control.element = element;
		var loc_tr = fieldObject.transform;
		loc_tr.position = element.position;
		loc_tr.rotation = element.rotation;
		return control;
	}

	public FieldObjectElement element {
		get {
			return m_element;
		}
		set {
			m_element = value;
		}
	}

	public void Delete ()
	{
		Object.Destroy (gameObject);
	}

	public void Hide ()
	{
		gameObject.SetActive (false);
	}

	public void Appear ()
	{
		gameObject.SetActive (true);
	}
}
