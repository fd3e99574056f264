/*
 * Shows either a claim button or a countdown for a periodic gift. OnShow reads the remaining
 * cooldown from GameManager and, if there is one, starts a local countdown. FixedUpdate ticks that
 * countdown down and formats it, and brings the button back when it runs out. Claiming sets the
 * shared timer to UpTime plus giftDelay, restarts the local countdown from the full delay, adds a
 * random bonus and opens the bonus window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GiftWidget : UIWidget
{
    [Header("Gift Panel")]
    [SerializeField]
    private Text giftTimerText;
    [SerializeField]
    private GameObject giftTimer;
    [SerializeField]
    private GameObject giftButton;

    private bool isTimerOn;
    private float remainedTime;
    private int time;

    public override bool IsEnabled
    {
        // The timer is set to a due time (UpTime plus the delay when claimed) and reads as the
        // seconds left, 0 once it has passed.
        get { return GameManager.Instance.CurrentGiftTimer <= 0; }
    }

    protected override void OnShow()
    {
        if (GameManager.Instance.CurrentGiftTimer <= 0)
        {
            giftTimer.SetActive(false);
            giftButton.SetActive(true);
        }
        else
        {
            giftTimer.SetActive(true);
            giftButton.SetActive(false);
            isTimerOn = true;
            // remainedTime is a local copy that only FixedUpdate changes after this, so it counts
            // down on its own until the panel is shown again.
            remainedTime = GameManager.Instance.CurrentGiftTimer;
        }
    }

    public void OnGiftClick()
    {
        AudioManager.Instance.PlaySound("Tap");
        int upTime = (int)TimerManager.Instance.UpTime;
        GameManager.Instance.CurrentGiftTimer = upTime + GameManager.Instance.settings.giftDelay;

        giftTimer.SetActive(true);
        giftButton.SetActive(false);
        isTimerOn = true;
        remainedTime = GameManager.Instance.settings.giftDelay;

        // Range with int arguments excludes the upper bound, so the factor is 5 to 15 and the
        // bonus is 50 to 150 in steps of 10.
        UIManager.Instance.CurrentBonus += UnityEngine.Random.Range(5, 16) * 10;
        UIManager.Instance.State = MenuState.OPEN_BONUS;
        
    }
    private void FixedUpdate()
    {
        if (!isTimerOn) return;

        remainedTime -= Time.fixedDeltaTime;
        time = (int)remainedTime;

        // Example: time 3725 gives 3725/3600 = 1, (3725/60)%60 = 2, 3725%60 = 5, shown as
        // 01:02:05.
        giftTimerText.text = string.Format("{0:d2}:{1:d2}:{2:d2}", time / 3600, (time / 60) % 60, time % 60);

        // The test uses the float, not the truncated int, so the display sits at 00:00:00 for up
        // to a second before the button reappears.
        if (remainedTime < 0)
        {
            isTimerOn = false;
            giftTimer.SetActive(false);
            giftButton.SetActive(true);
        }
    }
}
