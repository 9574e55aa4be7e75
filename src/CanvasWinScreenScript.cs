using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using KHD;

/// <summary>
/// Win screen. It reports achievements, decides whether to show the rate prompt and shows an
/// interstitial ad every fourth level.
/// </summary>
public class CanvasWinScreenScript : MonoBehaviour
{
    public Text scoreText;
    public AudioSource buttonsAudioSource;
    public GameObject rateUsPanel;

    // Use this for initialization
    void Start()
    {
        if (DataManager.Instance.isSoundOn == 1) //If sound is enabled on setting screen
        {
            AudioListener.volume = 1.0f;
        }
        else
        {
            AudioListener.volume = 0.0f;
        }
        scoreText.text = Mathf.Max(0, DataManager.Instance.activeLevel).ToString(); //Set score
        if (Social.localUser.authenticated) //If user is logged in Google Play
        {
            // Progress is sent only on the exact level, so a run that skips past a threshold never
            // reports it.
            switch (DataManager.Instance.activeLevel)//send achievement progress if some achievements are achieved
            {
                case 5:
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LEVEL_5", 100d, null);
                    break;
                case 10:
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LEVEL_10", 100d, null);
                    break;
                case 25:
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LEVEL_25", 100d, null);
                    break;
                case 50:
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LEVEL_50", 100d, null);
                    break;
                case 100:
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LEVEL_100", 100d, null);
                    break;
            }

        }
        if (DataManager.Instance.wasRateUsClosed == 0) //Rate us popup
        {
            if (DataManager.Instance.wasRateUsDelayed == 0) //If alert was not delayed
            {
                // Level 0 is excluded because 0 % 10 is also 0.
                if (DataManager.Instance.activeLevel % 10 == 0 && DataManager.Instance.activeLevel != 0) //If player has completed 10, 20, 30, etc levels
                {
                    rateUsPanel.SetActive(true);//Display rate us popup
                }
            }
            else//Rate us popup was delayed
            {
                // After "later", the prompt shows on levels 10, 40, 70 and so on, since (40 - 10)
                // % 30 == 0.
                if ((DataManager.Instance.activeLevel - 10) % 30 == 0 && DataManager.Instance.activeLevel != 0) //If player has completed 10, 40, 70, etc levels after delay
                {
                    rateUsPanel.SetActive(true); //Display rate us popup
                }
            }
        }
        // Level 0 also satisfies this check, so an ad is shown on that level as well.
        if (DataManager.Instance.activeLevel % 4 == 0) //If user has played 4 game levels
        {
            ShowAd(); //Show ad
        }
    }

    public void ShowAd()
    {
        // Needs a scene object named "FyberObject" carrying a FyberManager; otherwise this throws.
        GameObject.Find("FyberObject").GetComponent<FyberManager>().ShowInterstitial();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void onWinButton()
    {
        buttonsAudioSource.Play();
        DOTween.Sequence().AppendInterval(buttonsAudioSource.clip.length).AppendCallback(() =>
        {
            SceneManager.LoadScene("GameScene");
        });
    }

    public void onClosePopUpButton() //Rate us alert cancel button
    {
        rateUsPanel.SetActive(false);
        DataManager.Instance.wasRateUsClosed = 1;
        DataManager.Instance.SaveParams();
        buttonsAudioSource.Play();
        DOTween.Sequence().AppendInterval(buttonsAudioSource.clip.length).AppendCallback(() =>
        {
        });
    }

    public void onLaterPopUpButton() //Rate us alert later button
    {
        rateUsPanel.SetActive(false);
        DataManager.Instance.wasRateUsDelayed = 1;
        DataManager.Instance.SaveParams();
        buttonsAudioSource.Play();
        DOTween.Sequence().AppendInterval(buttonsAudioSource.clip.length).AppendCallback(() =>
        {
        });
    }

    public void onRatePopUpButton() //Rate us alert rate us button
    {
        FlurryAnalytics.Instance.LogEventWithParameters("Rate us on pop-up clicked", new Dictionary<string, string> { { "Levels played", DataManager.Instance.levelsPlayed.ToString() }, { "Player record", DataManager.Instance.bestScore.ToString() } });
        buttonsAudioSource.Play();
        DOTween.Sequence().AppendInterval(buttonsAudioSource.clip.length).AppendCallback(() =>
        {
            rateUsPanel.SetActive(false);
            DataManager.Instance.wasRateUsClosed = 1;
            DataManager.Instance.SaveParams();
            Application.OpenURL("market://details?id=by.belrolio.mailpigeon");
        });
    }

}
