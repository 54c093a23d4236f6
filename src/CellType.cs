using System;

/// <summary>
/// 格子类型
/// </summary>
[Serializable]
public enum CellType {
	/// <summary>
	/// 多题单类型
	/// </summary>
	Theme,
	/// <summary>
	/// 更多游戏
	/// </summary>
	MoreGame,
	/// <summary>
	/// Any cell that is neither a theme list nor more-games.
	/// </summary>
	Other,
}
