/*
 * Plays a chosen skill on a preview avatar and returns it to rest afterwards. Update detects the
 * frame the skill ends, crossfades to standby and starts SheatheTask, which waits and then
 * sheathes each weapon. StartSkill and DisplayStart first stop the running skill, its attack
 * collisions and any pending sheathe coroutine, so an old sheathe never lands during a new skill.
 * Awake must run before use, since it adds the components that Init and the skill code rely on.
 */
using System.Collections;
using UnityEngine;
using static GameConstants;

public class SkillAvatarPreviewPlayer : AvatarPreviewPlayer
{
    private AudioListener audioListener { get; set; }
    private Coroutine sheatheTask { get; set; }
    private const float PreviewDelayAfterCast = 1.0f;

    /// <summary>
    /// True while the skill runs and for one second after it ends. For example, a skill ending at
    /// t=10 reports true until t=11.
    /// </summary>
    public bool isAttacking
    {
        get
        {
            return skillContoroler.isAttacking() || (this.sheatheCountStartTime + PreviewDelayAfterCast > Time.time);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        
        // インスタンスの生成
        this.effManager = SceneManager.effectManager;
        SceneManager.soundManager.audioListenerTransform = this.transform;
        
        this.audioListener = this.gameObject.AddComponent<AudioListener>();

        this.charCtrl = this.gameObject.AddComponent<CharacterController>();
        this.charCtrl.height = 1.8f;
        this.charCtrl.radius = 0.5f;
        this.charCtrl.slopeLimit = 90.0f;
        this.charCtrl.stepOffset = 0.3f;
        this.charCtrl.center = new Vector3(0, 0.9f, 0);

        this.fieldPlayer = this.gameObject.AddComponent<FieldPlayer>();
        this.fieldPlayer.Init(PlayerType.Player, GameConstants.TeamType.Ally);
        this.fieldPlayer.playerNo = 0;
        // Alliance, name and guild are copied from PlayerController.inst, so that player must
        // already exist when this Awake runs.
        this.fieldPlayer.alliNo = PlayerController.inst.fieldPlayer.alliNo;
        this.fieldPlayer.playerName = PlayerController.inst.fieldPlayer.playerName;
        this.fieldPlayer.guildNo = PlayerController.inst.fieldPlayer.guildNo;

        this.Init();
    }

    protected override void Update()
    {
        if (!avatar)
        {
            base.Update();
            return;
        }

        // Sampled before the controller updates so that a change from attacking to idle within
        // this frame can be detected.
        bool is_attack = skillContoroler.isAttacking();

        this.skillContoroler.Update();
        this.attackCollisionManager.Update();
        
        // Fires only on the single frame the skill finishes, which starts one sheathe coroutine
        // per finished skill.
        if (is_attack && !skillContoroler.isAttacking())
        {
            this.AnimCrossFadeWrapper(this.GetSysMotion(FieldPlayerController.ActionAnimationType.Standby));
            this.sheatheCountStartTime = Time.time;
            this.sheatheTask = this.StartCoroutine(this.SheatheTask());
        }

        base.Update();
    }

    public override void DisplayStart(AvatarDisplay _avatar, Camera previewCamera)
    {
        this.skillContoroler.StopSkill();
        this.attackCollisionManager.Dispose();
        if (this.sheatheTask != null)
        {
            this.StopCoroutine(this.sheatheTask);
        }
        base.DisplayStart(_avatar, previewCamera);
    }
    
    public override void DestroyRequest()
    {
        // The listener is disabled before the base destroy request.
        this.audioListener.enabled = false;
        base.DestroyRequest();
    }

    public void StartSkill(SkillItemElement tSkill, byte chainType)
    {
        this.skillContoroler.StopSkill();
        this.attackCollisionManager.Dispose();
        if (this.sheatheTask != null)
        {
            this.StopCoroutine(this.sheatheTask);
        }
        // Clears any sheathe already in progress, so the new skill starts from an unsheathed
        // state.
        this.SheatheCancel();

        // If no element matches, nothing plays, although the previous skill has already been
        // stopped.
        SkillElement skill_element = GlobalResources.GLOBAL_RESOURCES.skillData.find(tSkill.charge0_normal_skill_id, this.equip_weapon_category, this.left_weapon_type);
        if (skill_element == null)
        {
            return;
        }
        
        this.skillContoroler.StartSkill(skill_element, chainType, null, this.transform.forward);
    }

    /// <summary>
    /// After three seconds the sheathe motion starts. Each frame the loop then hides each weapon
    /// and finally switches to standby once its offset from sheatheStartTime has passed. It ends
    /// when all three flags are set.
    /// </summary>
    private IEnumerator SheatheTask()
    {
        yield return new WaitForSeconds(3.0f);

        this.SheatheMotionPlay();

        while (!(this.isRightWeaponsheathe && this.isLeftWeaponsheathe && this.isSheathe))
        {
            if (!this.isRightWeaponsheathe && Time.time > this.sheatheStartTime + this.sheatheRightWeaponHideTime)
            {
                this.SheatheWeapon(true);
            }

            if (!this.isLeftWeaponsheathe && Time.time > this.sheatheStartTime + this.sheatheLeftWeaponHideTime)
            {
                this.SheatheWeapon(false);
            }

            if (!this.isSheathe && Time.time > this.sheatheStartTime + this.sheatheMotionLength)
            {
                this.isSheathe = true;
                this.isSheathMotion = false;
                this.AnimCrossFadeWrapper(this.GetSysMotion(FieldPlayerController.ActionAnimationType.Standby));
            }

            yield return null;
        }
    }
}
