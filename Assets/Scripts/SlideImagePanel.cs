/*
 * Shows a center image with left and right neighbors that the user can drag or flick sideways to
 * bring a neighbor into the center. Dragging moves the tweened transform within one sprite width.
 * Releasing past half that width, or a flick, starts a slide toward that side; any other release
 * snaps back to zero. When the tween ends, OnFinishedTween rotates the atlases between the three
 * sprites and leaves the incoming side empty for the caller to refill. A neighbor with a null
 * atlas or an empty sprite name counts as missing and stops a slide toward it.
 */
using System;
using UnityEngine;

/// <summary>
/// スライド画像パネルのクラス.
/// 中央に表示しているスプライトをドラッグするとスライドし、左右のスプライトにスライドするアニメーションを実装する.
/// </summary>
public class SlideImagePanel : UiPanelControl
{
    /// <summary>
    /// Its localScale.x serves as the slide width for the drag limits, the half-width release
    /// threshold and the tween targets.
    /// </summary>
    [SerializeField] private UISprite m_main_sprite = null;
    [SerializeField] private UISprite m_sub_sprite_left = null;
    [SerializeField] private UISprite m_sub_sprite_right = null;
    /// <summary>
    /// Its transform's localPosition.x is the slide offset: dragging writes it, the tween animates
    /// it, and zero means centered.
    /// </summary>
    [SerializeField] private TweenPosition m_slide_tween = null;
    /// <summary>
    /// Only drags reported for this object move the panel.
    /// </summary>
    [SerializeField] private GameObject m_drag_collider = null;
    [SerializeField] private FlickDetect flickDetect;
    /// <summary>
    /// Invoked at the end of every finished tween, snap-backs included.
    /// </summary>
    private Action m_finished_animation;

    /// <summary>
    /// Set when a slide starts: next is the neighbor that moves into the center, and prev is the
    /// opposite side that receives the old center image.
    /// </summary>
    private UISprite m_next_sprite;
    private UISprite m_prev_sprite;

    /// <summary>
    /// Set by a drag move. A release applies the threshold only while this is set, and both a
    /// release and a flick clear it.
    /// </summary>
    private bool m_draging;

    public bool empty_left
    {
        get
        {
            // Only the atlas is checked here. After each completed slide, OnFinishedTween leaves
            // the incoming side in this empty state.
            return m_sub_sprite_left.atlas == null;
        }
    }

    public bool empty_right
    {
        get
        {
            return m_sub_sprite_right.atlas == null;
        }
    }

    public Action finished_animation
    {
        set
        {
            m_finished_animation = value;
        }
    }

    /// <summary>
    /// ゲームオブジェクトを非表示にします.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// ゲームオブジェクトを表示します.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
    }
    /// <summary>
    /// スライド画像の切り替えを開始できるかを判定します.
    /// </summary>
    /// <returns>切り替えを開始できるのであれば<c>true</c>それ以外は<c>false</c></returns>
    public bool EnabledChangeStart()
    {
        // The tween component stays enabled while it plays, so a new change may begin only when no
        // slide is running.
        return !m_slide_tween.enabled;
    }

    /// <summary>
    /// 中央に表示するスプライトのテクスチャーを指定します.
    /// </summary>
    /// <param name="texture">スライド画像用のテクスチャー</param>
    public void SetMainSprite(Texture2D texture)
    {
        // Each sprite owns its atlas, so the old one is destroyed before it is replaced. Passing
        // null clears the slot, and the slide code reads that as no image.
        if (m_main_sprite.atlas != null)
        {
            UIUtil.DeleteAtlas(m_main_sprite.atlas);
        }

        if (texture != null)
        {
            m_main_sprite.atlas = UIUtil.CreateAtlas(texture, UIUtil.ATLAS_SPRITE_NAME, UIUtil.ATLAS_SPRITE_MATERIAL_NAME);
            m_main_sprite.spriteName = UIUtil.ATLAS_SPRITE_NAME;
        }
        else
        {
            m_main_sprite.atlas = null;
            m_main_sprite.spriteName = String.Empty;
        }
    }

    /// <summary>
    /// 左側に表示するスプライトのテクスチャーを指定します.
    /// </summary>
    /// <param name="texture">スライド画像用のテクスチャー</param>
    public void SetSubSpriteLeft(Texture2D texture)
    {
        if (m_sub_sprite_left.atlas != null)
        {
            UIUtil.DeleteAtlas(m_sub_sprite_left.atlas);
        }

        if (texture != null)
        {
            m_sub_sprite_left.atlas = UIUtil.CreateAtlas(texture, UIUtil.ATLAS_LEFT_SPRITE_NAME, UIUtil.ATLAS_SPRITE_MATERIAL_NAME);
            m_sub_sprite_left.spriteName = UIUtil.ATLAS_SPRITE_NAME;
        }
        else
        {
            m_sub_sprite_left.atlas = null;
            m_sub_sprite_left.spriteName = String.Empty;
        }
    }

    /// <summary>
    /// 右側に表示するスプライトのテクスチャーを指定します.
    /// </summary>
    /// <param name="texture">スライド画像用のテクスチャー</param>
    public void SetSubSpriteRight(Texture2D texture)
    {
        if (m_sub_sprite_right.atlas != null)
        {
            UIUtil.DeleteAtlas(m_sub_sprite_right.atlas);
        }

        if (texture != null)
        {
            m_sub_sprite_right.atlas = UIUtil.CreateAtlas(texture, UIUtil.ATLAS_RIGHT_SPRITE_NAME, UIUtil.ATLAS_SPRITE_MATERIAL_NAME);
            m_sub_sprite_right.spriteName = UIUtil.ATLAS_SPRITE_NAME;
        }
        else
        {
            m_sub_sprite_right.atlas = null;
            m_sub_sprite_right.spriteName = String.Empty;
        }
    }
    /// <summary>
    /// 中央のスプライトを左にスライドさせて表示する画像を切り替える.
    /// </summary>
    public void ChangeLeftStart()
    {
        TweenAnimationStart(true);
    }
    /// <summary>
    /// 中央のスプライトを右にスライドさせて表示する画像を切り替える.
    /// </summary>
    public void ChangeRightStart()
    {
        TweenAnimationStart(false);
    }

    /// <summary>
    /// スライドアニメーションを開始します.
    /// スライド画像の切り替えアニメーションにのみ使用します.
    /// </summary>
    /// <param name="is_left">アニメーションの移動先が左であれば<c>true</c>右であれば<c>false</c></param>
    public void TweenAnimationStart(bool is_left)
    {
        // The slide width is the center sprite's localScale.x. For example, a scale of 400 sends
        // the tween to x=-400 for a left slide or to 400 for a right slide.
        Vector3 slide_distance = new Vector3(m_main_sprite.transform.localScale.x, 0, 0);

        if (is_left)
        {
            // Moving left brings the right neighbor into the center, and the left sprite will
            // receive the outgoing center image.
            m_next_sprite = m_sub_sprite_right;
            m_prev_sprite = m_sub_sprite_left;

            // Without a usable next image the method returns before touching the tween, so no
            // animation starts.
            if (m_next_sprite.atlas != null)
            {
                if (!string.IsNullOrEmpty(m_next_sprite.spriteName))
                {
                    // Starting from the current offset continues the motion from wherever a drag
                    // left the panel, with no jump.
                    m_slide_tween.from = m_slide_tween.transform.localPosition;
                    m_slide_tween.to = -slide_distance;
                    m_slide_tween.Reset(false);
                    m_slide_tween.Play(true);
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }
        else
        {
            // This mirrors the left case: the left neighbor enters the center and the right side
            // receives the old center image.
            m_next_sprite = m_sub_sprite_left;
            m_prev_sprite = m_sub_sprite_right;

            if (m_next_sprite.atlas != null)
            {
                if (!string.IsNullOrEmpty(m_next_sprite.spriteName))
                {
                    m_slide_tween.from = m_slide_tween.transform.localPosition;
                    m_slide_tween.to = slide_distance;
                    m_slide_tween.Reset(false);
                    m_slide_tween.Play(true);
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// 中心に戻るスライドアニメーションを実行します.
    /// </summary>
    public void ReturnToCenterStart()
    {
        // Snapping back clears m_next_sprite, so OnFinishedTween runs when this tween ends without
        // swapping images.
        m_next_sprite = null;
        m_prev_sprite = null;
        m_slide_tween.from = m_slide_tween.transform.localPosition;
        m_slide_tween.to = Vector3.zero;
        m_slide_tween.Reset(false);
        m_slide_tween.Play(true);
    }

    /// <summary>
    /// テクスチャーを表示しているスプライトがドラッグされた.
    /// </summary>
    /// <param name="component">ドラッグした対象</param>
    /// <param name="delta">移動量</param>
    public override void OnChildDrag(GameObject component, Vector2 delta)
    {
        Vector3 slide_position = Vector3.zero;
        float slide_distance;

        // The offset adds delta.x to the current position and is then clamped in two steps.
        if (component == m_drag_collider)
        {
            slide_position = m_slide_tween.transform.localPosition;
            slide_position.x += delta.x;

            // 画像がない側へはスライドさせない
            if (m_sub_sprite_left.atlas == null || string.IsNullOrEmpty(m_sub_sprite_left.spriteName))
            {
                // A positive x reveals the left neighbor, so the offset is held at 0 when that
                // neighbor is missing.
                if (slide_position.x > 0.0f)
                {
                    slide_position.x = 0.0f;
                }
            }
            else if (m_sub_sprite_right.atlas == null || string.IsNullOrEmpty(m_sub_sprite_right.spriteName))
            {
                // Checked only when the left neighbor exists; it blocks a negative x when the
                // right neighbor is missing.
                if (slide_position.x < 0.0f)
                {
                    slide_position.x = 0.0f;
                }
            }

            // スプライトの幅を超えてスライドしないようにする
            Vector3 slide_scale = m_main_sprite.transform.localScale;
            slide_distance = slide_scale.x;

            // The offset is limited to the range [-width, width]. For example, with width 400, an
            // offset of 380 plus a delta of 50 gives 430, which is clamped to 400.
            if (slide_position.x < -slide_distance)
            {
                slide_position.x = -slide_distance;
            }

            if (slide_position.x > slide_distance)
            {
                slide_position.x = slide_distance;
            }

            m_slide_tween.transform.localPosition = slide_position;
            // Marks a drag so that the next release chooses between sliding and snapping back.
            m_draging = true;
        }
    }

    /// <summary>
    /// 対象の押された状態を変化させた.
    /// </summary>
    /// <param name="component">対象</param>
    /// <param name="isPressed">押されたのであれば<c>true</c>離されたのであれば<c>false</c></param>
    public override void OnChildPress(GameObject component, bool isPressed)
    {
        float slide_distance;
        float slide_move_distance;
        Vector3 slide_scale;

        if (m_draging)
        {
            // Presses and releases without a prior drag are ignored.
            if (isPressed == false)
            {
                // スライド開始判定の為にスライド量の最大と現在のスライド量を取得する.
                slide_move_distance = m_slide_tween.transform.localPosition.x;
                slide_scale = m_main_sprite.transform.localScale;
                // The threshold is half the sprite width. With width 400 it is 200, so a release
                // at -250 slides left, at 220 slides right and at -150 snaps back.
                slide_distance = slide_scale.x / 2;

                // スプライト全体の半分までスライドしたのであれば切り替えアニメーションを開始する.
                if (slide_move_distance <= -slide_distance)
                {
                    ChangeLeftStart();
                }
                else if (slide_move_distance >= slide_distance)
                {
                    ChangeRightStart();
                }
                else
                {
                    ReturnToCenterStart();
                }

                m_draging = false;
            }
        }
    }

    /// <summary>
    /// スライドアニメーションが行われた時に呼び出されます.
    /// </summary>
    private void OnFinishedTween()
    {
        if (m_next_sprite != null)
        {
            // 前の画像を現在の中央の画像に置きかえる
            if (m_prev_sprite != null)
            {
                // Example for a left slide: the left atlas is destroyed, the left sprite takes the
                // old center, the center takes the right atlas, and the right slot is emptied.
                // Atlases are moved by reference, so after the swap each atlas belongs to one
                // sprite.
                UIUtil.DeleteAtlas(m_prev_sprite.atlas);

                m_prev_sprite.atlas = m_main_sprite.atlas;
                m_prev_sprite.spriteName = m_main_sprite.spriteName;
            }

            // 画像を次の画像に置きかえる
            m_main_sprite.atlas = m_next_sprite.atlas;
            m_main_sprite.spriteName = m_next_sprite.spriteName;

            m_next_sprite.atlas = null;
            m_next_sprite.spriteName = string.Empty;
        }

        m_next_sprite = null;
        m_prev_sprite = null;

        // スライド量をゼロに戻す
        m_slide_tween.transform.localPosition = Vector3.zero;

        // 切り替えが完了したことを通知する
        if (m_finished_animation != null)
        {
            // Runs after slides and snap-backs alike. After a slide, empty_left or empty_right
            // reports the slot that was just emptied.
            m_finished_animation();
        }
    }

    /// <summary>
    /// インスタンスが削除された時に呼び出されます.
    /// </summary>
    private void OnDestroy()
    {
        m_next_sprite = null;
        m_prev_sprite = null;

        // Each sprite owns its atlas, so destroying the panel releases all three.
        UIUtil.DeleteAtlas(m_main_sprite.atlas);
        UIUtil.DeleteAtlas(m_sub_sprite_left.atlas);
        UIUtil.DeleteAtlas(m_sub_sprite_right.atlas);
    }

    protected override void Awake()
    {
        base.Awake();
        // flickDetect must be assigned in the inspector, or this line throws when Awake runs.
        flickDetect.onFlicked.AddListener(OnFlick);
    }

    public virtual void OnFlick(FlickDetect.Direction dir)
    {
        switch (dir)
        {
            case FlickDetect.Direction.Left:
                ChangeLeftStart();
                // Clearing the drag flag stops the release that ends this gesture from also
                // applying the half-width rule.
                m_draging = false;
                break;
            case FlickDetect.Direction.Right:
                ChangeRightStart();
                m_draging = false;
                break;
        }
    }
}
