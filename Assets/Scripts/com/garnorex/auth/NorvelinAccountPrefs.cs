/*
 * Keeps game credentials and WeChat identifiers in one PlayerPrefs entry as JSON, with each field
 * encrypted by CryptUtility. AccountData loads that entry into an in-memory NorvelinAccountPrefs
 * when it is constructed. The getters decrypt a field on every read. Each Save method encrypts one
 * field and then rewrites the whole entry. ResetAccountData clears only memory, while
 * CleanLocalAccountData also overwrites the stored entry with empty fields.
 */
using com.garnorex.auth;
using System.Text;
using UnityEngine;

namespace com.garnorex.auth
{
    /// <summary>
    /// 网络OGMA相关账号数据
    /// </summary>
    public class NorvelinAccountPrefs
    {
        /// <summary>
        /// 游戏用户名 加密
        /// </summary>
        public string   m_sNorvelinUserName;

        /// <summary>
        /// 游戏用户密码 加密
        /// </summary>
        public string   m_sNorvelinPassword;

        /// <summary>
        /// 微信 OpenID 加密
        /// </summary>
        public string   m_sWechatOpenID;

        /// <summary>
        /// 微信 昵称 加密
        /// </summary>
        public string   m_sWechatNickname;
    }

    /// <summary>
    /// Every member reads m_AccountPrefs without a null check. The constructor and ReadAccountData
    /// keep it non-null because they reset it before loading, and they replace it only with a
    /// non-null result.
    /// </summary>
    public class AccountData
    {
        //键
        private const string PREFS_KEY = "NorvelinAccountPrefs";

        //逻辑存储内存
        private NorvelinAccountPrefs m_AccountPrefs;

        public AccountData()
        {
            // 尝试读取
            ReadAccountData();

            // 没有的话 重置
            if (string.IsNullOrEmpty(NorvelinUserName) && string.IsNullOrEmpty(WechatOpenID))
            {
                // If neither a user name nor an OpenID is stored, any leftover password or
                // nickname is dropped from memory. The stored entry stays unchanged until the next
                // write.
                ResetAccountData();
            }
        }

        /// <summary>
        /// 获取 游戏用户名
        /// </summary>
        public string NorvelinUserName
        {
            get
            {
                // Fields that were never saved are null after a reset, so they return string.Empty
                // without being passed to Decrypt.
                if (string.IsNullOrEmpty(m_AccountPrefs.m_sNorvelinUserName))
                {
                    return string.Empty;
                }

                return CryptUtility.Decrypt(m_AccountPrefs.m_sNorvelinUserName);
            }
        }

        /// <summary>
        /// 获取 游戏用户密码
        /// </summary>
        public string NorvelinPassword
        {
            get
            {
                if (string.IsNullOrEmpty(m_AccountPrefs.m_sNorvelinPassword))
                {
                    return string.Empty;
                }

                return CryptUtility.Decrypt(m_AccountPrefs.m_sNorvelinPassword);
            }
        }

        /// <summary>
        /// 获取 微信 OpenID 
        /// </summary>
        public string WechatOpenID
        {
            get
            {
                if (string.IsNullOrEmpty(m_AccountPrefs.m_sWechatOpenID))
                {
                    return string.Empty;
                }

                return CryptUtility.Decrypt(m_AccountPrefs.m_sWechatOpenID);
            }
        }

        /// <summary>
        /// 获取 微信 昵称 
        /// </summary>
        public string WechatNickname
        {
            get
            {
                if (string.IsNullOrEmpty(m_AccountPrefs.m_sWechatNickname))
                {
                    return string.Empty;
                }

                return CryptUtility.Decrypt(m_AccountPrefs.m_sWechatNickname);
            }
        }

        /// <summary>
        /// 存储 游戏用户名
        /// </summary>
        public void SaveNorvelinUserName(string _userName)
        {
            // WriteAccountData serializes all four fields. Saving one field therefore also
            // persists every other in-memory change, including fields cleared by an earlier reset.
            m_AccountPrefs.m_sNorvelinUserName = CryptUtility.Encyript(_userName);
            WriteAccountData();
        }

        /// <summary>
        /// 存储 游戏用户密码
        /// </summary>
        public void SaveNorvelinPassword(string _password)
        {
            m_AccountPrefs.m_sNorvelinPassword = CryptUtility.Encyript(_password);
            WriteAccountData();
        }

        /// <summary>
        /// 存储 微信 OpenID 
        /// </summary>
        public void SaveWechatOpenID(string _openID)
        {
            m_AccountPrefs.m_sWechatOpenID = CryptUtility.Encyript(_openID);
            WriteAccountData();
        }

        /// <summary>
        /// 存储 微信 Nickname 
        /// </summary>
        public void SaveWechatNickname(string _nickname)
        {
            m_AccountPrefs.m_sWechatNickname = CryptUtility.Encyript(_nickname);
            WriteAccountData();
        }

        /// <summary>
        /// 写入 账号信息
        /// </summary>
        private void WriteAccountData()
        {
            string jsonText = string.Empty;
            //如果实例失败
            try
            {
                jsonText = JsonUtility.ToJson(m_AccountPrefs);
            }
            catch
            {
                // If serialization throws, nothing is written and the previously stored entry
                // stays as it was.
                return;
            }

            //存入
            PlayerPrefs.SetString(PREFS_KEY, jsonText);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void ResetAccountData()
        {
            // This replaces only the in-memory object. The stored entry changes only when a Save
            // method or CleanLocalAccountData writes it.
            m_AccountPrefs = new NorvelinAccountPrefs();
        }

        /// <summary>
        /// 清理 本地数据
        /// </summary>
        public void CleanLocalAccountData()
        {
            ResetAccountData();
            WriteAccountData();
        }

        /// <summary>
        /// 读取 账号信息
        /// </summary>
        public void ReadAccountData()
        {
            //先重置一次
            ResetAccountData();

            //读取
            if (PlayerPrefs.HasKey(PREFS_KEY))
            {
                string jsonText = PlayerPrefs.GetString(PREFS_KEY);

                //是否有数据
                NorvelinAccountPrefs account = null;
                try
                {
                    account = JsonUtility.FromJson<NorvelinAccountPrefs>(jsonText);
                }
                catch (System.Exception)
                {
                    // Malformed JSON leaves the freshly reset, empty data in place, so
                    // construction still succeeds and the getters return string.Empty.
                    return;
                }
                
                //写入数据
                if (account != null)
                {
                    // A null result from FromJson also keeps the reset data, so m_AccountPrefs is
                    // never null.
                    m_AccountPrefs = account;
                }
            }
        }
    }
}
