/*
 * Holds inspector-set test occupation entries and copies one entry's sex and part names onto an
 * AvatarDisplay. The object is kept alive across scene loads.
 */
using UnityEngine;

public class DebugSettings : MonoBehaviour {
	[System.Serializable]
	public class ProtoTestOccupationData {
		public int		row;
		public int		column;
		public int		sex;
		public string	name;
		public string	faceName;
		public string	hairName;
		public string	topName;
		public string	bottomName;
		public string	weaponName;
		public int		attackId;
		public int		skillIdA;
		public int		skillIdB;
		public int		slillIdC;
	}

	public ProtoTestOccupationData[]					protoTestOccupationDataS;

	public DebugSettings(){
	}

	void Awake(){
		// Keeps this object across scene changes so its configured entries persist.
		DontDestroyOnLoad(this.gameObject);
	}

	public void CreateOccupationAvatarTest(AvatarDisplay avaDisp, ProtoTestOccupationData data){
		avaDisp.sex_no			= data.sex;
		// Each part name becomes an id through AvatarDisplay.PartIdFromName; the attack and skill
		// ids are not applied here.
		avaDisp.face_id			= AvatarDisplay.PartIdFromName(data.faceName);
		avaDisp.hair_id			= AvatarDisplay.PartIdFromName(data.hairName);
		avaDisp.tops_id			= AvatarDisplay.PartIdFromName(data.topName);
		avaDisp.bottoms_id		= AvatarDisplay.PartIdFromName(data.bottomName);
		avaDisp.rightweapon_id	= AvatarDisplay.PartIdFromName(data.weaponName);
	}
}
