/*
 * Plays a random animation clip on the attached Animation every 5 to 15 seconds of fixed time,
 * then queues the default clip to return to. Start builds the list of clip names once. It skips
 * the default clip and any name passed to SetNpcElement, so exclusions only take effect if
 * SetNpcElement is called before Start. FixedUpdate picks from that list and schedules the next
 * action.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// NPCのアニメーションをランダムに再生させる
/// </summary>
public class NpcRandomAction : MonoBehaviour
{
	#region Private Members
	private float m_nextActionTime;
	private string[] m_actionMotionNames;
	/// <summary>
	/// Shared by every NPC using this script and created by whichever Start runs first.
	/// </summary>
	private static System.Random rnd = null;

	private string[] excludeMotionNames = null;
	#endregion


	void Start()
	{
		if (rnd == null)
		{
			rnd = new System.Random();
		}

		// このスクリプトがついているゲームオブジェクトのAnimationを取得する
		Animation animation = this.GetComponent<Animation>();

		// 次にアニメーションを再生する時間を決める
		float rndTime = (float)(rnd.NextDouble() * 10 + 5);
		m_nextActionTime = Time.fixedTime + rndTime;

		// このAnimationに登録してあるアニメーションのアニメーション名を取得する
		List<string> strList = new List<string>();
		if (animation != null)
		{
			var it = animation.GetEnumerator();
			while (it.MoveNext())
			{
				var state = it.Current as AnimationState;

				// 基本のアニメーションは登録しない
				if (state.name == animation.clip.name)
				{
					continue;
				}
				if(Array.Exists(excludeMotionNames,item => item == state.name))
				{
					continue;
				}
				strList.Add(state.name);
			}
		}
		m_actionMotionNames = strList.ToArray();
	}

	void FixedUpdate()
	{
		if (m_actionMotionNames.Length > 0)
		{
			if (Time.fixedTime > m_nextActionTime)
			{
				// 無造作にモーションを指定
				int motionNo = rnd.Next(m_actionMotionNames.Length);
				string actionName = m_actionMotionNames[motionNo];
				Animation ani = GetComponent<Animation>();
				ani.CrossFade(actionName);
				// The queued default clip brings the NPC back to its base pose once the random
				// action finishes.
				ani.CrossFadeQueued(ani.clip.name);

				// 次にアニメーションを再生する時間を決める
				float rndTime = (float)(rnd.NextDouble() * 10 + 5);
				// Adding the clip length starts the 5 to 15 second wait after the action ends. For
				// example, a 2-second clip and a draw of 7.5 put the next action 9.5 seconds
				// later.
				m_nextActionTime = Time.fixedTime + rndTime + ani[actionName].length;
			}
		}
	}

	public void SetNpcElement(params string[] obj)
	{
		excludeMotionNames = obj;
	}
}
