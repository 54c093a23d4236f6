/*
 * Serializable progress flags for one level, which starts locked. Each of the three queries
 * combines finished with perfected or taskFinished.
 */
using System;

[Serializable]
public class UserLevelData {
    public bool locked = true;
    public bool finished;
    public bool perfected;
    public bool taskFinished;
    public int collectedCount;

    public UserLevelData() { }

    public bool CuSunFlower() {
        // This and GoldSunFlower never hold together; GoldPrize can hold alongside either.
        return finished && !perfected;
    }

    public bool GoldSunFlower() {
        return finished && perfected;
    }

    public bool GoldPrize() {
        return finished && taskFinished;
    }
}
