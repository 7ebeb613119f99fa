/*
 * Shows the channel number, a four-digit clock and a battery slider on a UI panel. Start writes
 * the channel label once and refreshes the clock and battery immediately only when the channel
 * display is enabled. After that, Update refreshes both about once per second whether or not that
 * display is enabled.
 */
using System;
using UnityEngine;


public class PortraitSystemIcon : MonoBehaviour
{
	protected UILabel channelText
	{
		get
		{
			return this._channelText;
		}
	}

	private void Start()
	{
		this.m_time = 0f;
		this.channelText.text = "Ch." + NetManager.inst.channelNo;
		if (SceneManager.inst.IsChannelDisp)
		{
			this.UpdateTimeState();
			this.UpdateBatteryState();
		}
	}

	private void Update()
	{
		this.m_time += Time.deltaTime;
		if (this.m_time > this.m_interval)
		{
			// The counter is reset to zero rather than reduced by the interval, so any time past
			// the second is dropped and the refreshes drift slightly later.
			this.m_time = 0f;
			this.UpdateTimeState();
			this.UpdateBatteryState();
		}
	}

	private void UpdateTimeState()
	{
		this.SetTimeString(PluginUtil.GetTimeString());
	}

	private void UpdateBatteryState()
	{
		this.m_batteryPar = PluginUtil.GetBatteryPar();
		this.m_batterySlider.sliderValue = this.m_batteryPar;
	}

	/// <summary>
	/// Parses the plugin's time string and falls back to the current clock if parsing fails; for
	/// example, 14:07 sets the digit sprites to "1", "4", "0" and "7".
	/// </summary>
	private void SetTimeString(string timeString)
	{
		DateTime dateTime = DateTime.Now;
		if (!DateTime.TryParse(timeString, out dateTime))
		{
			dateTime = DateTime.Now;
		}
		int hour = dateTime.Hour;
		this.m_hour1.spriteName = (hour / 10).ToString();
		this.m_hour2.spriteName = (hour % 10).ToString();
		int minute = dateTime.Minute;
		this.m_minute1.spriteName = (minute / 10).ToString();
		this.m_minute2.spriteName = (minute % 10).ToString();
	}

	[SerializeField]
	private UILabel _channelText;

	[SerializeField]
	private UISprite m_hour1;

	[SerializeField]
	private UISprite m_hour2;

	[SerializeField]
	private UISprite m_minute1;

	[SerializeField]
	private UISprite m_minute2;

	[SerializeField]
	private UISlider m_batterySlider;

	private float m_batteryPar;

	private float m_time;

	private float m_interval = 1f;
}
