/*
 * Keeps a spawned effect object glued to a bound target each frame and destroys it once its
 * controller dies or, for condition effects, once the controller is missing or no longer reports a
 * condition. Destruction also releases the instanced materials on the effect's renderers.
 */
using UnityEngine;

public class EffectController : MonoBehaviour
{
    public float stayTime = 1f;
    public float startTime;
    public float stayStartTime;
    public bool autoDestroy = true;

    private FieldPlayerController targetController;
    private bool isConditionEffect = false;
    /// <summary>
    /// Rotation following is on by default; the property can only turn it off or on, never read it.
    /// </summary>
    private bool m_is_bind_rotation = true;

    [HideInInspector] public GameObject bind_target;
    [HideInInspector] public Quaternion bind_rotation;
    [HideInInspector] public Vector3 bind_offset;

    public bool is_bind_rotation {
        set { m_is_bind_rotation = value; }
    }

    public void Show()
    {
        if (!gameObject.activeSelf)
        {
            CommonUtilBase.SetActiveRecursively(gameObject, true);
        }
    }

    private void Update()
    {
        if (bind_target != null)
        {
            transform.position = bind_target.transform.position + bind_offset;
            if(m_is_bind_rotation) {
                transform.rotation = bind_target.transform.rotation * bind_rotation;
            }
        }

        // A condition effect with no controller stops at once, while a plain effect with no
        // controller keeps running.
        bool isAutoStop = this.isConditionEffect && targetController == null;
        if (targetController != null)
        {
            isAutoStop |= targetController.isDead;
            isAutoStop |= (this.isConditionEffect && !targetController.IsCondtion());
        }

        if (isAutoStop)
        {
            // Removal happens within this frame, and OnDestroy then runs for the materials.
            DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// This overload leaves isConditionEffect as it was.
    /// </summary>
    public void SetTargetController(FieldPlayerController in_target)
    {
        this.targetController = in_target;
    }

    public void SetTargetController(FieldPlayerController in_target, bool isCondition)
    {
        this.targetController = in_target;
        this.isConditionEffect = isCondition;
    }

    private void OnDestroy()
    {
        // Child renderers are gathered too, so every instanced material under the effect is
        // released.
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            AvatarUtil.DestroyInstancedMaterials(renderers[i]);
        }
    }
}
