/*
 * Locks the player's camera onto another player hit by the player's attacks. Start subscribes to
 * the attack hit event, which calls SetTarget to start the keep timer and reset the swipe total.
 * Each LateUpdate adds swipe input and checks the release conditions in IsTargetKept. It then
 * either aims the skill camera at the target and player, or clears the target and its name label.
 */
using UnityEngine;

public class TargetCameraWork : MonoBehaviour {
	//戦闘の終了、targetの撃破をトリガにtargetをnullにしなければならない	

	public float keepTimeLimit = 10.0f;		//この秒数以上当たり判定がない場合、targetを解除する
	public float keepDistanceLimit = 10.0f;	//この距離以上にtargetがなった場合、targetを解除する
	public float dragCancelThreashold = 0.01f;	//スワイプがこの値を上回ったならtargetを解除する

	private PlayerController	player;
	[HideInInspector]
	public FieldPlayerController	target;
	private float	restTime;		//対象解除までの残り時間
	private float	dragDist;		//ターゲット設定後のスワイプによる累積移動距離

	public bool isEnabled = true;

	public TargetCameraWork(){
	}

	void Start(){
		player = CommonUtilBase.FindUnityComponent<PlayerController>();
		player.attackCollisionManager.onHitEvent += onHitEvent;
	}

	public GameObject targetObject{
		get{ return (target != null ? target.gameObject : null); }
	}

	//updateはプレイヤーの更新後に走らせたい
	void LateUpdate(){
		if(!isEnabled){
			return;
		}

		//フレーム単位の加算
		Vector2 a = TouchButtonManager.GetAnalogData(1);
		// The swipe total grows every frame even with no target, and SetTarget resets it to zero,
		// so any swipe past the threshold after locking releases the target.
		dragDist += Mathf.Sqrt(a.x*a.x + a.y*a.y);
		if(float.IsNaN(dragDist)){
			// A NaN total is replaced by 5, which is above the default 0.01 threshold and so
			// releases the target.
			dragDist = 5f;
		}

		if(!IsTargetKept()){
			//ターゲットを初期化して終了
			//設定していたネームラベルの表記を次フレームにリセットする必要あり
			if(target != null)target.ReleaseTargetNameLabelMode();
			target = null;
			return;
		}

		//プレイヤーとターゲットに対して
		player.playerCamera.setSkillMode(target.transform.position,player.transform.position,10f);
	}

	private bool IsTargetKept(){
		//targetなしなら解除
		if(target == null){
			return false;
		}
		//targetが死んだら解除
		if(target.IsDead){
			return false;
		}

		//距離が離れたら解放
		if(Vector3.Distance(target.transform.position,player.transform.position) >= keepDistanceLimit){
			return false;
		}

		if(target.IsBlackList){
			return false;
		}

		//残り時間を減算し、無くなったら解放
		if(restTime > 0){
			restTime = restTime - Time.deltaTime;
			if(restTime <= 0){
				return false;
			}
		}

		//スワイプ量が基準値を超えているならば解放
		if(dragDist > dragCancelThreashold){
			return false;
		}

		if(player.IsDead){
			return false;
		}

		//対象が透明状態なら解除
		if(target.isHiding){
			return false;
		}

		return true;
	}

	private void onHitEvent(FieldPlayerController pl){
		// While a target is set, only hits on that same target get through, and they restart its
		// timer.
		if(target != null && target != pl)return;
		
		if(pl == player)return;
		if(!isEnabled)return;
		if(pl.IsBlackList)return;
		
		SetTarget(pl);
	}

	public void SetTarget(FieldPlayerController pl){
		target	= pl;

		target.SetTargetNameLabelMode();
		restTime = keepTimeLimit;
		dragDist = 0;
	}

	public void TargetInit(){
		if(target == null)return;

		target.ReleaseTargetNameLabelMode();
		target = null;
		restTime = 0;
		dragDist = 0;
	}
}
