/*
 * Tracks a skill boost through the states none, boost and cool time, filling it from a server
 * packet and advancing it with a swappable update delegate. SetSkillBoostInfo stores the packet's
 * state, remaining times and skill list against Time.time, and keeps each skill's buff only if it
 * has one of three effect types. BoostUpdate and CoolUpdate run through the update delegate and
 * move to the next state once their remaining time reaches zero. Each change of state raises the
 * matching event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SkillBoost
{
	public class SkillBoostInfo
	{
		public SKILLBOOST_STATE state { get; protected set; }
		private float			boostTime;
		private float			coolTime;
		/// <summary>
		/// Time.time at which boostLimitTime and coolLimitTime were taken; the remaining-time
		/// getters measure elapsed time from here.
		/// </summary>
		private float			startTime;
		private float			boostLimitTime;
		private float			coolLimitTime;
		private List<int>		boostSkillIDList;

		private class skillBoostBuffList
		{
			public int				skillNo { get; set; }
			public BuffExElementList buffList { get; set; }
		}

		private List<skillBoostBuffList> boostSkillBuffList;
		public bool isSkillBoost { get { return state == SKILLBOOST_STATE.SKILLBOOST_BOOST; } }
		public bool isCoolTime { get { return state == SKILLBOOST_STATE.SKILLBOOST_COOL_TIME; } }
		public bool isNone { get { return state == SKILLBOOST_STATE.SKILLBOOST_NONE; } }


		/// <summary>
		/// SetUpdate replaces this delegate on each state change, so a cached copy stops advancing
		/// the state.
		/// </summary>
		public Action update { get; protected set; }
		public event Action changeBoostStateAction;
		public event Action changeCoolTimeStateAction;
		public event Action changeNoneStateAction;

		public SkillBoostInfo()
		{
			state = SKILLBOOST_STATE.SKILLBOOST_NONE;
			startTime = 0f;
			boostLimitTime = 0f;
			coolLimitTime = 0f;
			boostSkillIDList = null;
			boostSkillBuffList = new List<skillBoostBuffList>();
			// Each event starts with a no-op handler, so SetUpdate can invoke it without a null
			// check.
			changeBoostStateAction = new Action(() => { });
			changeCoolTimeStateAction = new Action(() => { });
			changeNoneStateAction = new Action(() => { });

			SetUpdate(SKILLBOOST_STATE.SKILLBOOST_NONE);
		}

		public void SetSkillBoostInfo(SkillBoostInfoResponsePacket info)
		{
			// SetUpdate and its event run only on a real change of state, but the timing values
			// are refreshed on every packet.
			if (state != info.SkillBoostState) {
				state = info.SkillBoostState;
				SetUpdate(info.SkillBoostState);
			}

			startTime = Time.time;
			boostLimitTime = info.RemainingEnableTime;
			coolLimitTime = info.RemainingCoolTime;
			boostSkillIDList = info.SkillNoList;

			if (boostSkillBuffList.Count > 0)
				boostSkillBuffList.Clear();

			boostSkillBuffList = GetBuffList(info.SkillNoList);

			boostTime = info.EnableTime;
			coolTime = info.CoolTime;
		}

		public void ResetSkillBoostInfo()
		{
			state = SKILLBOOST_STATE.SKILLBOOST_NONE;
			startTime = 0f;
			boostLimitTime = 0f;
			coolLimitTime = 0f;
			boostSkillIDList = null;
			boostSkillBuffList = new List<skillBoostBuffList>();
			// Replacing the events drops every subscriber, so handlers must subscribe again after
			// a reset.
			changeBoostStateAction = new Action(() => { });
			changeCoolTimeStateAction = new Action(() => { });
			changeNoneStateAction = new Action(() => { });
			SetUpdate(SKILLBOOST_STATE.SKILLBOOST_NONE);
		}

		private List<skillBoostBuffList> GetBuffList(List<int> boostSkillList)
		{
			List<skillBoostBuffList> rt = new List<skillBoostBuffList>();

			int index = 0;

			while (index < boostSkillList.Count)
			{
				// Skills whose buff fails CheckBuffEffect are left out, so CheckBuffEnable returns
				// false for them.
				int buffNo = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(boostSkillList[index]).skillboost_buff_id;

				BuffExElementList elementInfo = GlobalResources.GLOBAL_RESOURCES.buffExData.find(buffNo);

				if(CheckBuffEffect(elementInfo))
				{
					skillBoostBuffList getInfo = new skillBoostBuffList();
					getInfo.skillNo = boostSkillList[index];
					getInfo.buffList = elementInfo;
					rt.Add(getInfo);
				}

				index++;
			}

			return rt;
		}

		/// <summary>
		/// Returns true on the first element whose effect type is 28, 29 or 30, and false for an
		/// empty list.
		/// </summary>
		private bool CheckBuffEffect(BuffExElementList buffList)
		{
			BuffExElement.BuffExEffectType type;

			for (int i = 0; i < buffList.list.Count; i++)
			{
				type = (BuffExElement.BuffExEffectType)buffList.list[i].effect_type;

				switch (type)
				{
					case BuffExElement.BuffExEffectType.TYPE_28:
					case BuffExElement.BuffExEffectType.TYPE_29:
					case BuffExElement.BuffExEffectType.TYPE_30:
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// dst gets the first element of the requested type, or null; it is not called when the
		/// skill has no stored buff.
		/// </summary>
		public bool CheckBuffEnable(Action<BuffExElement> dst, int skillNo, BuffExElement.BuffExEffectType checkBuffType)
		{
			if (dst == null)
				dst = res => { };

			skillBoostBuffList listInfo = boostSkillBuffList.Find(check => check.skillNo == skillNo);

			if (listInfo == null)
				return false;

			BuffExElement res = listInfo.buffList.list.Find(check => check.effect_type == (byte)checkBuffType);

			dst(res);

			return res != null;
		}

		/// <summary>
		/// An element matches if its type equals any of the given types; dst gets all matches,
		/// possibly an empty list.
		/// </summary>
		public bool CheckBuffEnable(Action<List<BuffExElement>> dst, int skillNo, params BuffExElement.BuffExEffectType[] checkBuffType)
		{
			if (dst == null)
				dst = res => { };

			skillBoostBuffList listInfo = boostSkillBuffList.Find(check => check.skillNo == skillNo);

			if (listInfo == null)
				return false;

			List<BuffExElement> res = listInfo.buffList.list.FindAll(check =>
			{
				for(int i = 0; i < checkBuffType.Length; i++)
				{
					if(check.effect_type == (byte)checkBuffType[i])
						return true;
				}

				return false;
			});

			dst(res);

			return res.Count > 0;
		}

		public float GetStartTime()
		{
			return startTime;
		}

		public float GetBoostLimitTime()
		{
			// Example: boostLimitTime 10, startTime 100, Time.time 104 gives 6; the value goes
			// negative once the boost has run out.
			return boostLimitTime - (Time.time - startTime);
		}

		public float GetBoostLimitRatio()
		{
			return GetBoostLimitTime() / boostTime;
		}

		public float GetBoostStartTime()
		{
			// Example: boostTime 30, boostLimitTime 10, startTime 100 gives 80, the moment the
			// full boost began.
			return startTime - (boostTime - boostLimitTime);
		}

		public float GetCoolLimitTime()
		{
			return coolLimitTime - (Time.time - startTime);
		}

		public float GetCoolLimitTimeRatio()
		{
			return GetCoolLimitTime() / coolTime;
		}

		public float GetCoolStartTime()
		{
			return startTime - (coolTime - coolLimitTime);
		}

		public float GetCoolEndTime()
		{
			return startTime + coolLimitTime;
		}

		private void SetUpdate(SKILLBOOST_STATE state)
		{
			if (state == SKILLBOOST_STATE.SKILLBOOST_NONE)
			{
				update = new Action(() => { });
				changeNoneStateAction();
			}
			else if(state == SKILLBOOST_STATE.SKILLBOOST_BOOST)
			{
				update = new Action(BoostUpdate);
				changeBoostStateAction();
			}
			else if(state == SKILLBOOST_STATE.SKILLBOOST_COOL_TIME)
			{
				update = new Action(CoolUpdate);
				changeCoolTimeStateAction();
			}
		}

		private void BoostUpdate()
		{
			float limitTime = GetBoostLimitTime();

			if(limitTime <= 0f)
			{
				startTime = Time.time;
				// limitTime is zero or negative here, so the frame's overshoot is taken off the
				// cool time. For example, 0.2 past expiry turns 20 into 19.8, counted from the new
				// startTime.
				coolLimitTime += limitTime;
				state = SKILLBOOST_STATE.SKILLBOOST_COOL_TIME;
				SetUpdate(SKILLBOOST_STATE.SKILLBOOST_COOL_TIME);
			}
		}

		private void CoolUpdate()
		{
			float limitTime = GetCoolLimitTime();

			if (limitTime <= 0f)
			{
				state = SKILLBOOST_STATE.SKILLBOOST_NONE;
				SetUpdate(SKILLBOOST_STATE.SKILLBOOST_NONE);
			}
		}

		public bool CheckSkillBoostTarget(int checkSkillID)
		{
			// boostSkillIDList is null until SetSkillBoostInfo runs after construction or reset,
			// so this call needs a packet first.
			return boostSkillIDList.Contains(checkSkillID);
		}
	}
}
