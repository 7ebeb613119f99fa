/*
 * Maps a spacer's width and height onto the x and y of its local scale, writing each change
 * straight to the transform. When enabled with either dimension at zero or less, it hides itself.
 */
using UnityEngine;

public class BarSpacer : MonoBehaviour {
    private Vector3 spaceScale;
    private Transform chacedTransform;

    void Awake() {
        // Cached in Awake, so the setters and OnEnable depend on Awake having run.
        chacedTransform = transform;
        spaceScale = chacedTransform.localScale;
    }

    public float Width {
        get { return spaceScale.x; }
        set {
            spaceScale.x = value;
            CalcurateSize();
        }
    }

    public float Height {
        get { return spaceScale.y; }
        set {
            spaceScale.y = value;
            CalcurateSize();
        }
    }


    private void CalcurateSize() {
        chacedTransform.localScale = spaceScale;
    }

    void OnEnable() {
        Vector3 scale = chacedTransform.localScale;
        if (scale.x <= 0f || scale.y <= 0f) {
            this.gameObject.SetActive(false); // 仕様 二次元の情報がなければ非表示にする
        }
    }

}
