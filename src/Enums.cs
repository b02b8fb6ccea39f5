/// <summary>
/// Defines shared enumerations for swipe direction, store type, music tracks, alerts, rewards, shop
/// tabs and achievement tiers, most of them nested in the static _Enums holder.
/// </summary>
public enum Swipe { None, Up, Down, Left, Right };
public enum UniRateMarketType { GooglePlay, AmazonAppstore };

public static class _Enums
{
    public enum BackMusic
    {
        FUNKY_PIANO,
        HAPPY_WHISTLE,
        MARIMBA,
        WHISTLE_TWO,
    }

    public enum AlertType
    {
        SNAIL_DISABLED,
        SNAIL,
        SKIP,
        SHIELD_ENABLED,
        ABORT_GAME_FOR_HOME,
        ABORT_GAME_FOR_MAP,
    }

    public enum RewardCategory
    {
        SNAIL,
        SHIELD,
        SKIP,
        COINS,
    }

    public enum ShopCategorySelected
    {
        SNAILS,
        SHIELDS,
        COINS,
        SKIPS,
        SHOPOVERALL,
    }

    /// <summary>
    /// Member names mirror the achievement constants in Constants; with default numbering, index 0
    /// is the 25 tier and index 4 is the 300 tier.
    /// </summary>
    public enum HappyBubbleMonstersAchCategories
    {
        HAPPY_BUBBLE_MONSTERS_ACH_25,
        HAPPY_BUBBLE_MONSTERS_ACH_50,
        HAPPY_BUBBLE_MONSTERS_ACH_100,
        HAPPY_BUBBLE_MONSTERS_ACH_200,
        HAPPY_BUBBLE_MONSTERS_ACH_300,
    }

    public enum HappyMagicMonstersAchCategories
    {
        HAPPY_MAGIC_MONSTERS_ACH_10,
    }

    public enum SpikyBeatenAchCategories
    {
        SPIKY_BEATEN_ACH_5
    }
}
