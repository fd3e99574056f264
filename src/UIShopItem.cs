/*
 * One ball skin in the shop. Each item keeps its unlock flag in PlayerPrefs under a key built from
 * its number, except the default item, which always counts as unlocked. Clicking a locked item
 * shakes it when coins are short. Otherwise it spends the cost, stores the unlock, selects the
 * skin, updates achievements and cloud progress and opens the new-skin window. Clicking an
 * unlocked item just selects it. SetSelect marks the chosen item and starts or stops a looping
 * rotation of its ball image.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIShopItem : MonoBehaviour
{
    public int cost;
    public bool isDefault;
    [SerializeField]
    public Material skin;
    public int number;

    [Header("UI Elements")]
    [SerializeField]
    private GameObject lockedState;
    [SerializeField]
    private GameObject unLockedState;
    [SerializeField]
    private Text costText;
    [SerializeField]
    private UIShopWindow controller;
    [SerializeField]
    private UIColoredHover upButton;
    [SerializeField]
    private UIColoredHover bottomButton;
    [SerializeField]
    private UIColoredHover lockButton;
    [SerializeField]
    private UIColoredText textButton;
    [SerializeField]
    private Image ballImg;

    public bool IsUnlocked
    {
        get
        {
            // Example: number 3 reads key "SkinBall 3State"; a missing key reads as 0, so items
            // that are not default start locked.
            return isDefault || PlayerPrefs.GetInt("SkinBall " + number + "State") == 1;
        }
        private set
        {
            // A default item writes nothing and never toggles its locked and unlocked objects.
            if (!isDefault)
            {
                string key = "SkinBall " + number + "State";
                PlayerPrefs.SetInt(key, value ? 1 : 0);
                PlayerPrefs.Save();

                lockedState.SetActive(!value);
                unLockedState.SetActive(value);
                // Every write, including the one from OnEnable, asks the controller to refresh the
                // items.
                controller.UpdateItems();
            }
        }
    }
    public Material Skin
    {
        get
        {
            return skin;
        }
    }

    private void Awake()
    {
        costText.text = cost.ToString();
        // The material is copied so the _Angle animation and the texture set below affect only
        // this item's image, not the shared material.
        ballImg.material = new Material(ballImg.material);
        // Item 0 keeps the material's texture. Other items copy just the sprite's rectangle out of
        // its texture into a new texture, so the material samples only that ball. This needs the
        // source texture to be readable.
        if(number > 0)
        {
            Sprite sprite = ballImg.sprite;
            var newTexture = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
            var pixels = sprite.texture.GetPixels((int)sprite.textureRect.x,
                                                    (int)sprite.textureRect.y,
                                                    (int)sprite.textureRect.width,
                                                    (int)sprite.textureRect.height);
            newTexture.SetPixels(pixels);
            newTexture.Apply();
            ballImg.material.mainTexture = newTexture;
        }
    }

    private void OnEnable()
    {
        // Assigning the property to itself writes the stored value back, which refreshes the
        // locked and unlocked objects each time the item is enabled.
        IsUnlocked = IsUnlocked;
    }

    public void OnClick()
    {
        if (!IsUnlocked)
        {
            if(GameManager.Instance.CoinsCount < cost)
            {
                AudioManager.Instance.PlaySound("Dz");
                transform.DOKill(true);
                // DOKill(true) completes any running tween first, so repeated clicks shake from
                // the rest position instead of stacking offsets.
                transform.DOShakePosition(0.5f, new Vector2(30, 0), 10, 90, false, true);
            }else
            {
                AudioManager.Instance.PlaySound("Tap");

                GameManager.Instance.CoinsCount -= cost;
                IsUnlocked = true;

                transform.DOKill(true);
                transform.DOShakeScale(0.3f, new Vector2(0.1f, 0.1f), 10, 90, true);

                SelectSkin();
                GooglePlayServicesController.Instance.UpdateAchievement("YOUR_ACHIEVEMENT_ID_1", 1);
                GooglePlayServicesController.Instance.UpdateAchievement("YOUR_ACHIEVEMENT_ID_2", 1);
                // The index is number minus one, so purchasable items are numbered from 1.
                GooglePlayServicesController.CloudVariables.CurrentProgress.skins[number-1] = true;
                GooglePlayServicesController.Instance.SaveData();

                UIManager.Instance.OpenedSkin = ballImg.sprite;
                UIManager.Instance.State = MenuState.NEW_SKIN;
            }
            
        }
        else
        {
            AudioManager.Instance.PlaySound("Tap");
            SelectSkin();
        }
    }
    private void SelectSkin()
    {
        controller.SelectItem(number);
        GameManager.Instance.SetSkin(skin);
    }

    private Tweener t;
    private float alpha;
    /// <summary>
    /// The two buttons take one inverse flag and the lock and text take the opposite, so selecting
    /// swaps the color scheme between those pairs.
    /// </summary>
    public void SetSelect(bool isSelected)
    {
        upButton.isInverse = isSelected;
        bottomButton.isInverse = isSelected;
        lockButton.isInverse = !isSelected;
        textButton.isInverse = !isSelected;

        upButton.UpdateColor();
        bottomButton.UpdateColor();
        lockButton.UpdateColor();
        textButton.UpdateColor();

        if (isSelected)
        {
            if (t == null)
                t = DOTween.To(() => alpha, a => ballImg.material.SetFloat("_Angle", alpha = a), alpha + Mathf.PI * 2, 2).SetEase(Ease.Linear).SetLoops(-1);
        }
        else
        {
            if (t != null)
            {
                t.Kill();
                t = null;
            }
        }
    }

    public void Init(Sprite sprite, UIShopWindow controller)
    {
        // Replaces the sprite and controller set in the Inspector.
        ballImg.sprite = sprite;
        this.controller = controller;
    }
}
