using UnityEngine;

// 游戏状态
public class GameStatus {
    /// <summary>
    /// Plain data holder with no defaults beyond zero.
    /// </summary>
    public int levelCapacity; // 游戏等级
}
