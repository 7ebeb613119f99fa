/*
 * Keeps which skill item each player has equipped on each UI button, loaded from XML into one
 * static instance. saveSkillInfo records a player's current buttons into the list, and
 * affectSkillInfo reads them back and passes them to the controller.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

public class GlobalConfigSettings
{
    public struct EquipedSkillInfo
    {
        [XmlAttribute]
        public int playerNo;
        [XmlAttribute]
        public int skillItemNo;
        [XmlAttribute]
        public int uiButtonIndex;

        public EquipedSkillInfo(int playerNo, SkillItemElement skillItem, int uiButtonIndex) : this()
        {
            this.playerNo = playerNo;
            skillItemNo = skillItem.skill_item_no;
            this.uiButtonIndex = uiButtonIndex;
        }
    }

    public static GlobalConfigSettings Inst;

    public List<EquipedSkillInfo> equipedSkillInfoS = new List<EquipedSkillInfo>();

    public static void Load()
    {
        // Inst stays null until Load runs, so call it before using Inst.
        Inst = CommonUtilBase.LoadFromXml<GlobalConfigSettings>(GlobalSettings.GlobalConfigSettingsFileName);
    }

    void save()
    {
    }

    public void affectSkillInfo(PlayerController playerctrl)
    {
        // uiButtonIndex is not read here, so the array holds only this player's saved items in
        // stored order.
        var skillItemNos = equipedSkillInfoS.FindAll(item => item.playerNo == playerctrl.fieldPlayer.playerNo).ConvertAll(item => item.skillItemNo).ToArray();

        playerctrl.SetSkillItem(-1, skillItemNos);
    }

    public void saveSkillInfo(PlayerController playerctrl)
    {
        // Dropping the player's earlier entries first stops repeated saves from duplicating them.
        equipedSkillInfoS.RemoveAll(item => item.playerNo == playerctrl.fieldPlayer.playerNo);

        for (int i = 0;
            i < playerctrl.skillButtonSkillItems.Length;
            i++)
        {
            // Empty buttons store no entry.
            if (playerctrl.skillButtonSkillItems[i] == null) continue;
            equipedSkillInfoS.Add(new EquipedSkillInfo(playerctrl.fieldPlayer.playerNo, playerctrl.skillButtonSkillItems[i], i));
        }

        save();
    }
}
