/// <summary>
/// The store services the game calls: analytics, ads, billing and sign-in.
/// </summary>
public static class PluginManager
{
	public static AnalyticsAdapter analytics = new AnalyticsAdapter();
	public static AdsAdapter ads = new AdsAdapter();
	public static IAPAdapter iap = new IAPAdapter();
	public static SocialAdapter social = new SocialAdapter();
}

public enum eEvent { tap, contshow, contpurchased, share, login_social, bot_swapped_randomly, stage_reached }

public enum eLeaderboard { Distance, Distance_Hardcore }

public enum eIAP { Continue }
