/*
 * Keeps one shared manager for building weapons on a WvW control object. Create replaces the
 * instance, Init loads that object's menu entries from global resources, and CheckEnoughCrystal
 * compares costs against a crystal count set from outside.
 */
namespace WvWBuildWeapon
{
    using System.Collections.Generic;

    public class WvWBuildWeaponManager
    {
        public static WvWBuildWeaponManager inst;

        public WvWBuildWeaponManager() { }

        public WvWBuildWeaponMenu BuildMenu { get; set; }
        public int PossessionCrystal { get; set; }

        public List<WvWControlObjectMenuElement> buildWeaponList { get; protected set; }

        public int wvwObjID { get; protected set; }

        /// <summary>
        /// A previous instance is simply dropped, without clearing its list as Destroy does.
        /// </summary>
        public static WvWBuildWeaponManager Create()
        {
            if (inst != null)
            {
                inst = null;
            }

            inst = new WvWBuildWeaponManager();

            return inst;
        }

        public static void Destroy()
        {
            if (inst != null)
            {
                inst.buildWeaponList = null;
                inst = null;
            }
        }

        /// <summary>
        /// buildWeaponList stays null until this runs after Create.
        /// </summary>
        public void Init(int wvwObjID)
        {
            this.wvwObjID = wvwObjID;
            this.buildWeaponList = GlobalResources.GLOBAL_RESOURCES.wvwControlObjectMenuData.findMenuList(wvwObjID);
        }

        /// <summary>
        /// Equal amounts pass: needing 5 with 5 held returns true.
        /// </summary>
        public bool CheckEnoughCrystal(int needCrystal)
        {
            return needCrystal <= this.PossessionCrystal;
        }
    }
}
