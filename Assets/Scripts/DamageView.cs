/*
 * Shows floating damage and heal numbers as pooled DamageSprites objects. Start sets the static
 * inst, creates the active list and measures the digit sprites. AddHitDamage picks sprite names,
 * may delay the start time or evict the oldest entry, then takes an object from the static pool
 * and appends it. Update advances active entries and recycles finished ones, filling the pool once
 * during a fade. DestroyDamageSprites empties both collections so the pool can be rebuilt.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
//---------------------------------------------------
//  ƒ_ƒ[ƒW•\Ž¦
//---------------------------------------------------
public class DamageView : MonoBehaviour
{
	/// <summary>
	/// Digit sprite name prefixes, one per DamageType; the chosen one is passed to
	/// SetDamageSprites.
	/// </summary>
	private const string TYPE_ENEMY_DAMAGE_PATH = "num_w_";
	private const string TYPE_OWN_DAMAGE_PATH = "num_r_";
	private const string TYPE_HEAL_PATH = "num_g_";
	private const string TYPE_ELEMENT_DAMAGE_PATH = "num_gr_";
	private const string CRITICAL_DAMAGE_SPRITE_NAME = "critical_a";
	private const string CRITICAL_HEAL_SPRITE_NAME = "critical_b";
	private const string DAMAGESPRITES_POOL_NAME = "DamageSpritesPool";
	
	public enum DamageType
	{
		EnemyDamage	= 0,
		OwnDamage	= 1,
		Heal		= 2,
		ElementDamage	= 3,
	}
	/// <summary>
	/// Set by the first DamageView whose Start runs; later instances leave it unchanged.
	/// </summary>
	public static DamageView	inst;

	/// <summary>
	/// Copied into commonElements by SetCommonElements, so changing these after Start does not
	/// reach it.
	/// </summary>
	float DAMAGE_SPRITE_SCALE	= 2.0f;		// ƒ_[ƒWƒTƒCƒY
	int NUMBER_MARGIN			= 1;		// ”Žš‚ÌŠÔŠu
	float DAMAGE_VIEW_TIME		= 0.8f;		// ƒ_[ƒW•\Ž¦ŽžŠÔ
	int layerNum;
	//-----------------------------------------------
	//  --- –ˆ‰ñˆê“S‚Ì‚Å‚ÍŽæ“¾•s—v‚Èî•ñ ---
	//-----------------------------------------------
	public class CommonElements
	{
		public int		dmgNumSpriteW;				// ”Žš‰æ‘œˆê–‡‚Ì•
		public int		dmgNumSpriteH;				// ”Žš‰æ‘œˆê–‡‚Ì‚‚³
		public Vector2[]	numSptOrgSizes;		// ”Žš‚ÌŒ³‚Ì‚‚³
		public float	dmgSpriteScale;				// ƒ_[ƒWƒTƒCƒY
		public int		numMargin;					// ”Žš‚ÌŠÔŠu
		public float	dmgViewTime;				// ƒ_[ƒW•\Ž¦ŽžŠÔ
	}
	/// <summary>
	/// Built once in SetCommonElements and handed to every SetDamageSprites call, so all entries
	/// share one instance.
	/// </summary>
	private CommonElements commonElements;

	//-----------------------------------------------
	//  --- ƒ_ƒ[ƒW•\Ž¦ ---
	//-----------------------------------------------
	void Start()
	{
		if (inst == null)
		{
			inst = this;	// Ž©•ª‚Ì—v‘f‚ÍŒÄ‚Ño‚³‚ê‚éŽž‚ª–³‚¢‚½‚ßSwake‚Å‚È‚¯‚ê‚ÎinitŽž“_‚Åundefined‚É‚È‚é
		}

		dmgSpritesList = new List<DamageSprites> ();
		
		layerNum = LayerMask.NameToLayer( "GUI" );
		SetCommonElements();
	}
	//-----------------------------------------------
	//  --- ’P‘ÌN‚É•K—v‚ÈŠî–{—v‘f‚ðŽæ“¾ ---
	//-----------------------------------------------
	void SetCommonElements()
	{
		commonElements = new CommonElements();
		// The loop reuses DMG_SPRITES_POOL_MAX, which is 10, as the number of digit sprites,
		// reading num_w_0 to num_w_9.
		commonElements.numSptOrgSizes = new Vector2[DMG_SPRITES_POOL_MAX];
		for (int i = 0; i < DMG_SPRITES_POOL_MAX; i++)
		{
			// A temporary sprite is created only to read its local scale and is destroyed at once;
			// sprite 0 also sets the single digit width and height.
			UISprite numSpt = UIUtil.CreateUISprite( atlas, "num_w_" + i, null, "get one sprite" + i );
			commonElements.numSptOrgSizes[i] = new Vector2(	(int)numSpt.transform.localScale.x,
																(int)numSpt.transform.localScale.y );
			if (i == 0)
			{
				commonElements.dmgNumSpriteW = (int)commonElements.numSptOrgSizes[i].x;
				commonElements.dmgNumSpriteH = (int)commonElements.numSptOrgSizes[i].y;
			}
			GameObject.Destroy( numSpt.gameObject );
		}

		commonElements.dmgSpriteScale	= DAMAGE_SPRITE_SCALE;
		commonElements.numMargin		= NUMBER_MARGIN;
		commonElements.dmgViewTime		= DAMAGE_VIEW_TIME;
	}
	//-----------------------------------------------
	//  --- ƒ_ƒ[ƒW”­¶ ---
	//-----------------------------------------------
	public void AddHitDamage( int dmg, Vector3 pos, DamageType dmgType, bool isCritical, Color color, float scale, SeatNo seatNo, SeatNo ownerSeatNo )
	{
		float startTime = 0.0f;
		bool isSameSeatFound = false;
		bool isReleaseOldest = true;
		// For enemy or element damage with 10 or more active entries, the newest entry on the same
		// seat decides eviction: the oldest is released only if that entry started under 0.08
		// seconds ago. Example: 0.05 s old evicts; 0.2 s old evicts nothing, so the list grows
		// past 10 and startTime is passed on as 0.
		if ((dmgType == DamageType.EnemyDamage || dmgType == DamageType.ElementDamage) && dmgSpritesList.Count >= DMG_SPRITES_POOL_MAX)
		{
			for (int i = dmgSpritesList.Count - 1; i >= 0; i--)
			{
				DamageSprites target = dmgSpritesList[i];
				if (seatNo == target.SeatNo)
				{
					isSameSeatFound = true;
					isReleaseOldest = (Time.time - target.StartTime < 0.08f);
					break;
				}
			}
		}

		// Otherwise the entry starts now, unless a newer entry with the same owner and seat
		// started under 0.17 s earlier; then it starts 0.17 s after that one. Example: match at
		// 10.00 s, now 10.05 s, start 10.17 s.
		if (!isSameSeatFound)
		{
			startTime = Time.time;
			for (int i = dmgSpritesList.Count - 1; i >= 0; i--)
			{
				DamageSprites target = dmgSpritesList[i];
				if (ownerSeatNo == target.OwnerSeatNo && seatNo == target.SeatNo && startTime - target.StartTime < 0.17f)
				{
					startTime = target.StartTime + 0.17f;
					break;
				}
			}
		}

		// Index 0 is the earliest added entry; it is cleaned up and queued for reuse.
		if (isReleaseOldest && dmgSpritesList.Count >= DMG_SPRITES_POOL_MAX)
		{
			dmgSpritesList[0].Destroy();
			aDamageSpritesPool.Enqueue( dmgSpritesList[0] );
			dmgSpritesList.RemoveAt( 0 );
		}

		string numSptName = string.Empty;	// ƒ_ƒ[ƒW”Žš‰æ‘œ
		switch(dmgType)
		{
		case DamageType.EnemyDamage:	numSptName = TYPE_ENEMY_DAMAGE_PATH;	break;
		case DamageType.OwnDamage:		numSptName = TYPE_OWN_DAMAGE_PATH;		break;
		case DamageType.Heal:			numSptName = TYPE_HEAL_PATH;			break;
		case DamageType.ElementDamage:	numSptName = TYPE_ELEMENT_DAMAGE_PATH;	break;
		}

		string critSptName = string.Empty;	// ƒNƒŠƒeƒBƒJƒ‹‰æ‘œ
		if (isCritical)
		{
			if (dmgType == DamageType.Heal)
			{
				critSptName = CRITICAL_HEAL_SPRITE_NAME;
			}
			else
			{
				critSptName = CRITICAL_DAMAGE_SPRITE_NAME;
			}
		}

		dmgSpritesList.Add( GetPoolDamageSprites( dmg, pos, startTime, numSptName, isCritical, critSptName, color, scale, seatNo, ownerSeatNo ) );
	}
	//-----------------------------------------------
	//  --- ƒ_ƒ[ƒW•\Ž¦—v‘f‚ÌXV ---
	//-----------------------------------------------
	void Update()
	{
		// During a fade no entry is advanced, and the first such frame fills the pool;
		// isPoolCreate stays set until DestroyDamageSprites clears it.
		if ( FadeView.inst != null && FadeView.inst.IsFading )
		{
			if (!isPoolCreate)
			{
				isPoolCreate = true;
				CreatePool();
			}
			return;
		}

		for (int i = 0; i < dmgSpritesList.Count; ++i)
		{
			if ( dmgSpritesList[i] == null )
			{
				continue;
			}
			// A false return marks the entry finished: it is deactivated and queued, or destroyed
			// when queuing would take the pool above 10.
			if ( !dmgSpritesList[i].UpdateSprites() )
			{
				dmgSpritesList[i].Destroy();
				GameObject numSptHolderGO = dmgSpritesList[i].gameObject;
				numSptHolderGO.SetActive( false );
				if (aDamageSpritesPool.Count + 1 > DMG_SPRITES_POOL_MAX)
				{
					Destroy( numSptHolderGO );
				}
				else
				{
					aDamageSpritesPool.Enqueue( dmgSpritesList[i] );
				}
				
				dmgSpritesList.RemoveAt(i);
			}
		}
	}
	//-----------------------------------------------
	//  --- ƒ_ƒ[ƒW•\Ž¦—v‘f‚Ì”jŠü ---
	//-----------------------------------------------
	public void DestroyDamageSprites()
	{
		for (int i = 0; i < dmgSpritesList.Count; i++)
		{
			if (dmgSpritesList[i] != null)
			{
				dmgSpritesList[i].Destroy();
			}
		}
		dmgSpritesList.Clear();
		
		DamageSprites dmgSpritesPoolWork;
		// Pooled objects are destroyed rather than kept, and clearing isPoolCreate lets the next
		// fade refill the pool.
		while (aDamageSpritesPool.Count > 0)
		{
			dmgSpritesPoolWork = aDamageSpritesPool.Dequeue();
			if (dmgSpritesPoolWork != null)
			{
				Destroy( dmgSpritesPoolWork.gameObject );
			}
		}
		aDamageSpritesPool.Clear();
		
		isPoolCreate = false;
	}
	//-----------------------------------------------
	//  --- DamageSpritesƒvü¶¬ ---
	//-----------------------------------------------
	private static Queue<DamageSprites> aDamageSpritesPool = new Queue<DamageSprites>();
	/// <summary>
	/// The pool above is static, so every DamageView instance shares it and it outlives any one of
	/// them.
	/// </summary>
	private const int DMG_SPRITES_POOL_MAX = 10;
	
	private List<DamageSprites> dmgSpritesList;
	private bool isPoolCreate;
	
	private void CreatePool()
	{
		aDamageSpritesPool.Clear();
		aDamageSpritesPool.TrimExcess();
		for (int i = 0; i < DMG_SPRITES_POOL_MAX; i++)
		{
			aDamageSpritesPool.Enqueue( CreateDamageSprites() );
		}
	}
	private DamageSprites CreateDamageSprites()
	{
		// Each pooled object gets its own UIPanel, sits under GameSystemBase.AnchorBottomLeft on
		// the GUI layer, prepares its own sprites and starts inactive.
		DamageSprites aDamageSprites = new GameObject(DAMAGESPRITES_POOL_NAME).AddComponent<DamageSprites>();
		aDamageSprites.gameObject.AddComponent<UIPanel>();
		aDamageSprites.transform.parent			= GameSystemBase.AnchorBottomLeft.transform;
		aDamageSprites.gameObject.layer			= layerNum;
		aDamageSprites.CreatePool();
		aDamageSprites.gameObject.SetActive		(false);

		return aDamageSprites;
	}
	private DamageSprites GetPoolDamageSprites( int dmg, Vector3 pos, float startTime, string numSptName, bool isCritical, string critSptName, Color color, float scale, SeatNo seatNo, SeatNo ownerSeatNo )
	{
		DamageSprites aDamageSprites;
		// An empty pool falls back to building a new object.
		if (aDamageSpritesPool.Count > 0)
		{
			aDamageSprites = aDamageSpritesPool.Dequeue();
			aDamageSprites.gameObject.SetActive	(true);
		}
		else
		{
			aDamageSprites = CreateDamageSprites();
		}
		aDamageSprites.SetDamageSprites(	dmg, pos, startTime, numSptName, isCritical, critSptName, color, scale, seatNo, ownerSeatNo, atlas, commonElements );

		return aDamageSprites;
	}
	public UIAtlas					atlas;
}
