/*
 * Switch actions are components placed on the object that an action spawned. Each one carries its
 * switch id and undoes its action through ClearAction, and each subclass does this in its own way.
 * When the object is destroyed, OnDestroy reports the id to the scene's switch condition manager.
 * SwitchActionTimer sits on the same object and calls ClearAction once its rest time has passed.
 * SwitchActionArea is a separate box test for positions.
 */
using UnityEngine;
using System;

public abstract class ISwitchAction : MonoBehaviour {
	private int m_id = 0;
	public virtual int id {
		protected get {return m_id;}
		set {m_id = value;}
	}

	/// <summary>
	/// Unity's overloaded null check makes this false once the object has been destroyed.
	/// </summary>
	public virtual bool IsPlaying() {
		return (gameObject != null);
	}
	public virtual void ClearAction() {}

	/// <summary>
	/// This runs however the object ends, so the finish callback gets the id even when nothing
	/// called ClearAction.
	/// </summary>
	protected virtual void OnDestroy() {
		SceneManager.switchConditionManager.ActionFinishCallback(m_id);
	}
}

public class SwitchActionMessage : ISwitchAction {
	public override void ClearAction() {
		UILabel label = this.gameObject.GetComponent<UILabel>();
		if(label != null) {
			GainItemWindow.StartFadeOut(label);
		}
	}
}

public class SwitchActionBGM : ISwitchAction {
	private AudioClip m_old_bgm_clip;
	public AudioClip old_bgm_clip {set {m_old_bgm_clip = value;}}

	public override void ClearAction() {
		if(m_old_bgm_clip != null) {
			SoundManager.inst.BgmCrossFade(m_old_bgm_clip);
		}
		// The object exists only to hold this action, so it is destroyed once the fade back to the
		// old music has started.
		GameObject.Destroy(this.gameObject);
	}
}

public class SwitchActionSE : ISwitchAction {
	public override void ClearAction() {
		AudioSource se_controller = this.gameObject.GetComponent<AudioSource>();
		if(se_controller != null) {
			se_controller.Stop();
		}
	}
}

public class SwitchActionEffect : ISwitchAction {
	public override void ClearAction() {
		EffectController effect_controller = this.gameObject.GetComponent<EffectController>();
		if(effect_controller != null) {
			SceneManager.effectManager.RemoveEffect(effect_controller);
		}
	}
}

public class SwitchActionNPC : ISwitchAction {
	public override void ClearAction() {
		FieldPlayerController npc_controller = this.gameObject.GetComponent<FieldPlayerController>();
		if(npc_controller != null) {
			SceneManager.npcManager.DestroyNPC(npc_controller);
		}
	}
}

public class SwitchActionArea {
	private int m_switch_id = 0;
	public int switch_id {
		get {return m_switch_id;}
		set {m_switch_id = value;}
	}

	private Vector3 m_left_bottom;
	public Vector3 left_bottom {
		get {return m_left_bottom;}
		set {m_left_bottom = value;}
	}

	private Vector3 m_right_top;
	public Vector3 right_top {
		get {return m_right_top;}
		set {m_right_top = value;}
	}

	/// <summary>
	/// The bounds are inclusive on all three axes. With left_bottom (0,0,0) and right_top
	/// (10,5,10), the point (10,2,3) is inside and (10,6,3) is not.
	/// </summary>
	public bool InArea(Vector3 position) {
		return (m_left_bottom.x <= position.x && m_left_bottom.y <= position.y && m_left_bottom.z <= position.z &&
				m_right_top.x >= position.x && m_right_top.y >= position.y && m_right_top.z >= position.z);
	}
}

public class SwitchActionTimer : MonoBehaviour {
	private System.DateTime m_finish_time;

	/// <summary>
	/// Without this call, m_finish_time keeps DateTime's default, which is already in the past, so
	/// the first Update clears the action.
	/// </summary>
	public void SetRestTime(TimeSpan rest_time) {
		m_finish_time = DateTime.Now + rest_time;
	}

	void Update() {
		if(m_finish_time <= System.DateTime.Now) {
			ISwitchAction action = this.gameObject.GetComponent<ISwitchAction>();
			if(action != null) {
				action.ClearAction();
			}
		}
	}
}
