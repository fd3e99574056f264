/*
 * Shows progress toward the 200 coins needed for a new ball and switches to an active panel that
 * leads to the shop once the count is reached. Start subscribes to coin collection so the panel
 * refreshes whenever coins are collected.
 */
using UnityEngine;

public class InfoWidget : UIWidget
{
    [Header("New ball Panel")]
    [SerializeField]
    private GameObject active;
    [SerializeField]
    private GameObject nonActive;
    [SerializeField]
    private UnityEngine.UI.Text countText;

    private void Start()
    {
        // The lambda ignores its coin argument; OnShow rereads CoinsCount itself.
        GameManager.Instance.onCoinCollect += (int coins) => OnShow();
    }

    protected override void OnShow()
    {
        if(GameManager.Instance.CoinsCount >= 200)
        {
            active.SetActive(true);
            nonActive.SetActive(false);
        }else
        {
            active.SetActive(false);
            nonActive.SetActive(true);
            countText.text = string.Format("{0}/{1}", GameManager.Instance.CoinsCount, 200);
        }
    }

    public void OnNewBallClick()
    {
        AudioManager.Instance.PlaySound("Tap");
        // Back hides the current window first, so the shop is pushed over whatever lay beneath it.
        UIManager.Instance.Back();
        UIManager.Instance.State = MenuState.SHOP;
    }
}
