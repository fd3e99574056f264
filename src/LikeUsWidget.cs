/*
 * A rate prompt that stays enabled until the rate button is pressed once; that press opens the
 * store page and stores the IsRated flag.
 */
using UnityEngine;

public class LikeUsWidget : UIWidget
{
    public override bool IsEnabled
    {
        // -1 is returned only when the key was never written, so any click disables the prompt.
        get { return PlayerPrefs.GetInt("IsRated", -1) == -1; }
    }

    public void OnRateClick()
    {
        AudioManager.Instance.PlaySound("Tap");
        Application.OpenURL("market://details?id=com.example.game&referrer=utm_source%3DRateButton");
        PlayerPrefs.SetInt("IsRated", 1);
    }
}
