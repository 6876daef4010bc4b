// GameAnalytics event names
public class AnalyticsParams {
	// business
	public const string BIZ_BUNDLE_1_PURCHASE = "bundle_1_purchase";
	/// <summary>
	/// The BIZ_ names are purchase and unlock events.
	/// </summary>
	public const string BIZ_BUNDLE_2_PURCHASE = "bundle_2_purchase";
	public const string BIZ_BUNDLE_3_PURCHASE = "bundle_3_purchase";
	public const string BIZ_PERMANENT_DOUBLER_UNLOCKED = "permanent_doubler_unlocked";
	public const string BIZ_PERMANENT_UPGRADE_ALL_UNLOCKED = "permanent_upgrade_all_unlocked";

	// design
	public const string DSGN_HERO_UPGRD = "hero_upgrade";
	/// <summary>
	/// Ends in an underscore like the _PREFIX names below, so it is the start of an event name
	/// rather than a whole one.
	/// </summary>
	public const string DSGN_POWERUP_UPGRD = "powerup_upgrade_";
	/// <summary>
	/// The three _PREFIX values are starts of event names, not whole names.
	/// </summary>
	public const string DSGN_LEVEL_PASSED_PREFIX = "level_passed_";
	public const string DSGN_LEVEL_FAILED_PREFIX = "level_failed_";
	public const string DSGN_LEVEL_REVIVE_USED_PREFIX = "level_revive_used_";
	/// <summary>
	/// One share event name per share target, plus generic and in-game ones.
	/// </summary>
	public const string DSGN_SHARE_FB = "share_fb";
	public const string DSGN_SHARE_TT = "share_tt";
	public const string DSGN_SHARE_INSTA = "share_insta";
	public const string DSGN_SHARE_GENERIC = "share_generic";
	public const string DSGN_SHARE_INGAME = "share_ingame";
}
