/// <summary>
/// Holds game-wide compile-time values: integer booleans, level and scoring limits, star
/// thresholds, scene names and Google Play achievement ID strings, all read statically without
/// creating an instance.
/// </summary>
public static class Constants
{
    //Booleans
    public const int DD_TRUE = 1;
    /// <summary>
    /// Booleans are represented as ints, so callers compare against these two values rather than
    /// using bool.
    /// </summary>
    public const int DD_FALSE = 0;

    public const int MAX_LEVELS = 100;
    public const int TIME_FOR_ONE_OSCI_PER_UNIT = 9;

    //Oscillations
    public const float OSCI_FOR_SUCCESS = 1.0f;
    /// <summary>
    /// The slower success targets are fractions of the full one-oscillation target: 0.5 and 0.7 of
    /// 1.0.
    /// </summary>
    public const float OSCI_FOR_SUCCESS_SLOW1 = 0.5f;
    public const float OSCI_FOR_SUCCESS_SLOW2 = 0.7f;

    public const int maxAttemptsBeforeAdDisplay = 10;
    public const int MAX_FREE_LEVELS = 50;

    /// <summary>
    /// Because these are const, their string values are copied into any assembly compiled against
    /// them, so changing one needs a rebuild of its users.
    /// </summary>
    public const string MAIN_SCENE = "MAIN";
    public const string PLAY_SCENE = "PLAYSCENE";
    public const string LEVEL_SELECT_SCENE = "LEVELSELECTSCENE";
    public const string SHOPPING_SCENE = "SHOPPINGSCENE";
    public const string MONSTER_LOADER_SCENE = "MONSTERLOADERSCENE";
    public const string SETTINGS_SCENE = "SETTINGSSCENE";

    //Scores
    public const int MAX_TIME_SCORE = 3000;
    public const int MAX_TIME_FOR_SCORE = 60;
    public const int MAX_LEVEL_COMPLETE_SCORE = 2000;
    /// <summary>
    /// Each band's maximum is 1000 above the previous one (2000, 3000, 4000), and
    /// MAX_TWO_STAR_SCORE equals MAX_TIME_SCORE.
    /// </summary>
    public const int MAX_TWO_STAR_SCORE = 3000;
    public const int MAX_THREE_STAR_SCORE = 4000;
    public const int THREE_STAR_MIN_SCORE = 4250;
    public const int TWO_STAR_MIN_SCORE = 3500;
    /// <summary>
    /// Timer-mode thresholds are higher than the plain ones: 4850 against 4250 for three stars and
    /// 4600 against 3500 for two.
    /// </summary>
    public const int THREE_STAR_MIN_SCORE_TIMER = 4850;
    public const int TWO_STAR_MIN_SCORE_TIMER = 4600;

    public const int MAX_RECORDING_TIME = 3;

    public const int SWITCH_MUSIC_NUM = 15;

    public const int NO_OF_WORLDS = 4;

    /// <summary>
    /// These category counts equal the member counts of the matching enums in _Enums: five, one and
    /// one.
    /// </summary>
    public const int HAPPY_BUBBLE_MONSTERS_ACHIEVEMENT_CATEGORIES = 5;
    public const int HAPPY_MAGIC_MONSTERS_ACHIEVEMENT_CATEGORIES = 1;
    public const int SPIKY_BEATEN_ACHIEVEMENT_CATEGORIES = 1;

    //All Google Play Achievements
    public const string WORLD1_ABSOLUTE = "ACHIEVEMENT_ID_WORLD1_ABSOLUTE";
    public const string WORLD1_COMPLETE = "ACHIEVEMENT_ID_WORLD1_COMPLETE";

    public const string WORLD2_ABSOLUTE = "ACHIEVEMENT_ID_WORLD2_ABSOLUTE";
    public const string WORLD2_COMPLETE = "ACHIEVEMENT_ID_WORLD2_COMPLETE";

    public const string WORLD3_ABSOLUTE = "ACHIEVEMENT_ID_WORLD3_ABSOLUTE";
    public const string WORLD3_COMPLETE = "ACHIEVEMENT_ID_WORLD3_COMPLETE";

    public const string WORLD4_ABSOLUTE = "ACHIEVEMENT_ID_WORLD4_ABSOLUTE";
    public const string WORLD4_COMPLETE = "ACHIEVEMENT_ID_WORLD4_COMPLETE";

    /// <summary>
    /// The suffixes 25 to 300 follow the member names of HappyBubbleMonstersAchCategories in the
    /// same order.
    /// </summary>
    public const string HAPPY_BUBBLE_MONSTERS_ACH_25 = "ACHIEVEMENT_ID_HAPPY_BUBBLE_MONSTERS_25";
    public const string HAPPY_BUBBLE_MONSTERS_ACH_50 = "ACHIEVEMENT_ID_HAPPY_BUBBLE_MONSTERS_50";
    public const string HAPPY_BUBBLE_MONSTERS_ACH_100 = "ACHIEVEMENT_ID_HAPPY_BUBBLE_MONSTERS_100";
    public const string HAPPY_BUBBLE_MONSTERS_ACH_200 = "ACHIEVEMENT_ID_HAPPY_BUBBLE_MONSTERS_200";
    public const string HAPPY_BUBBLE_MONSTERS_ACH_300 = "ACHIEVEMENT_ID_HAPPY_BUBBLE_MONSTERS_300";
    public const string HAPPY_MAGIC_MONSTERS_ACH_10 = "ACHIEVEMENT_ID_HAPPY_MAGIC_MONSTERS_10";
    public const string SPIKY_BEATEN_ACH_5 = "ACHIEVEMENT_ID_SPIKY_BEATEN_5";

    //Individual Star scores
    public const string STARPOINT1 = "StarPoint1";
    public const string STARPOINT2 = "StarPoint2";
    public const string STARPOINT3 = "StarPoint3";
    /// <summary>
    /// First-attempt values run 10, 20 and 40 for one to three stars, while multi-attempt values
    /// are 10 for both two and three stars.
    /// </summary>
    public const int FIRST_ATTEMPT_3_STARS = 40;
    public const int FIRST_ATTEMPT_2_STARS = 20;
    public const int FIRST_ATTEMPT_1_STARS = 10;
    public const int MULTI_ATTEMPT_3_STARS = 10;
    public const int MULTI_ATTEMPT_2_STARS = 10;



}
