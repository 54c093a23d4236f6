using System;

public static class Extensions {
	/// <summary>
	/// The UI screen of that name: "Main", "Theme" or "Level".
	/// </summary>
	public static SceneEnum ToScene(this string name) {
		return (SceneEnum)Enum.Parse(typeof(SceneEnum), name);
	}

	/// <summary>
	/// The value as the text of a resource folder name.
	/// </summary>
	public static string TrimValue(this int value) {
		return value.ToString();
	}
}
