/*
 * Turns screen touches and a named input button into per-frame pressed, released and held flags
 * for one on-screen button, and draws that button with charge and cooldown overlays. Start scales
 * the layout values, which are given against a 720-unit-tall reference, into a GUI rectangle and a
 * touch center. OnUpdate is not a Unity message, so it runs only when another script calls it; it
 * scans the touches near the center and claims or frees finger ids through TouchManager so that
 * two buttons never share a finger. The getters return the flags from the last OnUpdate, and OnGUI
 * uses the times passed to SetCoolTime and SetChargeTime.
 */
using UnityEngine;

public class TouchButton : MonoBehaviour
{
    public GameConstants.Align horizontalAlinment;
    public GameConstants.Align verticalAlignment;
    public int x;
    public int y;
    public int width;
    public int height;
    public Texture btnTexture;
    public Texture coolTexture;
    public Texture chargeTexture;
    
    /// <summary>
    /// The finger this button owns, or -1 when it owns none.
    /// </summary>
    private int touchFingerId = -1;
    private bool visible = true;
    private Rect btnTextureRect;
    
    private Rect scRect;
    
    private Vector2 touchCenterPos;
    
    public string keyName = string.Empty;
    
    private bool isPressed   = false;
    private bool isReleased  = false;
    private bool isHold      = false;
    
    public const int VERTICAL_RESOLUTION_BASE = 720;
    
    public float touchStartTime;
    
    private float touchedTime;
    
    public bool Visible
    {
        set
        {
            visible = value;
            enabled = visible;
        }
    }
    
    private float coolStartTime;
    private float coolEndTime;
    
    private float chargeStartTime;
    private float chargeEndTime;
    
    private static bool screenRectInitialized = false;
    private static Rect screenRect;
    /// <summary>
    /// The screen size is cached on the first read, so later resolution changes are not seen here.
    /// </summary>
    public static Rect ScreenRect{
        get{
            if(!screenRectInitialized)
            {
                screenRectInitialized = true;
                screenRect = new Rect(0, 0, Screen.width, Screen.height);
            }
            return screenRect;
        }
    }
    
    void Start()
    {
        // resolution_baseに合わせたときに各辺の長さがいくつになるか
        int baseWidth = Screen.width * VERTICAL_RESOLUTION_BASE / Screen.height;
        // With a 1920x1080 screen, baseWidth = 1920*720/1080 = 1280, so both axes scale by 1.5 and
        // a width of 100 becomes 150 pixels; integer division truncates.
        int baseHeight = VERTICAL_RESOLUTION_BASE;
        
        // RIGHT and BOTTOM measure from the far edge, so a negative x or y moves the button back
        // onto the screen.
        int offsetX = (horizontalAlinment != GameConstants.Align.RIGHT) ?
                      0 : Screen.width;
        
        int offsetY = (verticalAlignment != GameConstants.Align.BOTTOM) ?
                      0 : Screen.height;
        
        //横
        int rWidth = width * Screen.width / baseWidth;
        // CENTER ignores x and centers the rectangle; offsetX is 0 in that case.
        int rX = (horizontalAlinment != GameConstants.Align.CENTER) ? 
                  x * Screen.width / baseWidth + offsetX : offsetX + (Screen.width - rWidth) / 2;
        
        //縦 
        int rHeight = height * Screen.height / baseHeight;
        int rY = (verticalAlignment != GameConstants.Align.CENTER) ? 
                  y * Screen.height / baseHeight + offsetY : offsetY + (Screen.height - rHeight) / 2;

        btnTextureRect = new Rect(0, 0, 1, 1);
        
        scRect = new Rect(rX, rY, rWidth, rHeight);
        
        // Touch positions have their origin at the bottom left, while scRect is top-down, so y is
        // flipped. With a height of 1080, rY 900 and rHeight 150, the center y is 1080-975 = 105.
        touchCenterPos = new Vector2(rX + rWidth / 2, Screen.height -(rY + rHeight / 2));
        
    }

    /// <summary>
    /// Returns the finger id held after this frame, or -1 when disabled or idle. If several touches
    /// match one phase, the last in touch order wins.
    /// </summary>
    public int OnUpdate()
    {
        if (!enabled)
        {
            return (-1);
        }

        int began = -1;
        int ended = -1;
        int held = -1;

        // The hit area is a circle whose diameter is scRect.width, so the rectangle's height plays
        // no part in the test.
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch currentTouch = Input.GetTouch(i);

            // ボタンの範囲外のタッチは無視する
            if (Vector2.Distance(currentTouch.position, touchCenterPos) >= scRect.width / 2f)
            {
                continue;
            }

            if (currentTouch.phase == TouchPhase.Began)
            {
                // 他のボタンで使用中の FingerID は登録しない
                if (TouchManager.ContainsFingerId(currentTouch.fingerId) == false)
                {
                    began = currentTouch.fingerId;
                }
            }
            else if (currentTouch.phase == TouchPhase.Ended ||
                     currentTouch.phase == TouchPhase.Canceled)
            {
                // Only the finger this button already owns can end or hold it, so a finger that
                // slides in from elsewhere is ignored.
                if (currentTouch.fingerId == touchFingerId)
                {
                    ended = currentTouch.fingerId;
                }
            }
            else if (currentTouch.phase == TouchPhase.Stationary ||
                     currentTouch.phase == TouchPhase.Moved)
            {
                if (currentTouch.fingerId == touchFingerId)
                {
                    held = currentTouch.fingerId;
                }
            }
        }

        isPressed = false;
        isReleased = false;
        isHold = false;

        bool touched = ended >= 0 || began >= 0 || held >= 0;

        // 離された
        if (ended >= 0 || (!touched && touchFingerId >= 0) || Input.GetButtonUp(keyName))
        {
            // A release also fires when the owned finger leaves the circle, because touched is
            // then false. touchFingerId takes ended, which is -1 unless the owned finger ended
            // this frame.
            isReleased = true;
            TouchManager.RemoveUsedFingerId(touchFingerId);
            touchFingerId = ended;
            touched = true;
        }

        // 押された
        if (began >= 0 || Input.GetButtonDown(keyName))
        {
            isPressed = true;

            // A new touch replaces any finger the button held, and the old id is freed in
            // TouchManager before the new one is registered.
            if (touchFingerId != began)
            {
                if (touchFingerId >= 0)
                {
                    TouchManager.RemoveUsedFingerId(touchFingerId);
                }
                TouchManager.AddUsedFingerId(began);
            }

            touchFingerId = began;
            // The start time restarts on every press, so touchedTime measures from the latest
            // press.
            touchStartTime = Time.time;
            touched = true;
        }

        // 押されている
        if (held >= 0 || Input.GetButton(keyName))
        {
            isHold = true;
            touched = true;
        }

        //経過時間を求める
        if (isHold || isReleased)
        {
            // A press at 2.0 s followed by a release at 2.75 s gives 0.75.
            touchedTime = Time.time - touchStartTime;
        }

        if (!touched)
        {
            // Nothing kept the button busy this frame, so its finger id goes back to TouchManager.
            TouchManager.RemoveUsedFingerId(touchFingerId);
            touchFingerId = -1;
        }

        return (touchFingerId);
    }
    
    public bool IsPressed()
    {
        return isPressed;
    }
    
    public bool IsReleased()
    {
        return isReleased;
    }
    
    public bool IsHold()
    {
        return isHold;
    }
    
    public int GetTouchFingerId()
    {
        return touchFingerId;
    }
    
    public float GetTouchedTime()
    {
        return touchedTime;
    }

    public void SetCoolTime(float stime, float etime)
    {
        coolStartTime = stime;
        coolEndTime = etime;
    }

    public void SetChargeTime(float stime, float etime)
    {
        chargeStartTime = stime;
        chargeEndTime = etime;
    }

    /// <summary>
    /// A gray of 0.5 is the neutral tint for Graphics.DrawTexture, so textures are drawn in their
    /// own colors.
    /// </summary>
    static Color col_def = new Color(0.5f, 0.5f, 0.5f, 1f);

    void OnGUI()
    {
        if (!visible)
        {
            return;
        }

        // OnGUI runs for several event types in a frame, so drawing only on Repaint avoids drawing
        // more than once.
        if (!Event.current.type.Equals(EventType.Repaint))
        {
            return;
        }

        // チャージ用テクスチャ描画
        if (Time.time < chargeEndTime && chargeTexture != null)
        {
            float value_charge = 0;

            // A charge span under 1 ms is drawn full, which avoids dividing by almost zero.
            if (chargeEndTime - chargeStartTime < 0.001f)
            {
                value_charge = 1;
            }
            else
            {
                // With a start of 10, an end of 12 and a time of 11, value_charge is 0.5. With a
                // height of 150, h is 75 and the bottom half is filled, so the fill rises from the
                // bottom.
                value_charge = (Time.time - chargeStartTime) / (chargeEndTime - chargeStartTime);
            }

            int h = (int)(scRect.height * value_charge);
            int y = (int)scRect.height - h;

            Rect rcharge = new Rect(0, y, 1, value_charge);

            Rect r_chargeDraw = new Rect(scRect.x, scRect.y + y, scRect.width, h);

            Graphics.DrawTexture(r_chargeDraw, chargeTexture, rcharge, 0, 0, 0, 0, col_def);
        }

        //クールタイム用テクスチャ描画
        if (Time.time < coolEndTime && coolTexture != null)
        {
            // The cooldown fill rises from the bottom the same way as the charge fill.
            float value_cool = (Time.time - coolStartTime) / (coolEndTime - coolStartTime);

            int h = (int)(scRect.height * value_cool);
            int y = (int)scRect.height - h;

            Rect rcool = new Rect(0, y, 1, value_cool);

            Rect r_coolDraw = new Rect(scRect.x, scRect.y + y, scRect.width, h);

            Graphics.DrawTexture(r_coolDraw, coolTexture, rcool, 0, 0, 0, 0, col_def);
        }

        float alpha = 1;

        // The button is dimmed to 0.2 alpha while either timer is still running.
        if (Time.time < coolEndTime || Time.time < chargeEndTime)
        {
            alpha = 0.2f;
        }

        Color col = new Color(0.5f, 0.5f, 0.5f, alpha);

        Graphics.DrawTexture(scRect, btnTexture, btnTextureRect, 0, 0, 0, 0, col);

    }
    
}
