/*
 * Plays the new-skin reveal. Show hides the game scene, deactivates every window on the stack
 * while keeping their order, pushes itself, resets the visuals and starts a coroutine. That
 * coroutine drops a box, shakes it, fires confetti and spins the skin by animating the material's
 * _Angle float. A tap in the NEW_SKIN state calls Skip, which stops the sequence, clears the box
 * and jumps to the spinning end state. OK and Hide kill the looping spin tween; Hide also resets
 * the angle, restores the game scene and reactivates the window now on top.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class UINewSkinWindow : UIWindow 
{
    [SerializeField]
    private GameObject gameScene;

    [SerializeField]
    private Transform newSkinText;
    [SerializeField]
    private Image skinImage;
    [SerializeField]
    private Image box;
    [SerializeField]
    private Image boxLines;
    [SerializeField]
    private ParticleSystem confetti;
    [SerializeField]
    private RectTransform okButton;

    private Coroutine showCoroutine;
    private Sprite skin;
    private Tweener t;
    /// <summary>
    /// Mirrors the _Angle written to the material: reset sets -3.2, and the spin loops it from 0 to
    /// 2π.
    /// </summary>
    private float alpha;

    private void Awake()
    {
        TapCatcher.Instance.onTap += () => {
            if (Controller.State == MenuState.NEW_SKIN) {
                Skip();
            }
        };
    }

    public void OnOkClick()
    {
        if (t != null)
        {
            t.Kill();
            t = null;
        }
        AudioManager.Instance.PlaySound("Tap");
        UIManager.Instance.Back();
    }

    public override void Show()
    {
        //Hide game window
        gameScene.SetActive(false);

        // Windows are popped top-first into the list, so pushing from the list's end restores the
        // order. For a stack A, B with B on top, the list is [B, A] and A is pushed before B.
        List<UIWindow> windows = new List<UIWindow>();

        //Hide all windows in stack
        if (Controller.UIStack.Count != 0)
        {
            while (Controller.UIStack.Count > 0)
            {
                Controller.UIStack.Peek().gameObject.SetActive(false);
                windows.Add(Controller.UIStack.Pop());
            }
        }

        //return all window, because new skin window is not close window
        while (windows.Count > 0)
        {
            Controller.UIStack.Push(windows[windows.Count - 1]);
            windows.RemoveAt(windows.Count - 1);
        }
        Controller.UIStack.Push(this);
        gameObject.SetActive(true);

        // A reveal still running from an earlier Show is stopped before the reset.
        if (showCoroutine != null)
        {
            StopCoroutine(showCoroutine);
        }

        ResetWindow();
        ShowNewSkin(Controller.OpenedSkin);
    }

    public override void Hide()
    {
        if (t != null)
        {
            t.Kill();
            t = null;
        }
        // Putting the angle back to its reset value and reactivating the game scene undoes what
        // Show changed.
        alpha = -3.2f;
        skinImage.material.SetFloat("_Angle", alpha);
        gameScene.SetActive(true);
        Controller.UIStack.Pop();
        gameObject.SetActive(false);
        if (Controller.UIStack.Count > 0)
        {
            Controller.UIStack.Peek().gameObject.SetActive(true);
        }
    }

    private void ResetWindow()
    {          
        alpha = -3.2f;
        skinImage.material.SetFloat("_Angle", alpha);
        box.GetComponent<RectTransform>().DOKill();
        box.transform.DOKill();
        box.DOKill();
        boxLines.DOKill();
        newSkinText.DOKill();
        okButton.DOKill();

        confetti.Stop();
        box.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 550f);
        newSkinText.localScale = Vector2.zero;
        okButton.anchoredPosition = new Vector2(0f, -120f);
        box.color = Random.ColorHSV(0f, 1f, 0.35f, 1f, 0.35f, 1f);
        Random.InitState(Random.Range(int.MinValue, int.MaxValue));
        boxLines.color = Random.ColorHSV(0f, 1f, 0.35f, 1f, 0.35f, 1f);
        box.transform.localScale = Vector3.one;
        newSkinText.localScale = Vector3.zero;
        if (t != null)
        {
            t.Kill();
        }
        t = null;
    }

    private void ShowNewSkin(Sprite skin)
    {
        this.skin = skin;
        // The controller's pending skin is cleared once it has been read.
        Controller.OpenedSkin = null;
        skinImage.sprite = skin;
        showCoroutine = StartCoroutine(ShowCoinBonusCoroutine());
    }

    /// <summary>
    /// Timeline: the box bounce takes 1.5 s, with hit sounds at 0.5 and 1.0 s. The shake runs from
    /// 1.5 to 2.25 s, followed by confetti, the spin start and the box fade. The OK button rises at
    /// 2.75 s, and the coroutine ends about 1.6 s later.
    /// </summary>
    private IEnumerator ShowCoinBonusCoroutine()
    { 
        //Box falling
        box.GetComponent<RectTransform>().DOAnchorPosY(0f, 1.5f).SetEase(Ease.OutBounce);

        //sound of hit
        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.PlaySound("Hit");
        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.PlaySound("Hit");
        yield return new WaitForSeconds(0.5f);

        //shake box
        box.transform.DOShakeScale(0.75f, new Vector2(0.1f, 0.1f), 10);
        yield return new WaitForSeconds(0.75f);

        AudioManager.Instance.PlaySound(Random.Range(0.8f, 1.2f), "Tap");
        confetti.Play();

        //spin skin
        skinImage.material.SetFloat("_Angle", alpha = 0f);

        // Loops the angle from 0 to 2π every 2 s with no end. The setter writes both the field and
        // the material, so t must be killed to stop it.
        t = DOTween.To(() => alpha, a => skinImage.material.SetFloat("_Angle", alpha = a), Mathf.PI * 2f, 2f).SetEase(Ease.Linear).SetLoops(-1);
        newSkinText.DOScale(Vector2.one, 0.3f).SetEase(Ease.OutBack);
        box.transform.DOScale(new Vector3(1.5f, 1.5f), 0.3f);
        box.DOFade(0f, 0.3f);
        boxLines.DOFade(0f, 0.3f);
        yield return new WaitForSeconds(0.5f);
       
       
        okButton.DOAnchorPosY(100f, 0.5f);
        
        //wait spin
        yield return new WaitForSeconds(1.6f);

        // Clearing the handle tells Skip and Show that no reveal is running.
        showCoroutine = null;
        yield return null;
    }

    public void Skip() 
    {
        if (showCoroutine != null) {
            StopCoroutine(showCoroutine);
        }
        box.GetComponent<RectTransform>().DOKill();
        box.transform.DOKill();
        box.DOKill();
        boxLines.DOKill();
        okButton.DOKill();

        // The colors are set to clear directly instead of faded, so the box vanishes at once.
        box.color = Color.clear;
        boxLines.color = Color.clear;
        okButton.DOAnchorPosY(100f, 0.5f);
        newSkinText.localScale = Vector3.one;
        //spin skin
        if (t == null) {
            skinImage.material.SetFloat("_Angle", alpha = 0f);
            t = DOTween.To(() => alpha, a => skinImage.material.SetFloat("_Angle", alpha = a), Mathf.PI * 2f, 2f).SetEase(Ease.Linear).SetLoops(-1);
        }
    }

}
