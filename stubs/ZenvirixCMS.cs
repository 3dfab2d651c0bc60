// Stand-in for ZenvirixCMS, the publisher's ad, video, analytics and purchase service, which is not rebuilt
// here: nothing is shown, sent or sold. Purchases answer unpaid, and nothing is unlocked or removed.
using UnityEngine;

public class ZenvirixCMS
{
    static ZenvirixCMS instance;

    public static ZenvirixCMS Instance
    {
        get
        {
            if (instance == null) instance = new ZenvirixCMS();
            return instance;
        }
    }

    public void StartCMSAction(string action) { Debug.Log("ZenvirixCMS: no ad or video is available here (" + action + ")"); }

    public void FlurryEvent(string logEvent) { Debug.Log("ZenvirixCMS: analytics event " + logEvent); }

    public void BuyUnlockAll() { Debug.Log("ZenvirixCMS: UnlockAll not paid; nothing is unlocked"); }

    public void BuyRemoveAds() { Debug.Log("ZenvirixCMS: RemoveAds not paid; ads stay"); }

    public void Restore() { Debug.Log("ZenvirixCMS: no purchase to restore"); }
}
