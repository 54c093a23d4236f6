/// <summary>
/// 任务属性
/// </summary>
public enum TaskType
{
    /// <summary>
    /// 清除%
    /// </summary>
    CleanMap,
    /// <summary>
    /// 收集%
    /// </summary>
    Collect,
    /// <summary>
    /// boss战
    /// </summary>
    Boss,
}
