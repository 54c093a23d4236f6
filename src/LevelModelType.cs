/// <summary>
/// Separates normal levels (0) from special levels (1), numbered by declaration order.
/// </summary>
public enum LevelModelType
{
	NormalLevel,
	SpecialLevel,
}
