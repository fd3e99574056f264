/*
 * Drives the in-game HUD. It subscribes to the game manager's hit and letter events to update the
 * score and flash the current word, marks the game as started on Show and stops it on Hide.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class UIGameWindow : UIWindow 
{
    [SerializeField]
    private Text scoreText;
    [SerializeField]
    private Transform bestText;

    [Header("Word Panel")]
    [SerializeField]
    private RectTransform wordPanel;
    [SerializeField]
    private GameObject crossLine;
    [SerializeField]
    private UIColoredText[] letters;

    protected override void Start()
    {
        base.Start();
        // Subscribed once in Start; the label shows the hit count passed by the event.
        GameManager.Instance.onHit += (hits) => scoreText.text = hits.ToString();
        GameManager.Instance.onLetterCollect += ShowWord;
    }
    public override void Show()
    {
        base.Show();

        GameManager.Instance.IsGameStarted = true;
        bestText.localScale = new Vector3(1f, 0f, 1f);
    }
    public override void Hide()
    {
        GameManager.Instance.StopGame();
        base.Hide();
    }

    private void ShowWord()
    {
        // Letter pickups are ignored unless the controller is in the GAME state.
        if (Controller.State != MenuState.GAME) return;
        wordPanel.DOKill();
        wordPanel.anchoredPosition = new Vector2(-480f, wordPanel.anchoredPosition.y);
        // The cross line shows only once every letter is collected, for example a progress of 4 on
        // a four-letter word.
        crossLine.SetActive(GameManager.Instance.CurrentWordProgress == GameManager.Instance.CurrentWord.Length);

        // Letters below the progress index are at full alpha; the rest are gray at 0.85 alpha and
        // marked inverse. The word length must not exceed letters.Length.
        for (int i = 0; i < GameManager.Instance.CurrentWord.Length; ++i)
        {
            letters[i].gameObject.SetActive(true);
            letters[i].Text = GameManager.Instance.CurrentWord[i].ToString();
            letters[i].isInverse = GameManager.Instance.CurrentWordProgress <= i;
            letters[i].UpdateColor();
            if (i < GameManager.Instance.CurrentWordProgress)
            {
                letters[i].SetAlpha(1f);
            }
            else
            {
                letters[i].Color = Color.gray;
                letters[i].SetAlpha(0.85f);
            }
        }

        for (int i = GameManager.Instance.CurrentWord.Length; i < letters.Length; ++i)
        {
            letters[i].gameObject.SetActive(false);
        }

        // The panel slides in from x -480 over 0.3 s, waits 0.5 s, then slides out to +480.
        wordPanel.DOAnchorPosX(0f, 0.3f).OnComplete(() =>
        {
            wordPanel.DOAnchorPosX(480f, 0.3f).SetDelay(0.5f);
        });
    }
}
