/*
 * Sets the button's label from the string table on Awake, and destroys the button's GameObject
 * when any of three ignore flags is set.
 */
using UnityEngine;

public class MyPageButton : MonoBehaviour
{
    [SerializeField]
    UILabel MypageLabel;

    void Awake()
    {
        if (MypageLabel != null)
        {
            MypageLabel.text = StringTable.GetStringTable(StringTable.TableData.Data_TitleTopButton_1);
		}

		if( AcShopManager.ignore_ac_shop || TitleWindowExec.IgnoreAvabelSettingIgnoreButton || AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop )
		{
			Destroy(this.gameObject);
		}
    }
}
