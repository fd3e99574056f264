/*
 * Shows a word to collect and its reward, or a cooldown while one is running. When no cooldown is
 * running, OnShow lays out the current word's letters, coloring collected ones and graying the
 * rest, and offers the coin button once every letter is in. Claiming sets the shared word timer to
 * UpTime plus wordDelay, adds length times letterCost to the bonus, moves to the next word and
 * opens the bonus window. During a cooldown every slot shows "?" while FixedUpdate counts down and
 * formats the time.
 */
using UnityEngine;
using UnityEngine.UI;

public class WordWidget : UIWidget
{
    [Header("Word Panel")]
    [SerializeField]
    private Text wordCountText;
    [SerializeField]
    private Image wordCoin;
    [SerializeField]
    private GameObject coinButton;
    [SerializeField]
    private GameObject wordTimer;
    [SerializeField]
    private Text wordTimerText;
    [SerializeField]
    private GameObject crossLine;
    [SerializeField]
    private Text[] letters;

    /// <summary>
    /// Dark gray at about 78% opacity, used for letters not yet collected.
    /// </summary>
    private Color notActiveColor = new Color(41 / 255f, 41 / 255f, 41 / 255f, 200 / 255f);

    private bool isTimerOn;
    private float remainedTime;
    private int time;

    public override bool IsEnabled
    {
        get { return GameManager.Instance.CurrentWordTimer <= 0; }
    }

    protected override void OnShow()
    {
        if (GameManager.Instance.CurrentWordTimer <= 0)
        {
            // letters needs at least as many entries as the current word has characters, since
            // each index is used directly.
            for (int i = 0; i < GameManager.Instance.CurrentWord.Length; i++)
            {
                letters[i].gameObject.SetActive(true);
                letters[i].text = GameManager.Instance.CurrentWord[i].ToString();
                // Example: a 5-letter word with progress 2 colors letters 0 and 1 with moonColor
                // and grays letters 2 to 4.
                if (i >= GameManager.Instance.CurrentWordProgress)
                    letters[i].color = notActiveColor;
                else
                    letters[i].color = UIColorSelecter.Instance.moonColor;
            }

            for (int i = GameManager.Instance.CurrentWord.Length; i < letters.Length; i++)
                letters[i].gameObject.SetActive(false);

            wordCoin.gameObject.SetActive(true);
            wordTimer.gameObject.SetActive(false);

            bool isDone = GameManager.Instance.CurrentWordProgress == GameManager.Instance.CurrentWord.Length;

            coinButton.SetActive(isDone);

            // Example: a 5-letter word with letterCost 20 shows "+100".
            wordCountText.text = string.Format("+{0}", GameManager.Instance.CurrentWord.Length * GameManager.Instance.settings.letterCost);
            crossLine.SetActive(isDone);
        }
        else
        {
            crossLine.SetActive(false);
            for (int i = 0; i < letters.Length; i++)
            {
                letters[i].gameObject.SetActive(true);
                // Every slot is shown, so the word and its length stay hidden until the cooldown
                // ends.
                letters[i].text = "?";
                letters[i].color = notActiveColor;
            }

            wordCoin.gameObject.SetActive(false);
            wordTimer.gameObject.SetActive(true);
            isTimerOn = true;
            // A local copy that FixedUpdate counts down on its own, as in the gift panel.
            remainedTime = GameManager.Instance.CurrentWordTimer;

        }
    }

    public void OnWordPanelClick()
    {
        // Clicks before the word is complete do nothing.
        if(GameManager.Instance.CurrentWordProgress == GameManager.Instance.CurrentWord.Length)
        {
            AudioManager.Instance.PlaySound("Tap");
            coinButton.SetActive(false);

            int upTime = (int)TimerManager.Instance.UpTime;
            GameManager.Instance.CurrentWordTimer = upTime + GameManager.Instance.settings.wordDelay;

            UIManager.Instance.CurrentBonus += GameManager.Instance.CurrentWord.Length * GameManager.Instance.settings.letterCost;

            GameManager.Instance.CurrentWordNumber++;
           
            // The bonus is summed from the claimed word before the word number moves on; OnShow
            // then shows the next word's state.
            OnShow();
            
            UIManager.Instance.State = MenuState.OPEN_BONUS;
        }
    }

    private void FixedUpdate()
    {
        if (!isTimerOn)
            return;

        remainedTime -= Time.fixedDeltaTime;
        time = (int)remainedTime;

        // Same format as the gift timer: 299 seconds shows 00:04:59.
        wordTimerText.text = string.Format("{0:d2}:{1:d2}:{2:d2}", time / 3600, (time / 60)%60, time % 60);

        if (remainedTime < 0)
        {
            isTimerOn = false;
            wordCoin.gameObject.SetActive(true);
            wordTimer.gameObject.SetActive(false);
            // Rebuilds the panel once the cooldown ends; a later cooldown shows the timer again.
            OnShow();
        }
    }
}
