/*
 * Requests a rewarded video when the component wakes, listens to the ad network's static callbacks
 * while it is enabled, and lets the player press the continue button only while a rewarded video
 * is ready. ShowVideo plays the stored ad once and then clears it. When the video closes with
 * "CLOSE_FINISHED", the level and item count saved by the death screen are written back into
 * DataManager and GameScene reloads, so the run continues. A spinner rotates every frame and is
 * hidden once any availability or failure answer arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using FyberPlugin;

public class AdsVideoManager : MonoBehaviour
{
    public Button continueButton;
    public Image progressBar;
    public int rotationSpeed = 500;

    /// <summary>
    /// Set in OnAdAvailable and cleared when no ad is available or after it is started; while it is
    /// null, ShowVideo does nothing.
    /// </summary>
    Ad rewardedVideoAd;

    // Use this for initialization
    void Awake()
    {
        progressBar.enabled = true;
        var requester = RewardedVideoRequester.Create();
        requester.NotifyUserOnCompletion(false);
        requester.Request();
    }

    void OnEnable()
    {
        // These handlers are removed in OnDisable, so the static events never call into a disabled
        // component.
        FyberCallback.AdFinished += OnAdFinished;
        FyberCallback.AdNotAvailable += OnAdNotAvailable;
        FyberCallback.AdAvailable += OnAdAvailable;
        FyberCallback.RequestFail += OnRequestFail;
    }

    void OnDisable()
    {
        FyberCallback.AdFinished -= OnAdFinished;
        FyberCallback.AdNotAvailable -= OnAdNotAvailable;
        FyberCallback.AdAvailable -= OnAdAvailable;
        FyberCallback.RequestFail -= OnRequestFail;
    }

    void OnAdNotAvailable(AdFormat adFormat)
    {
        progressBar.enabled = false;
        switch (adFormat)
        {
            // Only rewarded video answers change the button; other formats just hide the spinner.
            case AdFormat.REWARDED_VIDEO:
                rewardedVideoAd = null;
                continueButton.interactable = false;
                break;
        }
    }

    void OnAdAvailable(Ad ad)
    {
        progressBar.enabled = false;
        switch (ad.AdFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                rewardedVideoAd = ad;
                continueButton.interactable = true;
                break;
        }
    }

    /// <summary>
    /// A failed request hides the spinner but leaves the button as it was.
    /// </summary>
    void OnRequestFail(RequestError error)
    {
        progressBar.enabled = false;
        Debug.Log("OnRequestError: " + error.Description);
    }

    void OnAdFinished(AdResult result)
    {
        switch (result.AdFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                Debug.Log("rewarded video closed with result: " + result.Status + "and message: " + result.Message);
                // Any other close message disables the continue button and hides the spinner, so
                // the run does not resume.
                switch (result.Message)
                {
                    case "CLOSE_FINISHED":
                        // The death screen already zeroed these values in DataManager, so its
                        // saved copies are restored before the game scene loads.
                        DataManager.Instance.activeLevel = CanvasDeadScreenScript.Instance.getActiveLevel();
                        DataManager.Instance.itemCount = CanvasDeadScreenScript.Instance.getItemCount();
                        DataManager.Instance.SaveParams();
                        SceneManager.LoadScene("GameScene");
                        break;
                    default:
                        continueButton.enabled = false;
                        progressBar.enabled = false;
                        break;
                }
                break;
        }
    }

    public void ShowVideo()
    {
        if (rewardedVideoAd != null)
        {
            rewardedVideoAd.Start();
            // Cleared right after starting, so a second tap cannot replay the same ad.
            rewardedVideoAd = null;
        }
    }

    public void Update()
    {
        // The angle is in degrees per second. With rotationSpeed 500 at 60 fps, that is about 8.3
        // degrees each frame.
        this.progressBar.transform.Rotate(new Vector3(0, 0, 1), Time.deltaTime * rotationSpeed);
    }
}
