namespace MobileGameFramework.Analytics
{
	public interface IAnalyticsHandler
	{
		void Init(AnalyticsConfiguration configuration);
		void TrackEvent(string eventID);
		void TrackEvent(string eventID, float value);
		void TrackEvent(string eventID, int value);
	}
}
