/*
 * Shows the current channel as "CH-<n>" in a corner label that starts hidden. Awake caches the
 * label and publishes the instance through the static inst. Start then subscribes a packet handler
 * to NetManager. That handler rewrites the label when an SMSG_OK response carries a channel and
 * hides the display on SMSG_WORLD_CHANNEL_INFO. OnDestroy removes the same handler, and Visible
 * can only show the display while the scene allows it.
 */
using UnityEngine;

public class ChannelDisp : MonoBehaviour
{
    private UILabel m_Label;
    private bool visible;
    public static ChannelDisp inst;
    private PacketRecieveHandler m_handle;
    public bool Visible
    {
        get
        {
            return visible;
        }
        set
        {
            // When the scene disallows channel display, the requested value is ignored and the
            // object stays hidden.
            if (!SceneManager.inst.IsChannelDisp)
            {
                visible = false;
                CommonUtilBase.SetActiveRecursively(gameObject, false);
                return;
            }
            visible = value;
            CommonUtilBase.SetActiveRecursively(gameObject, value);
        }
    }

    void Awake()
    {
        m_Label = transform.Find("Corner/Node/text_out_internalQueue").GetComponent<UILabel>();
        visible = false;
        ChannelDisp.inst = this;
    }

    void Start()
    {
        // The handler is stored in a field so OnDestroy can unsubscribe this exact delegate
        // instance.
        this.m_handle = delegate(PacketType paketType, ResponsePacket packet)
        {
            if (paketType == PacketType.SMSG_OK)
            {
                MobfieldInResponse mobfieldInResponse = (MobfieldInResponse)packet;
                // The SMSG_OK packet is read as a MobfieldInResponse, and the label changes only
                // when it carries a world channel.
                if (mobfieldInResponse.in_world_channel.HasValue)
                {
                    this.m_Label.text = "CH-" + mobfieldInResponse.in_world_channel;
                }
            }
            else if (paketType == PacketType.SMSG_WORLD_CHANNEL_INFO)
            {
                CommonUtilBase.SetActiveRecursively(this.gameObject, false);
            }
        };
        NetManager.inst.packetRecieveEvent += this.m_handle;
        // The display starts hidden, whatever packets arrive, until something sets Visible.
        CommonUtilBase.SetActiveRecursively(this.gameObject, false);
    }

    public void SetPos()
    {
        Transform joystick = GameObject.Find(GameConstants.STATIC_UI_ROOT_PATH + "UI_INTERFACES/dlg_virtualjoystick").transform;
        Vector3 joystickPos = joystick.localPosition;
        Vector3 joystickScale = joystick.localScale;
        // With a joystick scale x of 100 the offset is 50 + 200 = 250; with a label scale x of 20
        // the labelOffset is 40, so x = joystick x - 290, at the joystick's height.
        float joystickOffset = joystickScale.x * 0.5f + joystickScale.x * 2f;
        Vector3 localScale = this.m_Label.transform.localScale;
        float labelOffset = 4f * localScale.x / 2f;
        transform.localPosition = new Vector3(joystickPos.x - joystickOffset - labelOffset, joystickPos.y, -1f);
        base.transform.localScale = new Vector3(1f, 1f, 1f);
        this.m_Label.transform.localPosition = new Vector3(0f, 0f, 0f);
        VoiceChatStatus instance = VoiceChatStatus.Instance;
        instance.SetClassicUIPosition();
    }

    public void UpdateLabel()
    {
        // Reads the channel from NetManager rather than from a packet, so this can refresh the
        // label at any time.
        this.m_Label.text = "CH-" + NetManager.inst.channelNo;
    }

    void OnDestroy()
    {
        NetManager.inst.packetRecieveEvent -= this.m_handle;
    }
}
