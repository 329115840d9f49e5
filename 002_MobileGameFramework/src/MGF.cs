/*
 * Static shortcuts to each subsystem's singleton, so callers can write MGF.leaderboards instead of
 * LeaderboardManager.instance. The fields are filled when MGF is first used and point at the same
 * objects that MGFConfiguration initializes. A subsystem left disabled there is still reachable
 * here but is not initialized.
 */
using UnityEngine;
using MobileGameFramework.Leaderboards;
using MobileGameFramework.Achievements;
using MobileGameFramework.Ads;
using MobileGameFramework.SharingSystems;
using MobileGameFramework.Notifications; 
using MobileGameFramework.PlatformString;
using MobileGameFramework.Purchase;
using MobileGameFramework.Analytics;

public class MGF : MonoBehaviour
{
	public static AchievementManager achievements = AchievementManager.instance;
	public static LeaderboardManager leaderboards = LeaderboardManager.instance;
	public static AdManager ads = AdManager.instance;
	public static NotificationManager notifications = NotificationManager.instance;
	public static PlatformStringManager platformString = PlatformStringManager.instance;
	public static PurchaseManager purchase = PurchaseManager.instance;
	public static AnalyticsManager analytics = AnalyticsManager.instance;
}
