/*
 * Holds string constants for achievement and leaderboard identifiers, so callers refer to them by
 * field name instead of repeating literals. Because they are const, each value is copied into the
 * calling code when it compiles, so an edited value only takes effect once that code is
 * recompiled.
 */
namespace sylalin
{
    public static class GPGSIds
    {
        /// <summary>
        /// The entries are unordered; the happy-count series 25, 50, 100, 200 and 300 is spread
        /// across the list.
        /// </summary>
        public const string achievement_25_bubble_monsters_happy = "YOUR_ACHIEVEMENT_ID_25_BUBBLE_MONSTERS_HAPPY";
        public const string achievement_glazed_slopes_absolute = "YOUR_ACHIEVEMENT_ID_GLAZED_SLOPES_ABSOLUTE";
        public const string achievement_hill_grove_complete = "YOUR_ACHIEVEMENT_ID_HILL_GROVE_COMPLETE";
        public const string achievement_hill_grove_absolute = "YOUR_ACHIEVEMENT_ID_HILL_GROVE_ABSOLUTE";
        /// <summary>
        /// This is the only leaderboard constant; every other name starts with achievement_.
        /// </summary>
        public const string leaderboard_high_scores = "YOUR_LEADERBOARD_ID_HIGH_SCORES";
        public const string achievement_100_bubble_monsters_happy = "YOUR_ACHIEVEMENT_ID_100_BUBBLE_MONSTERS_HAPPY";
        public const string achievement_300_bubble_monsters_happy = "YOUR_ACHIEVEMENT_ID_300_BUBBLE_MONSTERS_HAPPY";
        public const string achievement_glazed_slopes_complete = "YOUR_ACHIEVEMENT_ID_GLAZED_SLOPES_COMPLETE";
        public const string achievement_celestial_spell_complete = "YOUR_ACHIEVEMENT_ID_CELESTIAL_SPELL_COMPLETE";
        public const string achievement_celestial_spell_absolute = "YOUR_ACHIEVEMENT_ID_CELESTIAL_SPELL_ABSOLUTE";
        public const string achievement_50_bubble_monsters_happy = "YOUR_ACHIEVEMENT_ID_50_BUBBLE_MONSTERS_HAPPY";
        public const string achievement_cloudy_monsters_happy_tenfold = "YOUR_ACHIEVEMENT_ID_CLOUDY_MONSTERS_HAPPY_TENFOLD";
        public const string achievement_blue_reef_complete = "YOUR_ACHIEVEMENT_ID_BLUE_REEF_COMPLETE";
        public const string achievement_blue_reef_absolute = "YOUR_ACHIEVEMENT_ID_BLUE_REEF_ABSOLUTE";
        public const string achievement_200_bubble_monsters_happy = "YOUR_ACHIEVEMENT_ID_200_BUBBLE_MONSTERS_HAPPY";
        public const string achievement_spiky_beaten_super = "YOUR_ACHIEVEMENT_ID_SPIKY_BEATEN_SUPER";
    }
}
