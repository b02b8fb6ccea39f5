/*
 * Serializable save data. The constructor starts at level 1 with sound and music on, a zeroed
 * score for each level up to Constants.MAX_LEVELS, and two reward flags cleared; ads_removed and
 * unlocked_50_levels keep the default false.
 */
using System;

[Serializable]
public class OscilloData
{
    public int           currLevel;
    public bool          soundEnabled;
    public bool          musicEnabled;
    public int           maxLevelAchieved;
    public bool          ads_removed;
    public bool          unlocked_50_levels;
    public bool          sampleIAPGiven;
    public int[]         scores;
    public bool[]        rewardsGivenAway;

    public OscilloData()
    {
        currLevel        = 1;
        soundEnabled     = true;
        musicEnabled     = true;
        maxLevelAchieved = 1;
        sampleIAPGiven   = false;
        scores           = new int[Constants.MAX_LEVELS];

        for (int i = 0; i < Constants.MAX_LEVELS; i++)
        {
            scores[i] = 0;
        }

        rewardsGivenAway    = new bool[2];
        rewardsGivenAway[0] = rewardsGivenAway[1] = false;
    }


}
