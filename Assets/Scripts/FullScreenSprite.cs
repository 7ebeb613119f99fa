/*
 * Scales the sprite once in Awake to the screen aspect at the UI root's manual height, so
 * 1920x1080 at 720 gives 1280x720.
 */
using UnityEngine;

public class FullScreenSprite : MonoBehaviour
{
    public UIRoot uiRoot;

    void Awake()
    {
        this.Resize();
    }

    void Resize()
    {
        var scale = this.transform.localScale;
        scale.x = Screen.width * uiRoot.manualHeight / Screen.height;
        scale.y = uiRoot.manualHeight;
        this.transform.localScale = scale;
    }
}
