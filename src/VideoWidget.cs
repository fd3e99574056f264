/*
 * Offers a rewarded video: the first callback passed to ShowRewardedVideo adds 50 coins and the
 * second animates the widget out.
 */
using System;
using UnityEngine;

public class VideoWidget : UIWidget
{
    private static Action oh;

    public void OnAwardClick()
    {
        AudioManager.Instance.PlaySound("Tap");
        ADSManager.Instance.ShowRewardedVideo(() => {
            GameManager.Instance.CoinsCount += 50;
        }, () => {
            Hide(false);
        });
    }
}
