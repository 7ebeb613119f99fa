using UnityEngine;
using UnityEngine.UI;


namespace UGUI
{
	/// <summary>
	/// タップ演出
	/// </summary>
	/// <remarks>
	/// 【注意】
	/// このスクリプトはAnimationで再生すると都合が悪いため、
	/// あえてこのスクリプトでAnimationをシミュレートしている。
	/// 下記以外は使用禁止。
	/// ・CommonTapEffect.prefabのイベント監視
	/// ・debug_Helperのデバッグ用タップ演出
	/// </remarks>
	public class TapEffect : MonoBehaviour
	{
		////====================================================================
		//// 定数メンバ
		
		/// <summary> タップ演出のアニメーション再生時 [sec] </summary>
		private const float TOUCH_EFF_TIME		= 0.3f;

		/// <summary> タップ演出のサイズ変動値[開始] </summary>
		private const float TOUCH_EFF_SIZE_FROM	= 0.55f;
		/// <summary> タップ演出のサイズ変動値[終了] </summary>
		private const float TOUCH_EFF_SIZE_TO	= 1.75f;

		/// <summary> タップ演出のアルファ変動値[開始] </summary>
		private const float TOUCH_EFF_ALP_FROM	= 1.00f;
		/// <summary> タップ演出のアルファ変動値[終了] </summary>
		private const float TOUCH_EFF_ALP_TO		= 0.15f;


		////====================================================================
		//// UI系メンバ
		
		/// <summary> イメージコンポーネント </summary>
		[SerializeField]
		private Image _tapImage;
		/// <summary> イメージコンポーネント </summary>
		private Image tapImage { get { return this._tapImage; } }


		////====================================================================
		//// ローカル変数

		/// <summary> タップ座標 </summary>
		private Vector2 tapPos = default(Vector2);
		/// <summary> スケール </summary>
		private Vector3 scale = default(Vector3);
	    /// <summary> カラー </summary>
	    private Color color = default(Color);
		/// <summary> 残り時間 </summary>
		private float remainTime { get; set; }


		////====================================================================
		//// タップエフェクトオブジェクト生成

		/// <summary>
		/// タップエフェクトオブジェクト生成
		/// </summary>
		public static TapEffect Create()
		{
			GameObject effectObject = UIUtil.CreateUI( "UI/Common/CommonTapEffect", UIManager.Layer.SYSTEM );
			return effectObject.GetComponent<TapEffect>();
		}


		////====================================================================
		//// 定期処理

		/// <summary>
		/// 更新(一定間隔毎)
		/// </summary>
		void Update()
		{
			// 演出画像が無ければ何もしない
			if( !this.tapImage ) return;

			// まだ演出を再生中なら
			if( this.tapImage.enabled )
			{
				// 演出を制御する
				this.Update_TapEffect();
				// A new tap is not looked for until the running ripple ends, so taps during it
				// make no ripple.
				return;
			}

			// 指定座標引数でタップが行われた際には、タップエフェクトオブジェクトの再利用を行うため、
			// 画像を一時的に非表示としておく。
			// ※以降のタップが行われない場合は、この状態でオブジェクトが残存する。
			// ※その場合、Destroyは行われない。
			//   (生成したときのみ削除⇒それ以外は後で感知したときに使うので再表示させる。)

			// 演出を再生する場合、タッチが始まったときのタップ座標を探す
			if( !TouchManager.GetTouchBegan( out this.tapPos ) ) return;

			// 見つかったなら演出開始
			this.Emit( this.tapPos );
		}


		////====================================================================
		//// タップエフェクト系処理

		/// <summary>
		/// 演出開始
		/// </summary>
		/// <param name="pos"> アンカー座標(ピクセル単位) </param>
		private void Emit( Vector2 pos )
		{
			// 初期化
			this.color = Color.white;
	        this.color.a = TOUCH_EFF_ALP_FROM;
			this.scale = new Vector3( TOUCH_EFF_SIZE_FROM, TOUCH_EFF_SIZE_FROM, 1.0f );

			// 親座標に対して指定座標を変換する。(変換に失敗したらここで終了)
			if( !RectTransformUtility.ScreenPointToLocalPointInRectangle( this.tapImage.transform.parent.RectTransform(), pos, null, out pos ) )
			{
				return;
			}
			
			// 演出を再生する
			this.tapImage.enabled = true;

			// 座標をセット
			this.tapImage.rectTransform.anchoredPosition = pos;

			// スケールをセット
			this.tapImage.rectTransform.localScale = this.scale;

			// 色をセット
			this.tapImage.color = this.color;

			// 演出時間をセット
			this.remainTime = TOUCH_EFF_TIME;
		}

		/// <summary>
		/// 演出更新
		/// </summary>
		private void Update_TapEffect()
		{
			// 演出の時間更新
			this.remainTime -= Time.deltaTime;

			// 指定タイムに達していなければ演出を進める
			if( this.remainTime > 0.0f )
			{
				// 進行率
				float rate = 1.0f - this.remainTime / TOUCH_EFF_TIME;
				rate = EaseCurve.ExpInOut( rate );

				// スケールを更新
				this.scale.x = this.scale.y = ( TOUCH_EFF_SIZE_TO - TOUCH_EFF_SIZE_FROM ) * rate + TOUCH_EFF_SIZE_FROM;
				this.tapImage.rectTransform.localScale = this.scale;

				// アルファを更新
				this.color.a = ( TOUCH_EFF_ALP_TO - TOUCH_EFF_ALP_FROM ) * rate + TOUCH_EFF_ALP_FROM;
				this.tapImage.color = this.color;
				return;
			}

			//--------------------------------
			// 指定タイムに達したので演出を終了させる

			// 演出画像を非表示にしておく
			this.tapImage.enabled = false;
		}


		////====================================================================
		//// ライフサイクル

		/// <summary>
		/// 非アクティブ時
		/// </summary>
		private void OnDisable()
		{
			// 演出画像を非表示にする
			this.tapImage.enabled = false;
		}


	}
}
