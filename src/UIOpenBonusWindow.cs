/*
 * Plays the bonus-box reveal and credits the award to the player's coins. Show hides the game
 * scene and all stacked windows, pushes itself on Controller.UIStack, resets visuals and starts
 * the coroutine with Controller.CurrentBonus. The coroutine drops the box, reveals the amount and
 * pays it out in ten steps; count holds what is still unpaid, and Skip or the OK button pay the
 * rest. After the first bonus a rewarded video may be offered, which replays the sequence with an
 * extra award.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UIOpenBonusWindow : UIWindow {

	[SerializeField]
	private GameObject	gameScene	= null;
	[SerializeField]
	private Text 		awardText	= null;
	[SerializeField]
	private Image		box			= null;
	[SerializeField]
	private Image		boxLines	= null;
	[SerializeField]
	private ParticleSystem coins	= null;
	[SerializeField]
	private ParticleSystem confetti	= null;
	[SerializeField]
	private RectTransform okButton	= null;
	[SerializeField]
	private GameObject	videoPanel	= null;

	/// <summary>
	/// Running reveal coroutine, kept so Show and Skip can stop it.
	/// </summary>
	private Coroutine showCoroutine = null;
	/// <summary>
	/// Coins awarded but not yet added to GameManager.Instance.CoinsCount; every payout path
	/// subtracts from it, so nothing is credited twice.
	/// </summary>
	private int count = 0;

	private void Awake() {
		// A tap only skips while the controller is in the OPEN_BONUS state, so taps on other
		// screens are ignored.
		TapCatcher.Instance.onTap += () => {
			if (Controller.State == MenuState.OPEN_BONUS) {
				Skip();
			}
		};
	}

	public void OnOkClick() {
		// Pays whatever the step-wise payout left over, e.g. the 5 coins remaining from a 95-coin
		// award.
		if (count > 0) {
			GameManager.Instance.CoinsCount += count;
			count = 0;
		}
		AudioManager.Instance.PlaySound("Tap");
		UIManager.Instance.Back(false);
	}

	public override void Show() {
		gameScene.SetActive(false);

		List<UIWindow> buff = new List<UIWindow>();
		// Pops every window to deactivate it, then pushes them back from the end of buff; buff
		// holds them top-first, so this restores the original stack order.
		if (Controller.UIStack.Count != 0) {
			while(Controller.UIStack.Count > 0) {
				Controller.UIStack.Peek().gameObject.SetActive(false);

				buff.Add(Controller.UIStack.Pop());
			}
		}

		while(buff.Count > 0) {
			Controller.UIStack.Push(buff[buff.Count - 1]);
			buff.RemoveAt(buff.Count - 1);
		}

		Controller.UIStack.Push(this);
		gameObject.SetActive(true);

		// Stops a reveal still running from an earlier Show before ResetWindow kills tweens and
		// repositions everything.
		if (showCoroutine != null) {
			StopCoroutine(showCoroutine);
		}

		ResetWindow();

		ShowCoinBonus(Controller.CurrentBonus);
	}

	public override void Hide() {
		gameScene.SetActive(true);

		// Pops this window, then re-activates the window now on top, which Show had hidden.
		Controller.UIStack.Pop();
		gameObject.SetActive(false);
		if (Controller.UIStack.Count > 0) {
			Controller.UIStack.Peek().gameObject.SetActive(true);
		}
	}

	private void ResetWindow() {
		// Kills tweens on every animated object first, so a running tween does not overwrite the
		// start positions set below.
		box.GetComponent<RectTransform>().DOKill();
		box.transform.DOKill();
		box.DOKill();

		boxLines.DOKill();

		awardText.transform.DOKill();

		okButton.DOKill();

		confetti.Stop();
		coins.Stop();

		// Start layout: box 550 units above centre, OK button below at -120; the coroutine tweens
		// them to 0 and 100.
		box.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, 550.0f);
		awardText.GetComponent<RectTransform>().anchoredPosition = new Vector2(35.0f, 0.0f);
		awardText.gameObject.SetActive(false);
		videoPanel.SetActive(false);
		okButton.anchoredPosition = new Vector2(0.0f, -120.0f);

		// Random hue with saturation and value kept in 0.35..1 so the box is never near grey or
		// black.
		box.color = Random.ColorHSV(0.0f, 1.0f, 0.35f, 1.0f, 0.35f, 1.0f);

		// Reseeds Unity's global random generator before the second colour; this also affects
		// later Random calls in other code.
		Random.InitState(Random.Range(int.MinValue, int.MaxValue));
		boxLines.color = Random.ColorHSV(0.0f, 1.0f, 0.35f, 1.0f, 0.35f, 1.0f);

		box.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Adds to count instead of replacing it, so a video bonus joins any unpaid remainder;
	/// CurrentBonus is zeroed so the same bonus is not shown twice.
	/// </summary>
	private void ShowCoinBonus(int count, bool isSequence = false) {
		this.count += count;
		Controller.CurrentBonus = 0;
		showCoroutine = StartCoroutine(ShowCoinBonusCoroutine(isSequence));
	}

	private IEnumerator ShowCoinBonusCoroutine(bool isSequence) {

		// Drop runs 1.5 s; the two half-second waits time the hit sounds to its bounces.
		box.GetComponent<RectTransform>().DOAnchorPosY(0.0f, 1.5f, false).SetEase(Ease.OutElastic);
		yield return new WaitForSeconds(0.5f);
		AudioManager.Instance.PlaySound("Hit");

		yield return new WaitForSeconds(0.5f);
		AudioManager.Instance.PlaySound("Hit");

		yield return new WaitForSeconds(0.5f);
		box.transform.DOShakeScale(0.75f, new Vector2(0.1f, 0.1f), 10, 90, true);

		yield return new WaitForSeconds(0.75f);
		AudioManager.Instance.PlaySound(Random.Range(0.8f, 1.2f), "Tap");
		confetti.Play();

		awardText.gameObject.SetActive(true);
		awardText.text = string.Format("+{0}", count);

		box.transform.DOScale(new Vector3(1.5f, 1.5f), 0.3f);
		box.DOFade(0.0f, 0.3f);
		boxLines.DOFade(0.0f, 0.3f);

		awardText.transform.DOShakeScale(0.5f, new Vector2(1.15f, 1.15f), 10, 90, true);
		yield return new WaitForSeconds(0.5f);
		coins.Play();

		okButton.DOAnchorPosY(100.0f, 0.5f);
		// Reveal steps take 0.5+0.5+0.5+0.75+0.5+1.6 = 4.35 s before coins start counting.
		yield return new WaitForSeconds(1.6f);

		// Integer division: 95 coins gives step 9, ten steps pay 90, and 5 stay in count for Skip
		// or OK; under 10 coins step is 0 and all of it waits.
		int step = count / 10;
		for (int i = 0; i < 10; i ++) {
			AudioManager.Instance.PlaySound(Random.Range(0.8f, 1.2f), "Coin");

			if (count >= step) {
				GameManager.Instance.CoinsCount += step;
				count -= step;
			} else {
				GameManager.Instance.CoinsCount += count;
				count = 0;
			}

			yield return new WaitForSeconds(0.05f);
		}

		// The video offer appears only after the first bonus, not after the video's own bonus, and
		// only if the connection check reports true.
		if (isSequence == false) {
			ADSManager.Instance.CheckConnection(result => {
				if (result) {
					AudioManager.Instance.PlaySound(Random.Range(0.8f, 1.2f), "Tap");
					videoPanel.SetActive(true);
					awardText.GetComponent<RectTransform>().DOAnchorPosY(60.0f, 0.3f);
				}
			});
		}

		showCoroutine = null;
		yield return null;
	}

	/// <summary>
	/// Nothing to skip once count is 0, such as after OK.
	/// </summary>
	public void Skip() {
		if (count <= 0) {
			return;
		}

		AudioManager.Instance.PlaySound("Tap");

		if (showCoroutine != null) {
			StopCoroutine(showCoroutine);
		}
		box.GetComponent<RectTransform>().DOKill();
		box.transform.DOKill();
		box.DOKill();

		boxLines.DOKill();

		awardText.transform.DOKill();

		okButton.DOKill();

		awardText.gameObject.SetActive(true);
		// Shows only the unpaid remainder, so skipping mid-payout shows a smaller number than the
		// full award.
		awardText.text = string.Format("+{0}", count);

		box.color = Color.clear;
		boxLines.color = Color.clear;
		okButton.DOAnchorPosY(100.0f, 0.5f);

		GameManager.Instance.CoinsCount += count;
		count = 0;
	}

	public void OnVideoButtonClick() {
		AudioManager.Instance.PlaySound("Tap");
		ADSManager.Instance.ShowRewardedVideo(() => {
			ResetWindow();
			// Random.Range on ints excludes 6, so the award is 20, 40, 60, 80 or 100.
			ShowCoinBonus(Random.Range(1, 6) * 20, true);
		}, null);
	}
}
