/*
 * Routes chat text into the game's chat store and fills context-menu button labels with localized
 * text. Every AddMessage overload ends in the full one. That one replaces platform-dependent
 * characters and may reclassify a GM message. Chat type 16 also goes to a gain-item popup. The
 * message is then stored in GameSystem.inst.chatDatas. Button labels are chosen by their parent
 * object's name, through a name-to-index dictionary that is built on first use and shared by all
 * later calls.
 */
using System.Collections.Generic;

public partial class Chat
{
    public static IChatWindow ChatWindow
    {
        // Returns null instead of throwing while the UI manager or its main UI is not present yet.
        get { return UIManager.inst != null && UIManager.inst.mainUi != null ? UIManager.inst.mainUi.chat_window : null; }
    }

    public static void AddMessage(ChatType chatType, string msg, params object[] optS)
    {
        Chat.AddMessage((int)chatType, msg, optS);
    }

    public static void AddMessage(int chatType, string msg, params object[] optS)
    {
        // msg is used as a composite format string, so any braces in it must be valid placeholders
        // for optS. The stored message gets the name from Module.gwo, character number 0, and is
        // not marked as GM.
        Chat.AddMessage(Module.gwo<string>(3576581639u), string.Format(msg, optS), chatType, 0, false, 0);
    }

    public static void AddMessage(string in_name, string in_message, ChatType in_chatType)
    {
        Chat.AddMessage(in_name, in_message, (int)in_chatType, 0, false, 0);
    }

    /// <summary>
    /// 文字列をチャットに追加する
    /// </summary>
    /// <param name="in_name">ユーザー名</param>
    /// <param name="in_message">文字列</param>
    /// <param name="in_chatType">チャットタイプ</param>
    /// <param name="in_charaNo">キャラクター番号</param>
    /// <param name="in_targetCharaNo">対象キャラクター番号（私信時のみ有効な値が入る）</param>
    public static void AddMessage(string in_name, string in_message, int in_chatType, int in_charaNo = 0, bool in_isGm = false, int in_targetCharaNo = 0)
    {
        // Without the game system there is no chat store, so the message is dropped without any
        // error.
        if (GameSystem.inst == null)
        {
            return;
        }
        // 機種依存文字の置き換え
        in_message = CommonUtilBase.ReplaceInvalidChars(in_message);

        // A GM message whose name starts with either of the two prefixes becomes type 5. Type 16
        // is the exception and keeps its popup handling. in_name must be non-null whenever in_isGm
        // is true.
        if (in_isGm && (in_name.StartsWith(Module.gwp<string>(1299891541u)) || in_name.StartsWith(Module.gwp<string>(192143371u))))
        {
            if (in_chatType != 16)
            {
                in_chatType = 5;
            }
        }
        if (in_chatType == 16)
        {
            // Type 16 is shown in the yellow gain-item popup and is still added to the chat log
            // below.
            GainItemWindow.ShowGainItemWindow(string.Format(Module.gwn<string>(1920904283u), in_name, in_message), false, UnityEngine.Color.yellow);
        }

        // メッセージ追加
        GameSystem.inst.chatDatas.AddTextMessage(in_name, in_message, (sbyte)in_chatType, in_charaNo, in_isGm, in_targetCharaNo);
    }

    public static void SetLabelButtonList(UILabel[] labels)
    {
        // A null array is ignored, but each element inside it must be non-null, because
        // SetlabelButton reads its transform.
        if (labels == null)
        {
            return;
        }

        for (int i = 0; i < labels.Length; i++)
        {
            SetlabelButton(labels[i]);
        }
    }

    /// <summary>
    /// Built once by SetlabelButton and reused afterwards. It maps a parent object name to an index
    /// from 0 to 8 that selects the label text.
    /// </summary>
    private static Dictionary<string, int> dicButtonType;

    public static void SetlabelButton(UILabel labelCom)
    {
        // The key is the name of the label's parent object, not the label itself, so each label
        // must sit directly under its button object.
        string name = labelCom.transform.parent.name;
        if (name != null)
        {
            if (Chat.dicButtonType == null)
            {
                Dictionary<string, int> dic = new Dictionary<string, int>(9);
                dic.Add(Module.gwp<string>(3780308937u), 0);
                dic.Add(Module.gwn<string>(3770022658u), 1);
                dic.Add(Module.gwl<string>(2801482159u), 2);
                dic.Add(Module.gwm<string>(1627282275u), 3);
                dic.Add(Module.gwm<string>(3685396911u), 4);
                dic.Add(Module.gwn<string>(4064303765u), 5);
                dic.Add(Module.gwp<string>(1490328778u), 6);
                dic.Add(Module.gwm<string>(3927877494u), 7);
                dic.Add(Module.gwl<string>(297571355u), 8);
                Chat.dicButtonType = dic;
            }
            int value;
            // A parent name that is not in the dictionary leaves the label text unchanged.
            if (Chat.dicButtonType.TryGetValue(name, out value))
            {
                // For example, a parent whose name maps to 3 gets the GUILD_RECRUITMENT string.
                switch (value)
                {
                    case 0:
                        labelCom.text = StringTable.GetStringTable(StringTable.TableData.FRIENDS_REMOVAL);
                        break;
                    case 1:
                        labelCom.text = StringTable.GetStringTable(StringTable.TableData.PLAYER_REPORT);
                        break;
                    case 2:
                        labelCom.text = StringTable.GetStringTable(StringTable.TableData.PLAYER_INSPECTION);
                        break;
                    case 3:
                        labelCom.text = StringTable.GetStringTable(StringTable.TableData.GUILD_RECRUITMENT);
                        break;
                    case 4:
                        labelCom.text = StringTable.GetStringTable(StringTable.TableData.FELLOWSHIP_INVITATION);
                        break;
                    case 5:
                        labelCom.text = StringTable.GetStringTable(StringTable.TableData.AMITY_FINE);
                        break;
                    case 6:
                        labelCom.text = StringTable.GetStringTable(StringTable.TableData.PLAYER_INFORMATION);
                        break;
                    case 7:
                        labelCom.text = StringTable.GetStringTable(StringTable.TableData.VISIT_REQUEST);
                        break;
                    case 8:
                        labelCom.text = StringTable.GetStringTable(StringTable.TableData.PARTY_INVITATION);
                        break;
                }
            }
        }
    }
}
