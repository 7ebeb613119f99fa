 /*
  * Drives a status overlay that shows the device clock as four digit sprites and the battery level
  * on a slider. Awake publishes the instance through inst and caches components. Start positions
  * the panel, hides it and draws both readings once. Update then refreshes the clock every 30
  * seconds and the battery every 60 seconds of unscaled time, so a timeScale of zero does not stop
  * it. Entering application pause redraws both readings and restarts both intervals.
  */
 using UnityEngine;
using System;
public class SystemIcon : MonoBehaviour
{ 
	public static SystemIcon inst = null;

	/// <summary>
	/// This reads activeInHierarchy, so it reports false while a parent is inactive, even after it
	/// has been set to true.
	/// </summary>
	public bool Visible { get { return this.gameObject.activeInHierarchy; } set { this.gameObject.SetActive(value); } }

	const string TYPE_ENEMY_DAMAGE_PATH = "";

    [SerializeField]
	GameObject m_timeLabelObject;
    [SerializeField]
    GameObject m_batterySliderObject;
    [SerializeField]
    GameObject m_attachObject;

    [SerializeField]
    GameObject m_timePanelObject;
   
    UISprite m_hour1, m_hour2, m_minute1, m_minute2;
    UILabel m_timeLabel;
    string m_timeString = string.Empty;

    //最終更新時間
    float m_interval =  30;

    //バッテリー更新
    float m_batteryPar;
    UISlider m_batterySlider;


    void Awake()
    {
        inst = this;

        m_timeLabel = m_timeLabelObject.GetComponent <UILabel>();
        m_batterySlider = m_batterySliderObject.GetComponent <UISlider>();
        
       InitTimePanel();
    }
    void Start()
    {
        m_PrevUpdateTime = 0;
        SettingPosition();
        Visible = false;

        UpdateTimeState();
        UpdateBatteryState();

    }
    /// <summary>
    /// 更新
    /// </summary>
    float m_PrevUpdateTime;
    float batteryPrevUpdateTime;

    /// <summary>
    /// batteryPrevUpdateTime starts at 0, so the first periodic battery read waits until
    /// unscaledTime passes 60.
    /// </summary>
    float batteryInterval = 60;
    void Update()
    {
        if (Time.unscaledTime - m_PrevUpdateTime > m_interval)
        {
            UpdateTimeState();
            m_PrevUpdateTime = Time.unscaledTime;
        }

        if (Time.unscaledTime - batteryPrevUpdateTime > batteryInterval)
        {
            UpdateBatteryState();
            batteryPrevUpdateTime = Time.unscaledTime;
        }
    }
    /// <summary>
    /// ステータス更新
    /// </summary>
    void UpdateTimeState()
    {
        SetTimeString();
    }
    void UpdateBatteryState()
    {
        // The value from PluginUtil goes to the slider without any scaling.
        m_batteryPar = PluginUtil.GetBatteryPar();
        m_batterySlider.sliderValue = m_batteryPar;
    }

    protected virtual void SettingPosition()
    {
        Vector3 position = Vector3.zero;

        // 攻略中画面の制作者情報が表示されたら移動する
        if (m_attachObject != null)
        { 
            // With an attached object, the panel sits left of centre by 17% of the root width: a
            // width of 1280 gives x = -217.6. Otherwise it is placed 315 units in from the right
            // half-width: 640 - 315 = 325. In both cases y is 48% of the height, and z is one less
            // than the current local z.
            position.x = -( GameSystemBase.UIRootWidth * 0.17f);
            position.y = (GameSystemBase.UIRootHeight * 0.48f);
            position.z = transform.localPosition.z - 1;
        }
        else
        { 
            position.x = (GameSystemBase.UIRootWidth * 0.5f) - 315;
            position.y = (GameSystemBase.UIRootHeight * 0.48f);
            position.z = transform.localPosition.z - 1;
        }
        transform.localPosition = position;
        // ChannelDisp is repositioned only after this transform has moved.
        ChannelDisp.inst.SetPos();
    }

    void InitTimePanel()
    {
        // Children named exactly hour1, hour2, minute1 and minute2 must exist under the time panel
        // for these lookups to succeed.
        m_hour1 = m_timePanelObject.transform.Find("hour1").GetComponent<UISprite>();
        m_hour2 = m_timePanelObject.transform.Find("hour2").GetComponent<UISprite>();
        m_minute1 = m_timePanelObject.transform.Find("minute1").GetComponent<UISprite>();
        m_minute2 = m_timePanelObject.transform.Find("minute2").GetComponent<UISprite>();

    }
    
    void SetTimeString()
    {
        System.DateTime dt = DateTime.Now;
        int hour = dt.Hour;
        int minute = dt.Minute;

        // Each field is split into tens and units digits, and each digit character is used
        // directly as a sprite name. A local time of 9:05 gives 0, 9, 0, 5.
        m_hour1.spriteName = GetNumSpriteName((hour / 10).ToString()[0]);
        m_hour2.spriteName = GetNumSpriteName((hour % 10).ToString()[0]);
        m_minute1.spriteName = GetNumSpriteName((minute / 10).ToString()[0]);
        m_minute2.spriteName = GetNumSpriteName((minute % 10).ToString()[0]);
    }

    private string GetNumSpriteName(char numString)
    {
        // Turns the digit character into a one-character string.
        string spriteName = string.Empty; ;
        spriteName = spriteName + numString;
        return spriteName;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Only entering pause does this work. Resetting both timestamps makes Update wait a full
        // interval from this moment.
        if (pauseStatus == true)
        {
            m_PrevUpdateTime = Time.unscaledTime;
            UpdateTimeState();
            UpdateBatteryState();
            batteryPrevUpdateTime = Time.unscaledTime;
        }
    }
}
