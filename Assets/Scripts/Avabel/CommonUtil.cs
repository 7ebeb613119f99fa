/*
 * Holds static helpers: a first-login flag kept in PlayerPrefs, and a check of whether an NPC
 * number appears in a comma-separated constant list.
 */
using System;

namespace Avabel
{
    public static class CommonUtil
    {
        // 一回目のログインしか通っていない時に値判定するための判定用メンバ
        public static bool? _isFirstLogin;

        public static bool isFirstLogin
        {
            get
            {
                // The key is read once per session: any stored value other than 1 means first
                // login, and the setter then stores 1, so this session keeps true while later
                // launches read false.
                if (_isFirstLogin == null)
                {
                    _isFirstLogin = global::UnityEngine.PlayerPrefs.GetInt("Flogin", 0) != 1;
                    if (_isFirstLogin.Value)
                        isFirstLogin = true;
                }
                return _isFirstLogin.Value;
            }
            private set
            {
                global::UnityEngine.PlayerPrefs.SetInt("Flogin", value ? 1 : 0);
            }
        }

        public static bool isNeedGarnorexAccountNPC(int npcNo)
        {
            var asIdNpcValueList = global::GlobalResources.GLOBAL_RESOURCES.constData.Find("AS.TALK_NPC");
            if (asIdNpcValueList == null)
                return false;
            if (asIdNpcValueList.value.Length <= 0)
                return false;
            var splitArray = asIdNpcValueList.value[0].Split(new string[] {","}, StringSplitOptions.RemoveEmptyEntries);
             if(splitArray.Length <= 0)
                 return false;
             var findNo = npcNo.ToString();
             // The NPC number is matched as an exact string against its decimal form, so a list
             // "3,12,40" with npcNo 12 gives true.
             return Array.Exists(splitArray, item => item == findNo);
        }

    }
}
