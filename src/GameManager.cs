/*
 * Runs the round loop for a ball-on-platforms game. Awake loads prefabs, fills a coin pool,
 * creates one letter and calls Generate, which lays out a fixed row of platforms and the ball.
 * While a round runs, FixedUpdate raises Speed and shrinks the scale that PlacePlatform gives new
 * platforms until the caps are reached, and ApplyComboBonus widens them again. Score, coin, combo
 * and word setters raise events, and coins, best score, timers and word state live in PlayerPrefs.
 * LoseGame and StopGame both end through OnEndGame, and StopGame then rebuilds the row with
 * Generate.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;

public class GameManager : Singleton<GameManager>
{
    public Transform holder;
    public Material defaultSkin;
    public Settings settings;
    private GameObject platformPrefab, ballPrefab, coinPrefab;
    /// <summary>
    /// isAcselerating is set by Generate and cleared once Speed reaches maxSpeed. isFirstLaunch is
    /// true only when that Generate call created the platforms, and it is passed on to SetColor.
    /// </summary>
    private bool isAcselerating, isFirstLaunch;
    /// <summary>
    /// A scratch vector that PlacePlatform and ApplyComboBonus reuse for the scale they apply.
    /// </summary>
    private Vector3 pScale;
    /// <summary>
    /// The only letter instance, so at most one platform can carry a letter at a time.
    /// </summary>
    private Letter letter;
    /// <summary>
    /// The pool has maxVisibleCount coins, and a coin counts as free when its GameObject is
    /// inactive.
    /// </summary>
    private Coin[] coinPool;
    /// <summary>
    /// This multiplies the x and z of defaultScale for placed platforms. Generate resets it to 1,
    /// each accelerating FixedUpdate lowers it to no less than minPlatformScale, and each combo
    /// bonus raises it to no more than maxPlatformScale.
    /// </summary>
    private float scaleModifier = 1f;
    #region Events
    public event Action<int> onHit;
    public event Action<int> onCoinCollect;
    public event Action<int> onComboChange;
    public event Action onStart;
    public event Action onLetterCollect;
    #endregion
    #region Custome Properties
    public List<Platform> Platforms { get; private set; }
    public Ball CurrentBall { get; private set; }
    private bool isGameStarted;
    /// <summary>
    /// The setter starts or stops the ball before storing the flag, so CurrentBall must already
    /// exist; Generate creates it during Awake.
    /// </summary>
    public bool IsGameStarted
    {
        get { return isGameStarted; }
        set
        {
            if (value)
                CurrentBall.StartBall();
            else
                CurrentBall.StopBall();
            isGameStarted = value;
        }
    }
    private int score = 0;
    public int Score
    {
        get { return score; }
        set
        {
            score = value;
            // Score 0 is skipped, so the reset in Generate does not recolor. With colorChangeRate
            // 10, scores 10 and 30 give (score/10)%2 = 1 and turn octagons off, while 20 and 40
            // turn them on.
            if (score > 0 && score % settings.colorChangeRate == 0)
            {
                var color = GenerateColor();
                for (int i = 0; i < Platforms.Count; i++)
                {
                    Platforms[i].SetColor(color, false);
                }
                AudioManager.Instance.PlaySound("Color");
                for (int i = 0; i < Platforms.Count; i++)
                {
                    switch ((score / settings.colorChangeRate) % 2)
                    {
                        case 0:
                        default:
                            Platforms[i].SetOctagone(true);
                            break;
                        case 1:
                            Platforms[i].SetOctagone(false);
                            break;
                    }
                }
            }
            // onHit fires on every assignment, including the reset to zero.
            if (onHit != null)
                onHit(value);
        }
    }
    public int BestScore
    {
        get { return PlayerPrefs.GetInt("BestScore", 0); }
        set
        {
            PlayerPrefs.SetInt("BestScore", value);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// coinSpree counts CoinsCount assignments since the last OnEndGame, and ResetProgress setting
    /// zero counts as one. Because the first threshold is 1, every assignment reports that
    /// achievement.
    /// </summary>
    private int coinSpree = 0;
    public int CoinsCount
    {
        get { return PlayerPrefs.GetInt("CoinsCount", 0); }
        set
        {
            PlayerPrefs.SetInt("CoinsCount", value);
            PlayerPrefs.Save();
            if (onCoinCollect != null)
                onCoinCollect(value);

            coinSpree++;
            if (coinSpree >= 1)
                GooglePlayServicesController.Instance.UpdateAchievement("CgkIkMuz1KMQEAIQDg", 100);
            if (coinSpree >= 5)
                GooglePlayServicesController.Instance.UpdateAchievement("CgkIkMuz1KMQEAIQDw", 100);
            if (coinSpree >= 10)
                GooglePlayServicesController.Instance.UpdateAchievement("CgkIkMuz1KMQEAIQEA", 100);
            if (coinSpree >= 25)
                GooglePlayServicesController.Instance.UpdateAchievement("CgkIkMuz1KMQEAIQEQ", 100);
        }
    }

    public float Speed { get; private set; }
    private int comboCount = 0;
    public int ComboCount
    {
        get { return comboCount; }
        set
        {
            comboCount = value;
            if (onComboChange != null)
                onComboChange(value);
        }
    }
    #region Words
    /// <summary>
    /// The BestScore and CoinsCount setters already save, and the CoinsCount setter also fires
    /// onCoinCollect. SetSkin changes nothing if no ball has been created yet.
    /// </summary>
    public void ResetProgress()
    {
        BestScore = 0;
        CoinsCount = 0;
        PlayerPrefs.Save();
        SetSkin(defaultSkin);
    }

    /// <summary>
    /// LastGift holds an absolute deadline in TimerManager UpTime seconds. The getter returns the
    /// seconds left, or 0 if nothing is stored or the deadline has passed. It also pulls back a
    /// deadline that is more than giftDelay ahead. With UpTime 1000, giftDelay 600 and a stored
    /// 2000, it rewrites 1600 and returns 600.
    /// </summary>
    public int CurrentGiftTimer
    {
        get
        {
            var currentTime = (int)TimerManager.Instance.UpTime;
            var oldTime = PlayerPrefs.GetInt("LastGift", -1);
            if (oldTime == -1 || oldTime < currentTime)
                return 0;
            else if (oldTime > settings.giftDelay + currentTime)
            {
                oldTime = currentTime + settings.giftDelay;
                PlayerPrefs.SetInt("LastGift", oldTime);
            }
            return oldTime - currentTime;
        }
        set
        {
            PlayerPrefs.SetInt("LastGift", value);
        }
    }
    /// <summary>
    /// Works like CurrentGiftTimer but uses LastWord and wordDelay. PlacePlatform only offers
    /// letters once this reaches 0.
    /// </summary>
    public int CurrentWordTimer
    {
        get
        {
            var currentTime = (int)TimerManager.Instance.UpTime;
            var oldTime = PlayerPrefs.GetInt("LastWord", -1);
            if (oldTime == -1 || oldTime < currentTime)
                return 0;
            else if (oldTime > settings.wordDelay + currentTime)
            {
                oldTime = currentTime + settings.wordDelay;
                PlayerPrefs.SetInt("LastWord", oldTime);
            }
            return oldTime - currentTime;
        }
        set
        {
            PlayerPrefs.SetInt("LastWord", value);
        }
    }
    /// <summary>
    /// Setting this first zeroes CurrentWordProgress, which fires onLetterCollect. Any value at or
    /// past words.Length wraps to 0, so with three words, setting 3 stores 0.
    /// </summary>
    public int CurrentWordNumber
    {
        get { return PlayerPrefs.GetInt("CurrentWord", 0); }
        set
        {
            CurrentWordProgress = 0;
            if (value >= settings.words.Length)
                PlayerPrefs.SetInt("CurrentWord", 0);
            else
                PlayerPrefs.SetInt("CurrentWord", value);
        }
    }
    public string CurrentWord
    {
        get { return settings.words[CurrentWordNumber]; }
    }
    /// <summary>
    /// A value equal to CurrentWord.Length marks the word complete. Larger values are ignored
    /// without raising the event.
    /// </summary>
    public int CurrentWordProgress
    {
        get { return PlayerPrefs.GetInt("CurrentWordProgress", 0); }
        set
        {
            if (value <= CurrentWord.Length)
            {
                PlayerPrefs.SetInt("CurrentWordProgress", value);
                if (onLetterCollect != null)
                    onLetterCollect();
            }
        }
    }
    #endregion
    #endregion
    #region Unity events
    /// <summary>
    /// The coin pool and the letter are parented under this object. Platforms must exist before
    /// Generate, because Generate reads its Count to decide whether to create the platforms.
    /// </summary>
    private void Awake()
    {
        platformPrefab = Resources.Load<GameObject>("Prefabs\\Platform");
        ballPrefab = Resources.Load<GameObject>("Prefabs\\Ball");
        coinPrefab = Resources.Load<GameObject>("Prefabs\\Coin");
        coinPool = new Coin[settings.maxVisibleCount];
        for (int i = 0; i < coinPool.Length; i++)
        {
            coinPool[i] = Instantiate(coinPrefab, transform).GetComponent<Coin>();
        }
        letter = Instantiate(Resources.Load<GameObject>("Prefabs\\Letter"), transform).GetComponent<Letter>();
        Platforms = new List<Platform>();
        Generate();
    }
    /// <summary>
    /// Once Speed passes maxSpeed, it is clamped and this method returns early for the rest of the
    /// round, so scaleModifier also stops shrinking until Generate runs again.
    /// </summary>
    private void FixedUpdate()
    {
        if (!IsGameStarted || !isAcselerating)
            return;

        Speed += settings.acseleration;
        scaleModifier -= settings.platformScaleDecreaseSpeed;
        if (scaleModifier < settings.minPlatformScale)
            scaleModifier = settings.minPlatformScale;
        if (Speed > settings.maxSpeed)
        {
            Speed = settings.maxSpeed;
            isAcselerating = false;
        }
    }
    #endregion
    #region Game logic
    public Color GenerateColor()
    {
        // Reseeds from a value drawn from the current random stream. MOON picks saturation and
        // value in 0.35–0.5, and any other state picks 0.85–1, with any hue.
        UnityEngine.Random.InitState(UnityEngine.Random.Range(int.MinValue, int.MaxValue));
        if (UIColorSelecter.Instance.State == ColorState.MOON)
            return UnityEngine.Random.ColorHSV(0f, 1f, 0.35f, 0.5f, 0.35f, 0.5f);
        else
            return UnityEngine.Random.ColorHSV(0f, 1f, 0.85f, 1f, 0.85f, 1f);
    }

    /// <summary>
    /// When isFreeze is set or the shop menu is open, the holder tilt and camera recenter are
    /// skipped. Platforms are created only on the first call. Platform 0 is set at the start
    /// position right away, and the rest go through PlacePlatform.
    /// </summary>
    public void Generate(bool isFreeze = false)
    {
        for (int i = 0; i < Platforms.Count; i++)
        {
            Platforms[i].SetOctagone(false);
        }
        SetCentersVisible(false);
        if (!isFreeze && UIManager.Instance.State != MenuState.SHOP)
        {
            holder.DOKill();
            holder.DORotate(new Vector3(-25f, 0, 0), 1f);
            Camera.main.transform.DOKill();
            Camera.main.transform.DOMoveX(0f, 0.5f);
        }
        // Setting Score and ComboCount here fires onHit(0) and onComboChange(0).
        Speed = settings.minSpeed;
        isAcselerating = true;
        Score = 0;
        ComboCount = 0;
        scaleModifier = 1f;
        // The counters are reset before the PlacePlatform calls below, so the first placements use
        // full scale and a fresh letter count.
        pNumber = 0;
        var color = GenerateColor();
        if (Platforms.Count == 0)
        {
            isFirstLaunch = true;
            for (int i = 0; i < settings.maxVisibleCount; i++)
            {
                Platform p = Instantiate(platformPrefab, holder).GetComponent<Platform>();
                Platforms.Add(p);
            }
        }
        else
            isFirstLaunch = false;
        Platforms[0].SetColor(color, isFirstLaunch);
        Platforms[0].ResetPlatform();
        Platforms[0].transform.localPosition = new Vector3(0, settings.startY, settings.startZ);
        Platforms[0].SetPos();
        Platforms[0].SetScale(settings.defaultScale, 0f);
        Platforms[0].SetPlaced(true);
        if (Platforms[0].ItemOnPlatform != null)
        {
            Platforms[0].ItemOnPlatform.Hide();
            Platforms[0].ItemOnPlatform = null;
        }
        // Platform i sits at startZ + stepZ*i and drops with delay 0.1*(i-1): platform 1 starts at
        // once and platform 3 after 0.2 s.
        for (int i = 1; i < Platforms.Count; i++)
        {
            PlacePlatform(Platforms[i], settings.stepZ * i + settings.startZ, 0.1f * (i - 1));
            Platforms[i].SetColor(color, isFirstLaunch);
        }
        if (CurrentBall == null)
            CurrentBall = Instantiate(ballPrefab, holder).GetComponent<Ball>();
        // Killing the ball's tweens keeps a running tween from moving it off the reset position.
        CurrentBall.transform.DOKill();
        CurrentBall.transform.localPosition = Platforms[0].transform.localPosition + new Vector3(0f, settings.startBallY, 0f);
        CurrentBall.transform.localEulerAngles = new Vector3(0, 0, 0);
        if (onStart != null)
            onStart();

        AudioManager.Instance.PlaySound("Generate");
    }
    /// <summary>
    /// The round is recorded before the ball stops and the row is rebuilt.
    /// </summary>
    public void StopGame()
    {
        OnEndGame();
        IsGameStarted = false;
        Generate();
    }
    /// <summary>
    /// This leaves the scene tilted to -45 degrees on the game-over menu. The next Generate tilts
    /// it back.
    /// </summary>
    public void LoseGame()
    {
        AudioManager.Instance.PlaySound("Lose");
        holder.DOKill();
        holder.DORotate(new Vector3(-45f, 0, 0), 0.3f).SetEase(Ease.Linear);
        IsGameStarted = false;
        ComboCount = 0;
        UIManager.Instance.State = MenuState.GAME_OVER;
        OnEndGame();
    }

    /// <summary>
    /// The leaderboard and the score thresholds below use BestScore after the update, so a
    /// threshold met in an earlier round is reported again. The cloud copy gets the best score and
    /// current coins before SaveData.
    /// </summary>
    void OnEndGame()
    {
        coinSpree = 0;
        if (BestScore < Score)
            BestScore = Score;
        GooglePlayServicesController.Instance.UpdateAchievement("CgkIkMuz1KMQEAIQAg", 100);
        GooglePlayServicesController.Instance.UpdateAchievement("CgkIkMuz1KMQEAIQAw", 1);
        GooglePlayServicesController.Instance.UpdateAchievement("CgkIkMuz1KMQEAIQBA", 1);
        GooglePlayServicesController.Instance.UpdateAchievement("CgkIkMuz1KMQEAIQBQ", 1);
        var score = Score;
        GooglePlayServicesController.Instance.UpdateAchievement("CgkIkMuz1KMQEAIQFA", score);
        GooglePlayServicesController.Instance.UpdateAchievement("CgkIkMuz1KMQEAIQFQ", score);
        GooglePlayServicesController.Instance.UpdateAchievement("CgkIkMuz1KMQEAIQFg", score);
        GooglePlayServicesController.Instance.UpdateAchievement("CgkIkMuz1KMQEAIQFw", score);
        score = BestScore;
        GooglePlayServicesController.Instance.UpdateLeaderboard(score);
        if (score >= 100)
            GooglePlayServicesController.Instance.UpdateAchievement("CgkIkMuz1KMQEAIQBg", 100);
        if (score >= 250)
            GooglePlayServicesController.Instance.UpdateAchievement("CgkIkMuz1KMQEAIQBw", 100);
        if (score >= 500)
            GooglePlayServicesController.Instance.UpdateAchievement("CgkIkMuz1KMQEAIQCA", 100);
        if (score >= 1000)
            GooglePlayServicesController.Instance.UpdateAchievement("CgkIkMuz1KMQEAIQCQ", 100);
        GooglePlayServicesController.CloudVariables.CurrentProgress.highScore = score;
        GooglePlayServicesController.CloudVariables.CurrentProgress.coinCount = CoinsCount;
        GooglePlayServicesController.Instance.SaveData();
    }

    /// <summary>
    /// pNumber counts the calls that reach the letter branch. A letter is only tried when it is 0,
    /// which is once per maxVisibleCount+1 such calls; with 6, that is every seventh.
    /// </summary>
    int pNumber;
    public void PlacePlatform(Platform p, float z, float delay = 0f)
    {
        // x snaps to a grid across the border. With border 2 and disperse 1, Range(0, 5) excludes
        // 5, so x is one of -2, -1, 0, 1 or 2.
        float x = -settings.border + UnityEngine.Random.Range(0, (int)((settings.border * 2) / settings.platformsDisperse) + 1) * settings.platformsDisperse;
        p.ResetPlatform();
        pScale = settings.defaultScale;
        pScale.x *= scaleModifier;
        pScale.z *= scaleModifier;
        p.SetScale(pScale, 0f);
        // The platform starts 5 units above startY and drops over 0.5 s. Score is checked when it
        // lands, and only then can it start moving.
        p.transform.localPosition = new Vector3(x, settings.startY + 5f, z);
        p.SetPos();
        p.transform.DOLocalMoveY(settings.startY, 0.5f).SetEase(Ease.OutBack).SetDelay(delay).OnComplete(() =>
        {
            p.SetPlaced(true);
            if (Score >= settings.movablePlatformTime)
                if (UnityEngine.Random.value < settings.movablePlatformRate)
                    p.IsMoving = true;
        });
        // Hiding the previous item first stops a reused platform from keeping a stale coin or
        // letter.
        if (p.ItemOnPlatform != null)
        {
            p.ItemOnPlatform.Hide();
            p.ItemOnPlatform = null;
        }
        // If the coin roll wins but no pooled coin is free, the platform gets nothing, because the
        // letter branch is an else.
        if (UnityEngine.Random.value < settings.coinSpawnRate)
        {
            Coin coin = null;
            for (int i = 0; i < coinPool.Length; i++)
            {
                if (!coinPool[i].gameObject.activeSelf)
                {
                    coin = coinPool[i];
                    break;
                }
            }
            if (coin != null)
            {
                coin.transform.SetParent(p.ThisTransform);
                coin.Show();
                coin.parrent = p;
                coin.transform.localPosition = new Vector3(0f, settings.coinPos, 0f);
                p.ItemOnPlatform = coin;
            }
        }
        else if (CurrentWordTimer <= 0)
        {
            // A letter is only offered while the current word is unfinished, and it shows the next
            // uncollected character.
            if (pNumber == 0)
                if (CurrentWordProgress < CurrentWord.Length)
                    if (UnityEngine.Random.value < settings.letterRate)
                    {
                        // There is only one letter object, so placing it here moves it off any
                        // earlier platform; hiding it first takes it off that platform's item.
                        letter.Hide();
                        letter.transform.SetParent(p.ThisTransform);
                        letter.parrent = p;
                        letter.Init(CurrentWord[CurrentWordProgress]);
                        letter.transform.localPosition = new Vector3(0f, settings.coinPos, 0f);
                        p.ItemOnPlatform = letter;
                    }
            if (++pNumber > settings.maxVisibleCount)
                pNumber = 0;
        }
    }
    public void SetSkin(Material skin)
    {
        if (CurrentBall != null)
        {
            CurrentBall.SetMaterial(skin);
        }
    }

    public void SetCentersVisible(bool isVisible)
    {
        for (int i = 0; i < Platforms.Count; i++)
        {
            Platforms[i].SetCenterVisible(isVisible);
        }
    }

    /// <summary>
    /// Each call adds 0.2, so 0.7 becomes 0.9, and the new scale is applied over 0.5 s to every
    /// platform, including those already placed.
    /// </summary>
    public void ApplyComboBonus()
    {
        scaleModifier += 0.2f;
        if (scaleModifier > settings.maxPlatformScale)
            scaleModifier = settings.maxPlatformScale;
        for (int i = 0; i < Platforms.Count; i++)
        {
            pScale = settings.defaultScale;
            pScale.x *= scaleModifier;
            pScale.z *= scaleModifier;
            Platforms[i].SetScale(pScale, .5f);
        }
    }
    #endregion
}
