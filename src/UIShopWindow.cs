/*
 * Lets the player choose a ball skin from items or use random mode, where selectedItem is -1.
 * Start restores the saved choice from PlayerPrefs and applies its skin, and in random mode each
 * game start applies a new random unlocked skin. SelectItem swaps the highlight between an item
 * and the random button and saves the index. Show and Hide tilt and move the scene holder to frame
 * the shop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIShopWindow : UIWindow {

	public List<UIShopItem> items;

	[SerializeField]
	private GameObject 			elemPrefab	= null;
	[SerializeField]
	private Text				openedCountText	= null;

	[Header("Random button")]
	[SerializeField]
	private UIColoredHover 		upButton	= null;
	[SerializeField]
	private UIColoredHover 		bottomButton= null;
	[SerializeField]
	private UIColoredText 		textButton	= null;

	/// <summary>
	/// Index into items, or -1 for random mode; saved as "SelectedSkin".
	/// </summary>
	private int					selectedItem = -1;

	private void Awake() {
		GameManager.Instance.onStart += () => {
			if (selectedItem == -1) {
				SelectRandom();
			}
		};
	}

	protected override void Start() {
		base.Start();

		selectedItem = PlayerPrefs.GetInt("SelectedSkin", -1);
		SelectItem(selectedItem);

		// A saved index must still be in range of items.
		if (selectedItem != -1) {
			GameManager.Instance.SetSkin(items[selectedItem].Skin);
		} else {
			SelectRandom();
		}
	}

	public override void Show() {
		base.Show();

		GameManager.Instance.holder.DOKill();
		GameManager.Instance.holder.DORotate(new Vector3(-45.0f, 0.0f, 0.0f), 0.5f);
		// Height scales with aspect ratio: a 1080x1920 screen gives 1.6 * 0.5625 / 0.6 = 1.5.
		GameManager.Instance.holder.DOMoveY(1.6f * ((float)Screen.width / Screen.height) / 0.6f, 0.5f);

		Camera.main.transform.DOKill();
		Camera.main.transform.DOMoveX(0.0f, 0.5f);
	}

	public override void Hide() {
		base.Hide();

		GameManager.Instance.holder.DORotate(new Vector3(-25.0f, 0.0f, 0.0f), 0.5f);
		GameManager.Instance.holder.DOMoveY(-0.3f, 0.5f);
	}

	public void OnRandomClick() {
		AudioManager.Instance.PlaySound("Tap");
		SelectRandom();
		SelectItem(-1);
	}

	/// <summary>
	/// Loops until it hits an unlocked item, so at least one item must be unlocked or it never
	/// returns.
	/// </summary>
	private void SelectRandom() {
		int buff;
		do {
			buff = Random.Range(0, items.Count);
		} while (items[buff].IsUnlocked == false);

		GameManager.Instance.SetSkin(items[buff].Skin);
	}

	public void OnBackClick() {
		AudioManager.Instance.PlaySound("Tap");
		Hide();
	}

	public void UpdateItems() {

		int count = 0;

		for (int i = 0; i < items.Count; i ++) {
			if (items[i].IsUnlocked) {
				count ++;
			}
		}

		// Shows unlocked over total, e.g. "3/10".
		openedCountText.text = string.Format("{0}/{1}", count, items.Count);
	}

	public void SelectItem(int n) {
		// Leaving random mode (-1) turns the random button's colours back to normal; otherwise the
		// previous item is unhighlighted.
		if (selectedItem != -1) {
			items[selectedItem].SetSelect(false);
		} else {
			upButton.isInverse = false;
			bottomButton.isInverse = false;
			textButton.isInverse = true;

			upButton.UpdateColor();
			bottomButton.UpdateColor();
			textButton.UpdateColor();
		}

		if (n != -1) {
			items[n].SetSelect(true);
		} else {
			upButton.isInverse = true;
			bottomButton.isInverse = true;
			textButton.isInverse = false;

			upButton.UpdateColor();
			bottomButton.UpdateColor();
			textButton.UpdateColor();
		}

		selectedItem = n;

		PlayerPrefs.SetInt("SelectedSkin", n);
	}

	/// <summary>
	/// Unity calls this when the component is reset in the editor; it loads materials "Ball/BallMat
	/// 1" onward, leaving item 0's skin as is.
	/// </summary>
	private void Reset() {
		UIShopWindow window = GetComponent<UIShopWindow>();
		for (int i = 1; i < window.items.Count; i ++) {
			window.items[i].skin = Resources.Load<Material>(string.Format("Ball/BallMat {0}", i));
		}
	}
}
