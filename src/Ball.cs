using DG.Tweening;
using UnityEngine;

/// <summary>
/// The player's ball. While started it hops once per stepZ of the platforms' approach, so it comes
/// down just as the next platform reaches it; it follows the finger sideways and the camera follows
/// it. Each landing either hits a platform or loses the game.
/// </summary>
public class Ball : MonoBehaviour
{
    private GameManager controller;
    private bool isStarted;
    private float distance;
    private float startY;
    private float targetX;

    private void Awake()
    {
        controller = GameManager.Instance;
    }

    public void StartBall()
    {
        distance = 0f;
        startY = transform.localPosition.y;
        targetX = transform.localPosition.x;
        isStarted = true;
    }

    /// <summary>
    /// The ball stays where it is.
    /// </summary>
    public void StopBall()
    {
        isStarted = false;
    }

    public void FallBall()
    {
        transform.DOKill();
        transform.DOLocalMoveY(transform.localPosition.y - 10f, 1f).SetEase(Ease.InQuad);
    }

    public void SetMaterial(Material skin)
    {
        GetComponent<MeshRenderer>().material = skin;
    }

    private void Update()
    {
        if (!isStarted)
            return;

        var settings = controller.settings;
        // Platforms come on by Speed each frame (Platform.Update), and one hop spans stepZ of that.
        distance += controller.Speed;
        targetX += TapCatcher.Instance.DeltaX;
        var pos = transform.localPosition;
        pos.x = Mathf.Lerp(pos.x, targetX, settings.moveSmooth);
        if (distance >= settings.stepZ)
        {
            distance -= settings.stepZ;
            pos.y = startY;
            transform.localPosition = pos;
            Land(distance);
            if (!isStarted)
                return;
        }
        float hop = distance / settings.stepZ;
        pos.y = startY + settings.maxH * 4f * hop * (1f - hop);
        transform.localPosition = pos;
        transform.localEulerAngles += new Vector3(settings.rotateSpeed, 0f, 0f);

        var cam = Camera.main.transform;
        cam.position = new Vector3(transform.position.x * settings.cameraMoveRatio, cam.position.y, cam.position.z);
    }

    /// <summary>
    /// The platform came on by overshoot past the ball since the exact moment of landing, so the ray
    /// is cast that far behind it.
    /// </summary>
    private void Land(float overshoot)
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position + Vector3.back * overshoot, Vector3.down, out hit, 10f))
        {
            int combo = controller.ComboCount;
            hit.transform.GetComponentInParent<Platform>().HitByBall(transform);
            // Every requiredScore centre hits in a row grow the platforms and pay comboAward coins.
            if (controller.ComboCount > combo && controller.ComboCount % controller.settings.requiredScore == 0)
            {
                controller.ApplyComboBonus();
                controller.CoinsCount += controller.settings.comboAward;
            }
        }
        else
        {
            controller.LoseGame();
        }
    }
}
