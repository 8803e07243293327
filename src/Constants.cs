/*
 * Holds the game's shared settings: achievement tier thresholds with the id for each tier,
 * analytics dimension and event ids, leaderboard ids, and platform and social identifiers. Every
 * member is const, so callers read Constants.name directly with no instance of the component
 * needed, and the values are fixed at compile time. Within each achievement, bronze, silver and
 * gold pair by name with their thresholds, which always rise from bronze to gold.
 */
using UnityEngine;

public class Constants : MonoBehaviour {
	/// <summary>
	/// Analytics dimension slots, passed on as the numbers given.
	/// </summary>
	public const int analyticsDimensionControl = 1;
	public const int analyticsDimensionCamera = 2;

	/// <summary>
	/// The thresholds for this achievement, and for the two that follow, are counts.
	/// </summary>
	public const int achievementUndeathBronzeCount = 30;
	public const int achievementUndeathSilverCount = 80;
	public const int achievementUndeathGoldCount = 150;
	public const string achievementUndeathBronze = "YOUR_ACHIEVEMENT_UNDEATH_BRONZE_ID";
	public const string achievementUndeathSilver = "YOUR_ACHIEVEMENT_UNDEATH_SILVER_ID";
	public const string achievementUndeathGold = "YOUR_ACHIEVEMENT_UNDEATH_GOLD_ID";

	public const int achievementOnFireBronzeCount = 10;
	public const int achievementOnFireSilverCount = 30;
	public const int achievementOnFireGoldCount = 50;
	public const string achievementOnFireBronze = "YOUR_ACHIEVEMENT_ON_FIRE_BRONZE_ID";
	public const string achievementOnFireSilver = "YOUR_ACHIEVEMENT_ON_FIRE_SILVER_ID";
	public const string achievementOnFireGold = "YOUR_ACHIEVEMENT_ON_FIRE_GOLD_ID";

	public const int achievementRichieRichBronzeCount = 3;
	public const int achievementRichieRichSilverCount = 5;
	public const int achievementRichieRichGoldCount = 8;
	public const string achievementRichieRichBronze = "YOUR_ACHIEVEMENT_RICHIE_RICH_BRONZE_ID";
	public const string achievementRichieRichSilver = "YOUR_ACHIEVEMENT_RICHIE_RICH_SILVER_ID";
	public const string achievementRichieRichGold = "YOUR_ACHIEVEMENT_RICHIE_RICH_GOLD_ID";
	
	/// <summary>
	/// Score thresholds for each tier.
	/// </summary>
	public const int achievementTheChampionBronzeScore = 10000;
	public const int achievementTheChampionSilverScore = 50000;
	public const int achievementTheChampionGoldScore = 100000;
	public const string achievementTheChampionBronze = "YOUR_ACHIEVEMENT_THE_CHAMPION_BRONZE_ID";
	public const string achievementTheChampionSilver = "YOUR_ACHIEVEMENT_THE_CHAMPION_SILVER_ID";
	public const string achievementTheChampionGold = "YOUR_ACHIEVEMENT_THE_CHAMPION_GOLD_ID";

	/// <summary>
	/// Distance thresholds, in metres as the names state.
	/// </summary>
	public const int achievementAroundTheWorldBronzeMetres = 5000;
	public const int achievementAroundTheWorldSilverMetres = 15000;
	public const int achievementAroundTheWorldGoldMetres = 20000;
	public const string achievementAroundTheWorldBronze = "YOUR_ACHIEVEMENT_AROUND_THE_WORLD_BRONZE_ID";
	public const string achievementAroundTheWorldSilver = "YOUR_ACHIEVEMENT_AROUND_THE_WORLD_SILVER_ID";
	public const string achievementAroundTheWorldGold = "YOUR_ACHIEVEMENT_AROUND_THE_WORLD_GOLD_ID";

	/// <summary>
	/// Duration thresholds, kept as floats so they can be compared with float timers without a
	/// cast.
	/// </summary>
	public const float achievementCoffeeBreakBronzeDuration = 120.0f;
	public const float achievementCoffeeBreakSilverDuration = 300.0f;
	public const float achievementCoffeeBreakGoldDuration = 600.0f;
	public const string achievementCoffeeBreakBronze = "YOUR_ACHIEVEMENT_COFFEE_BREAK_BRONZE_ID";
	public const string achievementCoffeeBreakSilver = "YOUR_ACHIEVEMENT_COFFEE_BREAK_SILVER_ID";
	public const string achievementCoffeeBreakGold = "YOUR_ACHIEVEMENT_COFFEE_BREAK_GOLD_ID";

	/// <summary>
	/// Here the ids come before the thresholds, unlike the other groups; the tiers still pair by
	/// name.
	/// </summary>
	public const string achievementNoBrakeBronze = "YOUR_ACHIEVEMENT_NO_BRAKE_BRONZE_ID";
	public const string achievementNoBrakeSilver = "YOUR_ACHIEVEMENT_NO_BRAKE_SILVER_ID";
	public const string achievementNoBrakeGold = "YOUR_ACHIEVEMENT_NO_BRAKE_GOLD_ID";

	public const float achievementNoBrakeBronzeDuration = 20f;
	public const float achievementNoBrakeSilverDuration = 50f;
	public const float achievementNoBrakeGoldDuration = 90f;

	/// <summary>
	/// Event ids, one for each tracked purchase type or driving statistic.
	/// </summary>
	public const string eventPurchasedCar = "YOUR_EVENT_PURCHASED_CAR_ID";
	public const string eventPurchasedColor = "YOUR_EVENT_PURCHASED_COLOR_ID";
	public const string eventPurchasedVinyl = "YOUR_EVENT_PURCHASED_VINYL_ID";
	public const string eventPurchasedRim = "YOUR_EVENT_PURCHASED_RIM_ID";
	public const string eventCoinsCollected = "YOUR_EVENT_COINS_COLLECTED_ID";
	public const string eventMadeNearMisses = "YOUR_EVENT_MADE_NEAR_MISSES_ID";
	public const string eventDrivedKilometers = "YOUR_EVENT_DRIVED_KILOMETERS_ID";
	public const string eventDrivedHighSpeed = "YOUR_EVENT_DRIVED_HIGH_SPEED_ID";

	/// <summary>
	/// Leaderboard ids, one for each board named.
	/// </summary>
	public const string leaderboardOneWay = "YOUR_LEADERBOARD_ONE_WAY_ID";
	public const string leaderboardTwoWay = "YOUR_LEADERBOARD_TWO_WAY_ID";
	public const string leaderboardMaxDistance = "YOUR_LEADERBOARD_MAX_DISTANCE_ID";
	public const string leaderboardTimeAttack = "YOUR_LEADERBOARD_TIME_ATTACK_ID";
	
	/// <summary>
	/// Platform identifiers; the key is used just as given.
	/// </summary>
	public const string GPGSClientID = "YOUR_GPGS_CLIENT_ID";
	public const string androidPublicKey = "YOUR_ANDROID_PUBLIC_KEY";

	/// <summary>
	/// Store page address.
	/// </summary>
	public const string googlePlusURL = "https://market.android.com/details?id=mobi.garnodor.racingfever";
	/// <summary>
	/// Facebook app and page ids; facebookPage holds a page name, not an id.
	/// </summary>
	public const string facebookAPPID = "YOUR_FACEBOOK_APP_ID";
	public const string facebookPageID = "YOUR_FACEBOOK_PAGE_ID";
	public const string facebookPage = "racingfevergame";
}
