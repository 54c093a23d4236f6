using UnityEngine;

/// <summary>
/// 场景类型
/// </summary>
public enum SceneEnum {
	/// <summary>
	/// Values are fixed numbers and should not be renumbered.
	/// </summary>
	Main = 0,
	Theme = 1,
	Level = 2,
}
