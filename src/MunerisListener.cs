/*
 * Implements the Muneris listener interfaces. Takeover_Delegate raises the static
 * onTakeoverDismissed event when a takeover fails to load or is dismissed. The message handlers
 * show one alert per credit message. Ad_Delegate sets CashCrazy.Bannerloaded when a banner loads.
 * The alert listeners quit on "OK", unpause on any close, or open the rating page.
 */
using UnityEngine;

class Takeover_Delegate : TakeoverListener
{
    public delegate void TakeoverFinishedDel();
    /// <summary>
    /// The event is static, so subscribers hear dismissals from any instance. It is null-checked
    /// because it is null when nothing has subscribed.
    /// </summary>
    public static event TakeoverFinishedDel onTakeoverDismissed;

    public Takeover_Delegate()
    {
    }

    //failed to load  takeover
    public void DidFailedToLoadTakeover()
    {
        Debug.LogError("Takeover load has failed");
	
        // A load failure raises the same event as a dismissal, so subscribers cannot tell the two
        // apart.
        featuredAppClosed();
    }

    //takeover finished loaded, ready to show
    public void DidFinishedLoadingTakeover()
    {
        Debug.Log("Takeover has finished loading");
    }

    public void OnDismissTakeover()
    {
        Debug.Log("Takeover has been dismissed");
        featuredAppClosed();
    }

    public bool ShouldShowTakeover()
    {
        // Returning true always allows the takeover to show.
        return true;
    }

    public void featuredAppClosed()
    {
        if (onTakeoverDismissed != null)
        {
            onTakeoverDismissed.Invoke();
        }
    }
}


class Offer_Delegate : TakeoverListener, OfferListener, MessageListener
{
    // takeover section
    public void DidFailedToLoadTakeover()
    {
        Debug.LogError("Takeover load has failed");
    }

    public void DidFinishedLoadingTakeover()
    {
        Debug.Log("Takeover has finished loading");
    }

    public void OnDismissTakeover()
    {
        Debug.Log("Takeover has been dismissed");
    }

    public bool ShouldShowTakeover()
    {
        return true;
    }


    // offer section
    public void OnMessagesFailed(string error)
    {
        Debug.LogError(error);
    }

    public void OnMessagesReceived(Message[] messages)
    {

        if (messages.Length == 0)
        {
            return;
        }

        int points = 0;

        foreach (Message o in messages)
        {
            // Only credit messages count, and each one gets its own alert.
            if (o.getMessageType() == MessageType.Credit)
            {
                Muneris.DisplayAlert("Points",
                    "You have received " + o.GetCredits() + " candies!", null, new string[]{"Okay"});
                points += (int)o.GetCredits();
                Debug.Log("You have received " + o.GetCredits() + " points!");
            }
        }
    }
}

class Message_Delegate : MessageListener
{

    public void OnMessagesFailed(string error)
    {
        Debug.LogError("Failed to receive messages: " + error);
    }

    public void OnMessagesReceived(Message[] messages)
    {

        if (messages.Length == 0)
        {
            Debug.Log("ON MESSAGES RECEIVED: B");
            return;
        }

        int points = 0;

        foreach (Message o in messages)
        {
            // The handling matches Offer_Delegate: one alert per credit message.
            if (o.getMessageType() == MessageType.Credit)
            {
                Muneris.DisplayAlert("Points",
                    "You have received " + o.GetCredits() + " candies!", null, new string[]{"Okay"});
                points += (int)o.GetCredits();
                Debug.Log("You have received " + o.GetCredits() + " points!");
            }
        }
    }
}
class Ad_Delegate : AdListener
{
    public void OnBannerClosed()
    {
        Debug.Log("BANNER CLOSED");
    }

    public void OnBannerFailed(string error)
    {
        
        Debug.Log("BANNER FAILED: " + error);
    }

    public void OnBannerLoaded()
    {
        Debug.Log("BANNER LOADED");
        // This flag is only ever set; closing or failing a banner does not clear it.
        CashCrazy.Bannerloaded = true;
        
    }
}

class QuitAlert_Listener : AlertListener
{
    public void OnAlertClosed(string option)
    {
        switch(option)
        {
            // The option strings must match exactly. Any option other than "OK" leaves the app
            // running.
            case "OK":
            Application.Quit();
            break;
            case "Cancel":
            break;
        }
    }
}

class FreeGiftAlert_Listener : AlertListener
{
    public void OnAlertClosed(string option)
    {

    }
}

class UnpauseAlert_Listener : AlertListener
{
	public void OnAlertClosed(string option)
	{
		// Any close option restores normal time, undoing a pause.
		Time.timeScale = 1 ;
	}
}

class RateAlert_Listener : AlertListener
{
    string ratePage = "https://play.google.com/store/apps/details?id=com.tordavex.google.aHerosTale";


    public void OnAlertClosed(string option)
    {

        // Only "OK" opens the page and stores 1 under the "rate" key.
        if (option == "OK")
        {
            Application.OpenURL(ratePage);
            PlayerPrefs.SetInt("rate", 1);
        }
    }
}
