/// <summary>
/// Plain data holder for one level's settings; only the parameterless constructor keeps the
/// defaults collectCount 0 and waveCount 10.
/// </summary>
public class LevelModel
{
    public int level;
    public LevelModelType type;
    public int[] towers;
    public int unlockNeeded;
    public TaskType taskType;
    public int collectType;
    public int collectCount = 0;
    public int waveCount = 10;

    public LevelModel() { }

    /// <summary>
    /// Argument order differs from field order: taskType comes before unlockNeeded, and collectType
    /// is last. The towers array is stored by reference.
    /// </summary>
    public LevelModel(int level, LevelModelType type, int[] towers, TaskType taskType , int unlockNeeded, int collectCount , int waveCount, int collectType )
    {
        this.level = level;
        this.type = type;
        this.towers = towers;
        this.taskType = taskType;
        this.unlockNeeded = unlockNeeded;
        this.collectCount = collectCount;
        this.waveCount = waveCount;
        this.collectType = collectType;
    }

}
