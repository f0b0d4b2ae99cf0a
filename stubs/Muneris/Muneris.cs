// Stand-in for the Muneris ad and analytics SDK: there is no ad network here. A banner is a blank one that
// loads at once and closes when asked, there is never a takeover to show, and every other call prints one line.
using UnityEngine;

/// <summary>
/// Holds the listener interfaces the game implements and a static class that calls them back within
/// the same call: LoadAds reports the banner loaded, LoadTakeover reports a failed load, and
/// DisplayAlert never calls its listener.
/// </summary>
public interface AdListener
{
	void OnBannerClosed();
	void OnBannerFailed(string error);
	void OnBannerLoaded();
}

public interface TakeoverListener
{
	void DidFailedToLoadTakeover();
	void DidFinishedLoadingTakeover();
	void OnDismissTakeover();
	bool ShouldShowTakeover();
}

public interface MessageListener
{
	void OnMessagesFailed(string error);
	void OnMessagesReceived(Message[] messages);
}

public interface AlertListener
{
	void OnAlertClosed(string option);
}

public interface OfferListener
{
}

public enum MessageType { Credit }

public class Message
{
	readonly MessageType type;
	readonly long credits;
	public Message(MessageType type, long credits) { this.type = type; this.credits = credits; }
	public MessageType getMessageType() { return type; }
	public long GetCredits() { return credits; }
}

public static class Muneris
{
	public enum AdAlignment { TOP_LEFT, BOTTOM_CENTER, AlignTop }

	static AdListener banner;

	public static void LoadAds(string zone, AdListener listener, AdAlignment alignment)
	{
		Log("LoadAds " + zone + " " + alignment);
		banner = listener;
		listener.OnBannerLoaded();
	}

	public static void CloseAds()
	{
		Log("CloseAds");
		AdListener closed = banner;
		banner = null;
		if (closed != null) closed.OnBannerClosed();
	}

	public static void LoadTakeover(string zone, TakeoverListener listener)
	{
		Log("LoadTakeover " + zone);
		listener.DidFailedToLoadTakeover();
	}

	public static void ShowMoreApps() { Log("ShowMoreApps"); }
	public static void ShowCustomerSupport() { Log("ShowCustomerSupport"); }
	public static void LogEvent(string name) { Log("LogEvent " + name); }
	public static void LogEventParams(string name, params object[] parameters) { Log("LogEventParams " + name + " " + string.Join(", ", parameters)); }
	public static void CompleteAction(string action) { Log("CompleteAction " + action); }
	public static void DisplayAlert(string title, string message, AlertListener listener, string[] buttons)
	{
		Log("DisplayAlert " + title + ": " + message + " [" + string.Join(", ", buttons) + "]");
	}

	static void Log(string line) { Debug.Log("[muneris] " + line); }
}
