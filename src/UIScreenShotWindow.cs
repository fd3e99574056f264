/*
 * Shows the current score on a randomly tilted border for screenshots.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIScreenShotWindow : UIWindow {

	[SerializeField]
	private RectTransform	border		= null;
	[SerializeField]
	private Text			scoreText	= null;

	public override void Show() {
		// Pushed on the UI stack without hiding the window beneath it.
		Controller.UIStack.Push(this);

		gameObject.SetActive(true);

		scoreText.text = GameManager.Instance.Score.ToString();

		border.anchoredPosition = Vector2.zero;
		// Tilt is random in -10..10 degrees, and the border scales to 1 over 0.3 s.
		border.localEulerAngles = new Vector3(0.0f, 0.0f, Random.Range(-10.0f, 10.0f));
		border.DOScale(1.0f, 0.3f);
	}

	public override void Hide() {
		Controller.UIStack.Pop();

		gameObject.SetActive(false);
	}

}
