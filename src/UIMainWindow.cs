/*
 * Runs the main menu. Show either makes it the stack's first window or pops everything above the
 * bottom entry, then refreshes the labels and keeps the controller busy until the interstitial ad
 * callback runs. Hide fades a black overlay in and then quits the app. A PlayerPrefs flag tracks
 * the first play: while it is unset, only the hint shows, and the first time the window is
 * disabled the flag is set and the full menu is restored.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIMainWindow : UIWindow
{
    [SerializeField]
    private Image blackHover;
    [SerializeField]
    private Text bestText;
    [SerializeField]
    private Text coinText;
    [SerializeField]
    private GameObject colorBtn;
    [SerializeField]
    private GameObject logoText;
    [SerializeField]
    private GameObject shopBtn;
    [SerializeField]
    private GameObject settingsBtn;
    [SerializeField]
    private GameObject hintText;
    private const float fadeTime = 0.5f;

    protected override void Start()
    {
        base.Start();
        coinText.text = GameManager.Instance.CoinsCount.ToString();
        GameManager.Instance.onCoinCollect += (coins) =>
        {
            // Completing and killing the previous shake first keeps overlapping coin pickups from
            // leaving the scale offset.
            coinText.transform.DOKill(true);
            coinText.transform.DOShakeScale(0.3f, new Vector2(0.25f, 0.25f), 10);
            coinText.text = coins.ToString();
        };
    }

    public override void Show()
    {
        //show first window, or when returning from shop or settings
        if (Controller.UIStack.Count == 0)
        {
            Controller.UIStack.Push(this);
        }
        else
        {
            // Pops and deactivates windows until only the bottom entry remains.
            while (Controller.UIStack.Count > 1)
            {
                var window = Controller.UIStack.Pop();
                window.gameObject.SetActive(false);
            }
        }

        gameObject.SetActive(true);
        UpdateUI();
        Controller.IsBusy = true;
        ADSManager.Instance.ShowInterstitial(() =>
        {
            Controller.IsBusy = false;
        });
    }

    public override void Hide()
    {
        blackHover.gameObject.SetActive(true);
        blackHover.DOFade(1f, fadeTime).OnComplete(() =>
        {
            Application.Quit();
        });
    }

    #region onClick
    public void OnSettingsClicK()
    {
        AudioManager.Instance.PlaySound("Tap");
        Controller.State = MenuState.SETTINGS;
    }

    public void OnShopClick()
    {
        AudioManager.Instance.PlaySound("Tap");
        Controller.State = MenuState.SHOP;
    }
    #endregion

    private void UpdateUI()
    {
        // -1 is the default when the key has never been written.
        if (PlayerPrefs.GetInt("IsFirstPlay", -1) == -1)
        {
            shopBtn.SetActive(false);
            colorBtn.SetActive(false);
            settingsBtn.SetActive(false);
            logoText.SetActive(false);
            coinText.gameObject.SetActive(false);
            hintText.gameObject.SetActive(true);
        }
        bestText.text = string.Format("BEST: {0}", GameManager.Instance.BestScore);
        coinText.text = GameManager.Instance.CoinsCount.ToString();
    }

    private void OnDisable() 
    {
         // Leaving the menu for the first time stores 1, so later UpdateUI calls keep the full
         // menu visible.
         if (PlayerPrefs.GetInt("IsFirstPlay", -1) == -1)
         {
            PlayerPrefs.SetInt("IsFirstPlay", 1);
            shopBtn.SetActive(true);
            colorBtn.SetActive(true);
            settingsBtn.SetActive(true);
            logoText.SetActive(true);
            coinText.gameObject.SetActive(true);
            hintText.gameObject.SetActive(false);
         }
    
    }
}
