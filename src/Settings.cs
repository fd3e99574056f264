/*
 * A ScriptableObject asset of tuning values that the game reads through
 * GameManager.Instance.settings; here the widgets read startZ, giftDelay, wordDelay and
 * letterCost. Values saved in the asset override the defaults written in this class.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Game Settings", menuName = "Game settings/Settings")]
public class Settings : ScriptableObject
{
    public string[] words;

    [Header("Game settings:")] [Space]
    public int maxVisibleCount = 6;
    public float startY = -0.9f;
    public float startBallY = 0.2025f;
    public float startZ = 2.5f;
    public float stepZ = 3f;
    public float cutZ = -4f;
    public float border = 1.5f;
    public float platformsDisperse = 0.5f;
    /// <summary>
    /// Unity serializes fields by name, so renaming this field would drop the value already saved
    /// in existing assets.
    /// </summary>
    public float acseleration = 0.00002f;
    public float minSpeed = 0.1f;
    public float maxSpeed = 0.3f;
    public int colorChangeRate = 20;
    public int movablePlatformTime = 30;
    public float movablePlatformRate = 0.2f;
    public float coinSpawnRate = 0.1f;
    public float coinPos = 2.45f;
    [Header("Platforms settings:")] [Space]
    public float minPlatformScale = 0.3f;
    public float maxPlatformScale = 1.2f;
    public float platformScaleDecreaseSpeed = 0.00002f;
    public float shrinePlatformScale = 0.6f;
    public float showScale = 1.5f;
    public float centerRadius = 0.3f;
    public float planeScaleMin = 0.1f;
    public float planeScaleStep = 0.0325f;
    public float moveDistance = 2;
    public float moveVelocity = 1.5f;
    public Vector3 defaultScale = new Vector3(1f, 0.175f, 1f);
    [Header("Ball settings:")]
    public float moveSmooth = 0.45f;
    public float cameraMoveRatio = 0.4f;
    public float maxH = 1.25f;
    public float rotateSpeed = 5f;
    [Header("Award constants:")]
    public int requiredScore = 8;
    public int comboAward = 5;
    [Header("Words bonuses")] 
    public float letterRate = 0.02f;
    /// <summary>
    /// Each letter of a completed word is worth this many bonus coins, so a five-letter word pays
    /// 100.
    /// </summary>
    public int letterCost = 20;
    /// <summary>
    /// Added to the integer TimerManager UpTime when a word reward is claimed, which gives
    /// CurrentWordTimer.
    /// </summary>
    public int wordDelay = 300;                                    // 5 minutes
    public int giftDelay = 14400;                               // 4 hours
}
