/*
 * A serializable pair of scene objects that together make up one book cell.
 */
using System;

/// <summary>
/// 书格子模型数据
/// </summary>
[Serializable]
public struct BookCellModel {
	public UnityEngine.GameObject gameObject;
	public UnityEngine.GameObject nameImage;
}
