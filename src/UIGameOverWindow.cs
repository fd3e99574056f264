/*
 * Runs the game-over screen. On Show it pushes itself onto the controller's window stack unless
 * the state is already GAME_OVER, and resets the buttons and best text. A coroutine then captures
 * a region of the screen into a shared texture, shows it as a sprite, drops the ball and reveals
 * the widgets and buttons in sequence. The screenshot button switches into a SCREENSHOOT state; a
 * second press while in that state writes the texture as a numbered PNG under the persistent data
 * folder and animates the preview into the button. Hide clears the flags, unwinds two stack
 * entries, reshows whatever is left on top and asks the game manager to generate again.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class UIGameOverWindow : UIWindow 
{
    /// <summary>
    /// Subfolder of Application.persistentDataPath for saved PNGs; Awake creates it if it is
    /// absent.
    /// </summary>
    private string directoryName = "Screens";
    private string path;
    private string mainPath = string.Empty;

    [SerializeField]
    private Transform screenshotPanel;

    [SerializeField]
    private Transform screenshotButton;

    [SerializeField]
    private Image scrImage;

    [SerializeField]
    private RectTransform buttons;

    [SerializeField]
    private Text bestText;
    /// <summary>
    /// Zero-height scale that collapses the best text until TakeScreenShot tweens its Y scale back
    /// to 1.
    /// </summary>
    private Vector3 buttonsScale = new Vector3(1f, 0f, 1f);
    
    [Header("Widgets")]
    [SerializeField]
    private UIWidget wordWidget;
    [SerializeField]
    private UIWidget giftWidget;
    [SerializeField]
    private UIWidget infoWidget;
    [SerializeField]
    private UIWidget likeUsWidget;
    [SerializeField]
    private UIWidget videoWidget;

    /// <summary>
    /// isSaved stops a second PNG being written for the same game over; Hide clears both flags.
    /// </summary>
    private bool isSaved = false;
    private bool isDone = false;

    private Rect ballRect;
    private Rect screenshotRect;

    private Vector2 buttonsPos;

    private List<UIWidget> widgets = new List<UIWidget>();
    /// <summary>
    /// Static, so the last capture is shared across instances; TakeScreenShot destroys the previous
    /// texture before making a new one.
    /// </summary>
    public static Texture2D ScreenShot { get; set; }

    private void Awake()
    {
        path = Application.persistentDataPath + "/";
        mainPath = path + directoryName + "/";

        if (!Directory.Exists(mainPath))
        {
            Directory.CreateDirectory(mainPath);
        }
        CalculateRects();
        // The buttons start 220 units below their resting anchor, and ShowWidgets tweens them up
        // to Y 0.
        buttonsPos = new Vector2(0f, -220f);
    }

    private void CalculateRects()
    {
        // Rects are in pixels from the screen's bottom-left. On a 480x800 screen ballRect is x 1,
        // y 160, width 477, height min(478, 640) = 478; screenshotRect uses margin 60 and offset
        // 220 * (480 / 480) = 220, giving 60, 220, 360, min(360, 580) = 360.
        int margin = Screen.width / 8;
        int scaleDiff = (int)(220f * (Screen.width / 480f));
        ballRect = new Rect(
            1, Screen.height / 5,
            Screen.width - 3, Mathf.Min(Screen.width - 2, Screen.height - Screen.height / 5));
        screenshotRect = new Rect(
            margin,
            scaleDiff,
            Screen.width - 2 * margin, Mathf.Min(Screen.width - 2 * margin, Screen.height - scaleDiff));
    }

    public override void Show()
    {
        // Widgets are hidden first so the staggered reveal in ShowWidgets starts from nothing
        // shown.
        HideWidgets();
        if (Controller.State != MenuState.GAME_OVER)
        {
            Controller.UIStack.Push(this);
        }
        gameObject.SetActive(true);
        // The coroutine first yields to the end of the frame, so the resets below run before any
        // capture or animation.
        StartCoroutine(TakeScreenShot());
        UpdateUI();
        bestText.transform.localScale = buttonsScale;
        buttons.anchoredPosition = buttonsPos;
        // Stops any running tween on the buttons so it cannot move them away from the reset
        // position.
        buttons.DOKill();
    }

    public override void Hide()
    {
        isDone = false;
        isSaved = false;
        bestText.transform.DOKill();
        buttons.transform.DOKill();
        gameObject.SetActive(false);
        // Two entries are removed: this window, then the one beneath it, which is also
        // deactivated. The entry left on top, if any, is shown again.
        Controller.UIStack.Pop();
        Controller.UIStack.Peek().gameObject.SetActive(false);
        Controller.UIStack.Pop();
        if (Controller.UIStack.Count > 0) 
        {
            Controller.UIStack.Peek().Show();
        }
        GameManager.Instance.Generate(false);
    }

    public void OnBackClick()
    {
        AudioManager.Instance.PlaySound("Tap");
        // When the preview is open, it is closed through UIManager before the whole window is
        // hidden.
        if (UIManager.Instance.State == MenuState.SCREENSHOOT)
        {
            UIManager.Instance.Back(false);
        }
        Hide();
    }

    public void OnScreenShotClick()
    {
        // In the SCREENSHOOT state a press either saves (first time) or just goes back; outside
        // that state it opens the preview.
        if (UIManager.Instance.State == MenuState.SCREENSHOOT)
        {
            if (!isSaved)
            {
                SaveScreenShot();
                // The panel shrinks and flies to the button over 0.3 s, and UIManager goes back
                // only once the move completes.
                screenshotPanel.DOScale(0f, 0.3f);
                screenshotPanel.DOMove(screenshotButton.position, 0.3f).OnComplete(() =>
                   {
                       UIManager.Instance.Back(true);
                   });
                AudioManager.Instance.PlaySound("Photo");


            }
            else
            {
                UIManager.Instance.Back();
            }
        }
        else
        {
            // The camera sound plays only if nothing has been saved yet for this game over.
            AudioManager.Instance.PlaySound(isSaved ? "Tap" : "Photo");
            ShowScreenShot();
        }
    }

    private void ShowScreenShot()
    {
        // Setting the state is what opens the preview; isDone only guards the early return and is
        // also set by TakeScreenShot.
        UIManager.Instance.State = MenuState.SCREENSHOOT;
        if (isDone)
        {
            return;
        }
        isDone = true;
    }

    public void OnAwardsClick()
    {
        AudioManager.Instance.PlaySound("Tap");
        GooglePlayServicesController.Instance.ShowAchievements();
    }

    public void OnLeaderboardClick()
    {
        AudioManager.Instance.PlaySound("Tap");
        GooglePlayServicesController.Instance.ShowLeaderboard();
    }

    private void UpdateUI()
    {
        // The score is compared with the stored best: a score of 12 over a best of 10 shows NEW
        // BEST: 12, while a tie shows BEST with the stored value.
        if (GameManager.Instance.BestScore < GameManager.Instance.Score)
        {
            bestText.text = string.Format("NEW BEST: {0}", GameManager.Instance.Score);
        }
        else
        {
            bestText.text = string.Format("BEST: {0}", GameManager.Instance.BestScore);
        }
    }
    #region Widgets
    private void HideWidgets()
    {
        wordWidget.Hide(true);
        giftWidget.Hide(true);
        infoWidget.Hide(true);
        likeUsWidget.Hide(true);
        videoWidget.Hide(true);
    }

        private void ShowWidgets()
        {
            widgets.Clear();
            // The list is built in the connection callback. When connected and the like-us widget
            // is enabled, a 25% roll shows that widget alone. Otherwise video is added on a 75%
            // roll when connected, word if enabled, gift only if fewer than two are listed so far,
            // and info always.
            ADSManager.Instance.CheckConnection(success => 
            {
                if (success && likeUsWidget.IsEnabled  && Random.value < 0.25f) {
                    widgets.Add(likeUsWidget);
                }
                else {
                    if (success && Random.value < 0.75f) {
                        widgets.Add(videoWidget);
                    }
                    if (wordWidget.IsEnabled) {
                        widgets.Add(wordWidget);
                    }
                    if (giftWidget.IsEnabled && widgets.Count < 2) {
                        widgets.Add(giftWidget);
                    }
                    widgets.Add(infoWidget);
                }
                // Each widget starts 0.3 s after the previous one, so three widgets start at 0,
                // 0.3 and 0.6 s. t keeps the last tween, so the buttons rise 0.3 s after the final
                // widget finishes.
                Tweener t = null;
                for (int i = 0; i < widgets.Count; ++i) {
                    t = widgets[i].Show().SetDelay(0.3f * i);
                }
                if (t != null) 
                {
                    t.OnComplete(() => 
                        {
                            buttons.DOAnchorPosY(0f, 0.5f).SetDelay(0.3f).SetEase(Ease.OutBack);
                        }
                    );
                }
                else 
                {
                    buttons.DOAnchorPosY(0f, 0.5f).SetDelay(0.3f).SetEase(Ease.OutBack);
                }
            }
            );
        }
        #endregion
    #region Screen shot
    private IEnumerator TakeScreenShot()
    {
        yield return new WaitForEndOfFrame();
        // ReadPixels copies from the current render target, so it has to run after
        // WaitForEndOfFrame. The last game over's texture and sprite are released first.
        if (ScreenShot != null)
            Destroy(ScreenShot);
        if (scrImage.sprite != null)
            Destroy(scrImage.sprite);
        // The texture is sized to ballRect, so only that region is read, and it is written at the
        // texture's origin.
        ScreenShot= new Texture2D((int)ballRect.width, (int)ballRect.height);
        ScreenShot.ReadPixels(ballRect, 0, 0);

        // Waits five frames before Apply uploads the read pixels.
        for (int i = 0; i < 5; ++i)
        {
            yield return null;
        }

        ScreenShot.Apply();
        yield return new WaitForEndOfFrame();
        isDone = true;

        // A pivot of Vector2.zero puts the sprite's origin at its bottom-left corner.
        scrImage.sprite = Sprite.Create(ScreenShot, new Rect(0f, 0f, ScreenShot.width, ScreenShot.height), Vector2.zero);
        bestText.transform.DOKill();
        bestText.transform.DOScaleY(1f, 0.5f);
        // The ball falls and the widgets appear only after the pixels were read, so neither is in
        // the capture.
        GameManager.Instance.CurrentBall.FallBall();
        ShowWidgets();
    }

    private void SaveScreenShot()
    {
        var bytes = ScreenShot.EncodeToPNG();
        // The counter lives in PlayerPrefs, so names keep increasing across sessions: with a
        // stored 4 the file is Screen5.png and 5 is written back.
        int count = PlayerPrefs.GetInt("ScreenshotsCount", 0);
        PlayerPrefs.SetInt("ScreenshotsCount", ++count);
        string imgName = string.Format("{0}Screen{1}.png", mainPath, count);
        File.WriteAllBytes(imgName, bytes);
        isSaved = true;
    }
    #endregion
}
