// Stand-in for the Unity Ads service (UnityEngine.Advertisements): an ad is always ready, and
// showing one reports Finished to the caller's callback on a later frame. Nothing is shown.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed = 0,
        Skipped = 1,
        Finished = 2,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Engine.Post(() => showOptions?.resultCallback?.Invoke(ShowResult.Finished));
        }
    }
}
