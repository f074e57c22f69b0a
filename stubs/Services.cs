// Stand-ins for the store services the game calls through PluginManager and Facebook: analytics,
// full-screen ads, billing, the platform's sign-in and leaderboards, and Facebook posts. None can be
// had here; each writes a line saying what the real service would have been asked.
using System;
using System.Collections.Generic;
using System.Linq;

public class AnalyticsAdapter
{
	public void TrackEvent(eEvent e, Dictionary<string, string> parameters = null, bool timed = false)
	{
		string values = parameters == null ? string.Empty : " " + string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value));
		Console.WriteLine("[analytics] " + e + values);
	}

	public void TrackEvent(eEvent e, bool timed)
	{
		TrackEvent(e, null, timed);
	}
}

public class AdsAdapter
{
	public void ShowFullscreenAd()
	{
		Console.WriteLine("[ads] full-screen ad asked for");
	}
}

/// <summary>
/// Billing: a purchase is asked for and answered unpaid; nothing here raises OnPurchaseSuccess.
/// </summary>
public class IAPAdapter
{
	public event Action<eIAP> OnPurchaseSuccess;

	public void PurchaseProduct(eIAP product)
	{
		Console.WriteLine("[billing] purchase of " + product + " asked for: unpaid");
	}
}

public class SocialAdapter
{
	public event Action<SocialAdapter> OnLoggedIn;

	/// <summary>
	/// The platform's sign-in at launch, which the start calls once.
	/// </summary>
	public void SignIn()
	{
		Console.WriteLine("[social] signed in");
		if (OnLoggedIn != null)
			OnLoggedIn(this);
	}

	public void SubmitScore(eLeaderboard board, long score)
	{
		Console.WriteLine("[social] score " + score + " sent to " + board);
	}
}

public class Facebook
{
	public static Facebook instance = new Facebook();

	public void postMessageWithLink(string message, string link, string linkName, Action<string> completionHandler)
	{
		Console.WriteLine("[facebook] post \"" + message + "\" with " + linkName + " " + link);
	}
}
