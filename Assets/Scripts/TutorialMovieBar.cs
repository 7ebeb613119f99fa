/*
 * Holds a category number and passes reads and writes straight through to a serialized label's
 * text and color, a serialized background sprite, and the enabled flag of the Collider on this
 * GameObject.
 */
using UnityEngine;

public class TutorialMovieBar : MonoBehaviour {

    [SerializeField]
    UILabel Label;

    [SerializeField]
    UISlicedSprite Background;

    int category_no;

    public int CategoryNo {
        get {
            return this.category_no;
        }
        set {
            this.category_no = value;
        }
    }

    public string CategoryName {
        get {
            return this.Label.text;
        }
        set {
            this.Label.text = value;
        }
    }

    public Color UILableColor {
        get{
            return this.Label.color;
        }
        set{
            this.Label.color = value;
        }
    }

    public UISlicedSprite BackGround {
        get{
            return this.Background;
        }
        set{
            this.Background = value;
        }
    }

    /// <summary>
    /// Write-only. Each set looks up the Collider again, so this GameObject needs one attached.
    /// </summary>
    public bool ColliderEnable {
        set {
            gameObject.GetComponent<Collider>().enabled = value;
        }
    }

}
