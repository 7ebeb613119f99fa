/*
 * Shows one bulletin board entry: SetInfo fills the name and comment labels, stretches the
 * background to fit the comment's line count, and adds a widget collider to this object.
 */
using System;
using UnityEngine;

public class BulletinBoradLogBar : MonoBehaviour {

    [SerializeField]
    private UILabel NameLabel = null;
    [SerializeField]
    private UILabel CommentLabel = null;
    [SerializeField]
    private GameObject BackGround = null;
    private UIPanel m_panel = null;
    private Transform parent;

	// Use this for initialization
	void Start () {
        parent = transform.parent;
        m_panel = parent.parent.GetComponent<UIPanel>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetInfo(string name, string comment)
    {
        NameLabel.text = name;
        CommentLabel.text = comment;
        int Line;
        Vector3 scale;

        // A comment with one newline splits into 2 parts, so Line = 3 and the background height
        // becomes 25 * 3 + 15 = 90; x and z scale are kept.
        Line = comment.Split('\n').Length + 1;
        scale = BackGround.transform.localScale;
        scale = new Vector3(scale.x, 25 * Line + 15, scale.z);
        BackGround.transform.localScale = scale;
        NGUITools.AddWidgetCollider(gameObject);
    }
}
