/*
 * Drives one platform on a scrolling track. Once SetPos marks it placed and the game has started,
 * Update moves it toward negative z by controller.Speed each frame. It can also swing it sideways,
 * and it hands the platform back to GameManager.PlacePlatform after it passes cutZ. HitByBall
 * scores a landing, grows or resets the combo, and plays a note whose pitch rises with the combo.
 * It also animates the rings and collects any item. Static fields are shared by all platforms, and
 * isComboAnim stops ResetPlatform from cutting short a ring animation.
 */
using UnityEngine;
using DG.Tweening;


public class Platform : MonoBehaviour
{


    #region VARIABLES
    private Notes notes=new Notes();
    public Collectable ItemOnPlatform { get; set; }
    public Transform ThisTransform { get; private set; }
    public bool isOctagone;

    [SerializeField]
    private Transform center;

    [SerializeField]
    private Transform basePart;

    [SerializeField]
    private Transform cross;

    [SerializeField]
    private ParticleSystem coinEffect;

    [SerializeField]
    private SpriteRenderer[] planes;

    private MeshRenderer rend;
    private MeshRenderer crossRend;

    /// <summary>
    /// Shared by all platforms and rewritten with the same settings values by each Awake.
    /// </summary>
    public static Vector3 defaultPlaneScale { get; private set; }
    public static bool isComboAnim = false;

    private GameManager controller;

    private float startX;
    private float x;

    public static Vector3 shrineScale { get; private set; }

    private Vector3 pos;
    private bool isPlaced;
    private bool isMovingLeft;
    /// <summary>
    /// A zero scale, so hiding the center collapses it completely.
    /// </summary>
    private static Vector3 shrineCenterScale = Vector3.zero;
    private static Vector3 expandCenterScale = Vector3.zero;

    public bool IsMoving { get; set; }




    #endregion


    #region FUNCTIONS


    void Awake()
    {
        rend = basePart.GetComponent<MeshRenderer>();
        crossRend = cross.GetComponent<MeshRenderer>();
        controller = GameManager.Instance;
        ThisTransform = transform;
        defaultPlaneScale = new Vector3(controller.settings.planeScaleMin, 0, controller.settings.planeScaleMin);
        shrineScale = new Vector3(controller.settings.shrinePlatformScale, controller.settings.defaultScale.y, controller.settings.shrinePlatformScale);
        // Computed only once for all instances; built from a Vector2, so its z is 0.
        if (expandCenterScale == Vector3.zero)
            expandCenterScale = new Vector2(GameManager.Instance.settings.centerRadius, GameManager.Instance.settings.centerRadius) * 100;
        // One slot per ring plane, holding its grow tween so PlayRingsAnim and ResetPlatform can
        // kill it.
        t = new Tweener[planes.Length];

    }

    /// <summary>
    /// isInstant sets both materials at once; otherwise both fade linearly over one second.
    /// </summary>
    public void SetColor(Color c, bool isInstant = false)
    {
        if (isInstant)
        {
            rend.material.color = c;
            crossRend.material.color = c;
        }
        else
        {
            rend.material.DOColor(c, 1).SetEase(Ease.Linear);
            crossRend.material.DOColor(c, 1).SetEase(Ease.Linear);
        }

    }


    void Update()
    {
        if (!controller.IsGameStarted || !isPlaced)
            return;

        pos = ThisTransform.localPosition;
        // Speed is subtracted once per frame and is not scaled by deltaTime.
        pos.z -= controller.Speed;


        if (IsMoving)
            Move();

        ThisTransform.localPosition = pos;

        // The platform is re-placed stepZ * maxVisibleCount ahead with its center hidden, e.g.
        // stepZ 5 and maxVisibleCount 10 move it 50 units forward.
        if (ThisTransform.localPosition.z < controller.settings.cutZ)
        {
            SetCenterVisible(false);
            controller.PlacePlatform(this, ThisTransform.localPosition.z + controller.settings.stepZ * controller.settings.maxVisibleCount, 0);
        }


    }

    public void HitByBall(Transform ball)
    {

        AudioManager.Instance.PlaySound("Hit");

        controller.Score++;

        // A center hit means the ball's x is within centerRadius scaled by this platform's x
        // scale. For example, radius 0.2 at scale 1.5 allows 0.3 either side.
        if (Mathf.Abs(ThisTransform.position.x - ball.position.x) < controller.settings.centerRadius * ThisTransform.localScale.x)
        {


            // Pitch uses the combo before the increment, one scale degree per hit and one octave
            // per seven hits. The first center hit plays Pitch(0,0), table entry 0.
            AudioManager.Instance.PlaySound(notes.Pitch(controller.ComboCount % 7, controller.ComboCount / 7), "Accept");

            // This increment never takes ComboCount past 30, whose pitch index is 4 + 12 * 4 = 52,
            // the table's last entry.
            if (controller.ComboCount + 1 < 31)
            {
                controller.ComboCount++;
            }

            PlayRingsAnim();
            controller.SetCentersVisible(true);

        }
        else
        {

            // On a miss, the achievement thresholds are checked against the combo reached before
            // it resets to 0.
            if (controller.ComboCount >= 8)
            {
                if (controller.ComboCount >= 8)
                    GooglePlayServicesController.Instance.UpdateAchievement("YOUR_ACHIEVEMENT_ID_1", 100);
                if (controller.ComboCount >= 15)
                    GooglePlayServicesController.Instance.UpdateAchievement("YOUR_ACHIEVEMENT_ID_2", 100);
                if (controller.ComboCount >= 22)
                    GooglePlayServicesController.Instance.UpdateAchievement("YOUR_ACHIEVEMENT_ID_3", 100);
                if (controller.ComboCount >= 29)
                    GooglePlayServicesController.Instance.UpdateAchievement("YOUR_ACHIEVEMENT_ID_4", 100);
            }

            controller.SetCentersVisible(false);
            controller.ComboCount = 0;


        }

        if (ItemOnPlatform != null)
        {
            // Items use twice the center tolerance, so an off-center landing can still collect
            // them.
            if (Mathf.Abs(ThisTransform.position.x - ball.position.x) < controller.settings.centerRadius * ThisTransform.localScale.x * 2)
            {
                // Only coins play the particle effect, but every item in range is collected.
                if (ItemOnPlatform as Coin != null)
                {
                    coinEffect.Play();
                }
                ItemOnPlatform.Collect();
            }
        }

    }


    /// <summary>
    /// Swings the platform by an offset x around the startX captured in SetPos. It reverses when
    /// the offset passes moveDistance either way or the position passes 1.25 times border. The
    /// result goes into pos, which Update writes back.
    /// </summary>
    void Move()
    {
         if (isMovingLeft)
        {
            x -= Time.deltaTime * controller.settings.moveVelocity;
            if (startX + x < -controller.settings.border * 1.25f)
                isMovingLeft = false;

            if (x < -controller.settings.moveDistance)
                isMovingLeft = false;

        }
        else
        {
            x += Time.deltaTime * controller.settings.moveVelocity;
            if (startX + x > controller.settings.border * 1.25f)
                isMovingLeft = true;
            if (x > controller.settings.moveDistance)
                isMovingLeft = true;
        }


        pos.x = startX + x;
    }

    Tweener[] t;
    public void PlayRingsAnim(bool isComboAnim=true)
    {




        if (isComboAnim)
            Platform.isComboAnim = true;

        for (int i = 0; i < planes.Length; i++)
        {
            t[i].Kill();
        }

        // One ring per seven combo: ComboCount 1–7 gives 1, 8 gives 2 and 15 gives 3, capped at
        // the plane count. A count of 0 also gives 1, since integer division truncates toward
        // zero.
        int count =Mathf.Min(planes.Length,1+(controller.ComboCount-1)/7);
        // A single ring grows plane 0 to planeScaleMin + planeScaleStep over 0.2 s, then shrinks
        // back after a 0.5 s delay.
        if (count == 1)
            t[0] = DOTween.To(() =>
            {
                return planes[0].size.x;
            }, (s) =>
            {
                planes[0].size = Vector2.one * s;
            }, controller.settings.planeScaleMin + controller.settings.planeScaleStep, 0.2f).
                SetEase(Ease.InQuad).OnComplete(() =>
                {
                    DOTween.To(() =>
                    {
                        return planes[0].size.x;
                    }, (s) =>
                    {
                        planes[0].size = Vector2.one * s;
                    }, controller.settings.planeScaleMin, 0.2f).SetDelay(0.5f);

                    if (isComboAnim)
                        Platform.isComboAnim = false;
                });
        else
            for (int i = 0; i < count; i++)
            {
                // Copies the loop index so each closure targets its own plane.
                int j = i;
                // Ring j grows to planeScaleMin + planeScaleStep * (j + 1), starting 0.05 * j
                // seconds later, so outer rings ripple out larger.
                t[i] = DOTween.To(() =>
                {
                    return planes[j].size.x;
                }, (s) =>
                {
                    planes[j].size = Vector2.one * s;
                }, controller.settings.planeScaleMin + controller.settings.planeScaleStep * (j + 1), 0.2f).SetDelay(0.05f * j).
                SetEase(Ease.InQuad).OnComplete(() =>
                {
                    DOTween.To(() =>
                    {
                        return planes[j].size.x;
                    }, (s) =>
                    {
                        planes[j].size = Vector2.one * s;
                    }, controller.settings.planeScaleMin, 0.2f).SetDelay(0.5f);

                    if (isComboAnim)
                        Platform.isComboAnim = false;
                });
            }
    }

    public void ResetPlatform()
    {
        // While a combo animation is running on any platform, the rings keep their current tweens
        // and sizes.
        if (!isComboAnim)
        {
            for (int i = 0; i < planes.Length; i++)
            {
                t[i].Kill();
                planes[i].size = Vector2.one * controller.settings.planeScaleMin;
            }
            
        }
        SetPlaced(false);
        IsMoving = false;
        isPlaced = false;


    }
    /// <summary>
    /// Call this after the platform is positioned: it records the swing origin and lets Update move
    /// it.
    /// </summary>
    public void SetPos()
    {
        startX = ThisTransform.localPosition.x;
        x = 0;
        isPlaced = true;

    }

    /// <summary>
    /// A time of 0 snaps basePart to the scale; otherwise it tweens there with an elastic
    /// overshoot.
    /// </summary>
    public void SetScale(Vector3 scale, float time = 0)
    {
        if (time == 0)
        {
            basePart.localScale = scale;
        }
        else
            basePart.DOScale(scale, time).SetEase(Ease.OutElastic);

    }

    public void SetCenterVisible(bool isVisible)
    {
        if (isVisible)
        {
            // DOKill(true) completes any running center tween first, so the new tween starts from
            // that tween's end scale.
            center.DOKill(true);
            center.DOScale(expandCenterScale, 0.5f);
        }
        else{
            center.DOKill(true);
            center.DOScale(shrineCenterScale, 0.3f);
        }
    }

    public void SetPlaced(bool isPlaced)
    {
        for (int i = 0; i < planes.Length; i++)
        {
            planes[i].gameObject.SetActive(isPlaced);
        }
    }

    /// <summary>
    /// Only octagon platforms react. LocalAxisAdd adds to the current rotation, so each call turns
    /// 45 degrees further. The non-default case turns the base one way and the cross and center the
    /// other way.
    /// </summary>
    public void SetOctagone(bool isDefault = true)
    {
        if (!isOctagone) return;
        if (isDefault)
        {
            cross.DOLocalRotate(new Vector3(0, 45, 0), 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.OutBack);
        }
        else
        {
            basePart.DOLocalRotate(new Vector3(0, 45, 0), 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.OutBack);
            cross.DOLocalRotate(new Vector3(0, -45, 0), 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.OutBack);
            center.DOLocalRotate(new Vector3(0, -45, 0), 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.OutBack);
        }
    }

    #endregion
}
