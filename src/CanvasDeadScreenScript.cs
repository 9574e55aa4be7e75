/*
 * Death screen. On Start it applies the sound setting and moves the finished run's level and item
 * count out of DataManager into private copies, saving zeros in their place. It then shows the
 * score, picks the background by theme and records a new best score. Extra buttons are hidden
 * while the tutorial is unfinished, and the device language is applied. Each button handler plays
 * the click sound and waits for the clip's length through a DOTween sequence before it acts. The
 * static Instance lets AdsVideoManager read the saved copies back when a rewarded video lets the
 * player continue.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SmartLocalization;
using DG.Tweening;
using KHD;

public class CanvasDeadScreenScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest death screen; it is not cleared on destroy.
    /// </summary>
    public static CanvasDeadScreenScript Instance { get; set; }

    public Text scoreText;
    public Text bestScoreText;
    public SpriteRenderer background;
    public List<Sprite> sprites;
    public AudioSource buttonsAudioSource;
    public GameObject continueButton;
    public GameObject rateButton;
    public GameObject shareButton;
    public GameObject progressBar;
    public Text continueText;

    /// <summary>
    /// These keep the raw values read from DataManager, which may be negative, while the displayed
    /// score is clamped.
    /// </summary>
    int tempScore;
    int tempItemCount;

    void Awake ()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        if (DataManager.Instance.isSoundOn == 1)
        {
            AudioListener.volume = 1.0f;
        }
        else
        {
            AudioListener.volume = 0.0f;           
        }
        int score = DataManager.Instance.activeLevel;
        tempScore = score;
        tempItemCount = DataManager.Instance.itemCount;
        // The stored run is zeroed and saved at once, so it only survives through the copies above
        // if the player continues.
        DataManager.Instance.activeLevel = 0;
        DataManager.Instance.itemCount = 0;
        DataManager.Instance.SaveParams();
        // A negative level shows as "0"; for example, -1 becomes "0".
        scoreText.text = Mathf.Max(0, score).ToString();
        // A theme outside 0 to 2 leaves the background unchanged. sprites needs an entry for each
        // theme index that is used.
        switch (DataManager.Instance.theme)
        {   //Themes
            case 0:
                background.sprite = sprites[0];
                break;
            case 1:
                background.sprite = sprites[1];
                break;
            case 2:
                background.sprite = sprites[2];
                break;
        }
        if(DataManager.Instance.isFirstStart == 1) //If tutorial was not finished, disable all additional buttons
        {
            continueButton.SetActive(false);
            rateButton.SetActive(false);
            shareButton.SetActive(false);
            progressBar.SetActive(false);
        }
        // Compares the unclamped score; the second save happens only on a new record.
        if (score > DataManager.Instance.bestScore)
        {
            DataManager.Instance.bestScore = score;
            DataManager.Instance.SaveParams();
        }
        bestScoreText.text = "best: " + DataManager.Instance.bestScore;
        // The null callback ignores the result; the best score is reported each time this screen
        // starts.
        Social.ReportScore(DataManager.Instance.bestScore, "YOUR_LEADERBOARD_ID", null);
        LanguageManager lm = LanguageManager.Instance;
        // Removed again in OnDestroy.
        lm.OnChangeLanguage += OnChangeLanguage;
        var languageCode = PreciseLocale.GetLanguage();
        // Portuguese and Chinese are narrowed to a regional code only for exact IDs. For example,
        // "pt" with ID "pt-BR" becomes "pt-BR", but "pt" with "pt-PT" stays "pt". Other codes pass
        // through unchanged.
        switch (languageCode) //Update language
        {
            case "pt":
                if (PreciseLocale.GetLanguageID() == "pt-BR")
                {
                    languageCode = "pt-BR";
                }
                break;
            case "zh":
                if (PreciseLocale.GetLanguageID() == "zh-CHS")
                {
                    languageCode = "zh-CHS";
                }
                break;
        }
        // The handler is subscribed above, before this call, so continueText can update if the
        // change raises OnChangeLanguage.
        lm.ChangeLanguage(languageCode);
    }

    void OnChangeLanguage(LanguageManager languageManager) //Update language
    {
        continueText.text = languageManager.GetTextValue("Pigeon.Continue");
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnDestroy()
    {
        // Skips unsubscribing when no LanguageManager exists.
        if (LanguageManager.HasInstance)
        {
            LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
        }
    }

    public void onBackButton() //Main menu button
    {
        DataManager.Instance.activeLevel = 0;
        DataManager.Instance.itemCount = 0;
        DataManager.Instance.SaveParams();
        buttonsAudioSource.Play();
        // The scene change waits for the click clip's full length, so clip must be assigned.
        DOTween.Sequence().AppendInterval(buttonsAudioSource.clip.length).AppendCallback(() =>
        {
            SceneManager.LoadScene("MainScene");
        });
    }

    /// <summary>
    /// Like the back button, this leaves the stored run at zero. The tutorial-or-game choice reads
    /// isFirstStart when the delay ends.
    /// </summary>
    public void onRetryButton() //Retry button
    {
        buttonsAudioSource.Play();
        DataManager.Instance.activeLevel = 0;
        DataManager.Instance.itemCount = 0;
        DataManager.Instance.SaveParams();
        DOTween.Sequence().AppendInterval(buttonsAudioSource.clip.length).AppendCallback(() =>
        {
            if (DataManager.Instance.isFirstStart == 0)
            {
                SceneManager.LoadScene("GameScene");
            }
            else //If tutorial was not finished, start tutorial from first level
            {
                SceneManager.LoadScene("TutorialScene");
            }
        });
    }

    public void onRateUsButton() //Rate us button
    {
        buttonsAudioSource.Play();
        DOTween.Sequence().AppendInterval(buttonsAudioSource.clip.length).AppendCallback(() =>
        {
            Application.OpenURL("market://details?id=by.belrolio.mailpigeon");
        });
    }

    public void onShareButton() //Share button
    {
        // Logs the play count and record; the delayed callback is empty, so only the sound and the
        // event happen.
        FlurryAnalytics.Instance.LogEventWithParameters("Share on death screen clicked", new Dictionary<string, string> { { "Levels played", DataManager.Instance.levelsPlayed.ToString() }, { "Player record", DataManager.Instance.bestScore.ToString() } });
        buttonsAudioSource.Play();
        DOTween.Sequence().AppendInterval(buttonsAudioSource.clip.length).AppendCallback(() =>
        {
        });
    }

    public void onContinueButton() //Continue button
    {
        buttonsAudioSource.Play();
        DOTween.Sequence().AppendInterval(buttonsAudioSource.clip.length).AppendCallback(() =>
        {
            // Needs AdsVideoManager on the same GameObject, and does nothing if no rewarded video
            // is stored.
            GetComponent<AdsVideoManager>().ShowVideo();
        });
    }

    /// <summary>
    /// Returns the level as it was before Start zeroed DataManager; AdsVideoManager reads it when a
    /// rewarded video finishes.
    /// </summary>
    public int getActiveLevel()
    {
        return tempScore;
    }

    public int getItemCount()
    {
        return tempItemCount;
    }
}
