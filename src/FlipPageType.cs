/// <summary>
/// Two page-flip modes, ByMidLine and ByDir, numbered 0 and 1 by declaration order.
/// </summary>
public enum FlipPageType
{
	ByMidLine,
	ByDir,
}
