// Stand-ins for the plug-ins and services that cannot be had here: the locale plug-in (KHD), the
// analytics service (FlurryAnalytics), the ad service (FyberPlugin), and two imported namespaces
// of which nothing is used (Facebook.Unity, TORVONO). Each logs what it would send.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace KHD
{
    public static class PreciseLocale
    {
        /// <summary>Two-letter code of the system UI language.</summary>
        public static string GetLanguage() => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        /// <summary>Full name of the system UI language, e.g. pt-BR.</summary>
        public static string GetLanguageID() => CultureInfo.CurrentUICulture.Name;
    }
}

/// <summary>The analytics service: events and their parameters are logged.</summary>
public class FlurryAnalytics
{
    public static FlurryAnalytics Instance { get; } = new FlurryAnalytics();
    public void LogEvent(string eventName) => Debug.Log("Analytics: " + eventName);
    public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters) =>
        Debug.Log("Analytics: " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + ": " + p.Value)) + "}");
}

namespace FyberPlugin
{
    public enum AdFormat { REWARDED_VIDEO, INTERSTITIAL }
    public enum AdStatus { OK, Error }

    /// <summary>How the ad service answers: by default every request gets an ad that is watched to the end.
    /// A test may set these.</summary>
    public static class FyberStandIn
    {
        public static bool adAvailable = true;
        public static string requestError;
        public static string finishMessage = "CLOSE_FINISHED";
    }

    public class RequestError
    {
        public string Description { get; internal set; }
    }

    public class AdResult
    {
        public AdFormat AdFormat { get; internal set; }
        public AdStatus Status { get; internal set; }
        public string Message { get; internal set; }
    }

    public class Ad
    {
        public AdFormat AdFormat { get; internal set; }

        /// <summary>Shows nothing; the ad ends on a later frame.</summary>
        public void Start()
        {
            Debug.Log("Ads: " + AdFormat + " started");
            string message = FyberStandIn.finishMessage;
            Engine.Later(() => FyberCallback.Finish(new AdResult { AdFormat = AdFormat, Status = AdStatus.OK, Message = message }));
        }
    }

    public static class FyberCallback
    {
        public static event Action<Ad> AdAvailable;
        public static event Action<AdFormat> AdNotAvailable;
        public static event Action<RequestError> RequestFail;
        public static event Action<AdResult> AdFinished;

        internal static void Finish(AdResult result) => AdFinished?.Invoke(result);

        /// <summary>The answer to a request comes on a later frame, as the service's do.</summary>
        internal static void Request(AdFormat format)
        {
            Debug.Log("Ads: " + format + " requested");
            string error = FyberStandIn.requestError;
            bool available = FyberStandIn.adAvailable;
            Engine.Later(() =>
            {
                if (error != null) RequestFail?.Invoke(new RequestError { Description = error });
                else if (available) AdAvailable?.Invoke(new Ad { AdFormat = format });
                else AdNotAvailable?.Invoke(format);
            });
        }
    }

    public class RewardedVideoRequester
    {
        public static RewardedVideoRequester Create() => new RewardedVideoRequester();
        public RewardedVideoRequester NotifyUserOnCompletion(bool notify) => this;
        public void Request() => FyberCallback.Request(AdFormat.REWARDED_VIDEO);
    }

    public class InterstitialRequester
    {
        public static InterstitialRequester Create() => new InterstitialRequester();
        public void Request() => FyberCallback.Request(AdFormat.INTERSTITIAL);
    }
}

namespace Facebook.Unity
{
    /// <summary>Imported by the game; nothing in it is used.</summary>
    public static class Unused { }
}

namespace TORVONO
{
    /// <summary>Imported by the game; nothing in it is used.</summary>
    public static class Unused { }
}
