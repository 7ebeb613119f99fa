/*
 * Builds space-separated argument strings from parameter lists and sends them to gmtools as
 * command or debug-command request packets through NetManager.inst. The Call methods wait for a
 * CommandPacket reply whose command matches the one sent, split its all_args on spaces and pass
 * the parts to the callback. The Request methods only send. The eval helpers send a seat, a world
 * position and a script, and the speed helper builds that script from a multiplier.
 */
using System;
using UnityEngine;

// 用于发送游戏指令的接口集合
public partial class GameCommandApi {
    // 客户端向gmtools发送的请求，参数以字符串形式传到gmtools，参数格式是gmtools process接收到的格式(以空格分隔等)
    // dst: gmtools完成之后的回调
    public static Coroutine CallDebugCommand(Action<string[]> dst, string command, params object[] argS) {
        // Joins argS with single spaces, with no leading space before the first argument: (3, "a")
        // gives "3 a", and an empty argS leaves the empty string.
        string args_str = "";
        
        for (int i=0; i<argS.Length; ++i) {
            if (i == 0) {
                args_str = $"{argS[i]}";
            }
            else {
                args_str = $"{args_str} {argS[i]}";
            }
        }

        // The trap predicate only accepts CommandPacket replies whose command equals the one sent.
        // The reply's all_args is split on single spaces, so an empty reply reaches dst as one
        // empty string.
        return NetManager.inst.ExchangePacketWithTrap<CommandPacket>(packet => {
            dst(packet.all_args.Split(' '));
        }, new DebugCommandRequestPacket(command, args_str), packet => packet.command == command);
    }

    // 客户端向gmtools发送的请求，参数以字符串形式传到gmtools，等待回调时显示对话框
    // dst: gmtools完成之后的回调
    // cancel: 对话框取消时的回调
    public static Coroutine CallCommand_WaitDialog(Action<string[]> dst, Action cancel, string command, params object[] argS) {
        string args_str = string.Empty;
        
        for (int i=0; i<argS.Length; ++i) {
            if (i == 0) {
                args_str = $"{argS[i]}";
            }
            else {
                args_str = $"{args_str} {argS[i]}";
            }
        }

        // Works like CallCommand, but through the dialog variant, which also receives cancel for
        // when the dialog is cancelled.
        return NetManager.inst.ExchangePacketWithTrapAndDialog<CommandPacket> (packet => {
            dst(packet.all_args.Split(' '));
        }, cancel, new CommandRequestPacket(command, args_str), packet => packet.command == command);
    }

    // 客户端向gmtools发送的请求，参数以字符串形式传到gmtools，参数格式是gmtools process接收到的格式(以空格分隔等)
    public static Coroutine CallCommand(Action<string[]> dst, string command, params object[] argS) {
        string args_str = string.Empty;
        
        for (int i=0; i<argS.Length; ++i) {
            if (i == 0) {
                args_str = $"{argS[i]}";
            }
            else {
                args_str = $"{args_str} {argS[i]}";
            }
        }

        // Works like CallDebugCommand, except that it sends a CommandRequestPacket rather than a
        // DebugCommandRequestPacket.
        return NetManager.inst.ExchangePacketWithTrap<CommandPacket>(packet => {
            dst(packet.all_args.Split(' '));
        }, new CommandRequestPacket(command, args_str), packet => packet.command == command);
    }

    /// <summary>
    /// Joins the arguments the same way and sends them without waiting for any reply.
    /// </summary>
    public static void RequestCommand(string command, params object[] argS) {
        string args_str = string.Empty;
        
        for (int i=0; i<argS.Length; ++i) {
            if (i == 0) {
                args_str = $"{argS[i]}";
            }
            else {
                args_str = $"{args_str} {argS[i]}";
            }
        }

        NetManager.inst.SendPacket(new CommandRequestPacket(command, args_str), true);
    }

    /// <summary>
    /// Debug-packet counterpart of RequestCommand.
    /// </summary>
    public static void RequestDebugCommand(string command, params object[] argS) {
        string args_str = string.Empty;
        
        for (int i=0; i<argS.Length; ++i) {
            if (i == 0) {
                args_str = $"{argS[i]}";
            }
            else {
                args_str = $"{args_str} {argS[i]}";
            }
        }

        NetManager.inst.SendPacket(new DebugCommandRequestPacket(command, args_str), true);
    }

    public static void RequestDebugEvalSkillCommand(SeatNo tgt_id, Vector3 tgt_pos, string script) {
        // Sends the fixed argument string, followed by the target seat, the x, y and z of the
        // position, and the script as extra objects.
        NetManager.inst.SendPacket(new DebugCommandRequestPacket(
            "eval_lua", 
            "0 100 0", 
            new object[] { tgt_id, tgt_pos.x, tgt_pos.y, tgt_pos.z, script }), true);
    }

    /// <summary>
    /// Uses the same packet layout as RequestDebugEvalSkillCommand, under the eval_ds_lua command.
    /// </summary>
    public static void RequestDebugEvalDamagedSkillCommand(SeatNo tgt_id, Vector3 tgt_pos, string script) {
        NetManager.inst.SendPacket(new DebugCommandRequestPacket(
            "eval_ds_lua", 
            "0 100 0", 
            new object[] { tgt_id, tgt_pos.x, tgt_pos.y, tgt_pos.z, script }), true);
    }

    public static void RequestDebugSpeedChange(float x) {
        var player_controller = PlayerController.inst;
        float multy = 1;
        float own_multy = 1;

        // x is truncated, so only values of 2 or more change the multipliers: 1.9 keeps multy at
        // 1.
        if ((int)x > 1) {
            own_multy = 10;
        }
        if ((int)x > 1) {
            multy = 4;
        }
        // The script receives (x - 1) * 100 and (multy - 1) * 100: x = 2 gives
        // SetSelfOPSpeedMultiply(100,300), and x = 1 gives SetSelfOPSpeedMultiply(0,0).
        RequestDebugEvalSkillCommand(player_controller.seatId, 
            player_controller.transform.position,
            string.Format("SetSelfOPSpeedMultiply({0},{1})", (x - 1) * 100, (multy - 1) * 100, (own_multy - 1) * 100, 100));
    }
};
