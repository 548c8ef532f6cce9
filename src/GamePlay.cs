/*
 * Runs one round of the game as a scene singleton. StartGame clears the previous round through
 * ResetGame, asks Creator for the board and a main ball, and sets score and continues by mode;
 * StartPlaying then moves the state from Starting to Playing. During play, DecreaseScore counts
 * each scored ball, ActivateBooster applies pickups and start boosters, and BoardBallRemoved may
 * spawn obstacles. MainBall and Obsticle add and remove themselves from the shared lists here.
 * EndGame either respawns a main ball while continues remain, or saves the score and switches to
 * the end scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start. MainBall.Start and Obsticle.Start register through it, so this component
    /// must have started before any of them do.
    /// </summary>
    public static GamePlay Instance;

    public GameMode gameMode;

    public Tutorial tutorial;
    public Text scoreLabel;
    public Color cOriginal;
    public Color cGood;
    public Color cBad;    
    public DoubleScore doubleScore;
    public GameObject startBoosters;
    /// <summary>
    /// Backing field only; assign through score so the label is redrawn.
    /// </summary>
    int _score;
    /// <summary>
    /// Backing field only; assign through continueCount so the continue icons are refreshed.
    /// </summary>
    int _continueCount;
    public GameObject continueParent;
    public GameObject continue1;
    public GameObject continue2;
    public GameObject continue3;

    public ReviewBar reviewBar;

    /// <summary>
    /// MainBall.Start fills this list and MainBall.Explode empties it. MainBall treats an empty
    /// list as the last ball lost.
    /// </summary>
    public List<MainBall> mainBalls = new List<MainBall>(3);
    public List<Ball> boardBalls = new List<Ball>(200);
    public List<Ball> freeBalls = new List<Ball>(50);
    public List<SpecialActivator> specialActivators = new List<SpecialActivator>(5);
    /// <summary>
    /// Obsticle adds itself in Start and removes itself only when its shrink tween ends. An
    /// exploding obstacle therefore still counts toward BoardBallRemoved's limit for about a
    /// second.
    /// </summary>
    public List<Obsticle> obsticles = new List<Obsticle>(3);

    /// <summary>
    /// Booster types now in effect. Instant boosters are removed again inside ActivateBooster;
    /// timed ones are removed by tween callbacks or by MainBall.Explode.
    /// </summary>
    public HashSet<BoosterType> activeBoosters = new HashSet<BoosterType>();

    public GameState state;
    /// <summary>
    /// Every assignment, including the += and -= in DecreaseScore, passes through ChangeScore to
    /// redraw the label.
    /// </summary>
    public int score
    {
        get
        {
            return _score;
        }
        set
        {
            _score = value;
            ChangeScore();
        }
    }
    public int continueCount
    {
        get
        {
            return _continueCount;
        }
        set
        {
            _continueCount = value;
            ChangeContinueCount();
        }
    }

    public bool watchedAD;
    public bool sharedToFB;
    /// <summary>
    /// Incremented on each final loss in EndGame and reset to 0 in StartGame.
    /// </summary>
    public int lostCount;

    // Use this for initialization
    void Start ()
    {
        Instance = this;
    }

    /// <summary>
    /// Main balls, obstacles and activators are destroyed, while free and board balls go back to
    /// the EZ pool. The lists are replaced with new empty ones only after every loop has finished
    /// enumerating them.
    /// </summary>
    public void ResetGame()
    {
        foreach (var ball in mainBalls)
        {
            Destroy(ball.gameObject);
        }
        foreach(var obsticle in obsticles)
        {
            Destroy(obsticle.gameObject);
        }
        foreach (var ball in freeBalls)
        {
            EZ_Pooling.EZ_PoolManager.Despawn(ball.transform);
        }
        foreach (var ball in boardBalls)
        {
            EZ_Pooling.EZ_PoolManager.Despawn(ball.transform);
        }
        foreach(var activator in specialActivators)
        {
            Destroy(activator.gameObject);
        }
        mainBalls = new List<MainBall>(3);
        boardBalls = new List<Ball>(200);
        freeBalls = new List<Ball>(50);
        obsticles = new List<Obsticle>(3);
        specialActivators = new List<SpecialActivator>(5);

        doubleScore.Reset();
        activeBoosters.Clear();
    }

    /// <summary>
    /// Hard mode gets the paddle-move booster with a non-zero position, so
    /// Paddle_Base.ActivateBooster receives false. Every other mode has the paddle booster switched
    /// off.
    /// </summary>
    public void StartPlaying()
    {
        tutorial.Disable();
        startBoosters.SetActive(false);
        Instance.state = GameState.Playing;
        if(gameMode == GameMode.Hard)
        {
            ActivateBooster(BoosterType.PaddleMove, Vector3.one);
        }
        else
        {
            Paddle_Base.Instance.DeactivateBooster();
        }
    }
    public void StartGame()
    {
        ResetGame();
        // The start-booster panel is offered only from user level 5.
        startBoosters.SetActive(Main.user.level >= 5);

        switch (gameMode)
        {
            case GameMode.Level:
                Creator.Instance.colorAmount = 100;
                break;
            default:
                Creator.Instance.colorAmount = 50;
                break;
        }

        // The board and the first main ball are created before score is set. The score setter
        // reads Creator.Instance.currentColor for the label.
        Creator.Instance.StartCreating();
        
        Creator.Instance.CreateMainBall();
        state = GameState.Starting;

        switch (gameMode)
        {
            case GameMode.Level:
                // Level mode counts down from GetInitialScore; the other modes count up from 0.
                score = GetInitialScore();
                break;
            default:
                score = 0;
                break;
        }

        watchedAD = false;
        sharedToFB = false;
        lostCount = 0;

        switch (gameMode)
        {
            case GameMode.Level:
                // Level mode allows two respawns: 3 → 2 → 1, and the third loss ends the round.
                // Other modes start at 1, so the first loss is final, because EndGame continues
                // only while continueCount is above 1.
                continueCount = 3;
                break;
            default:
                continueCount = 1;
                break;
        }

        tutorial.Enable();
    }
    /// <summary>
    /// Only a new main ball is created. The board and score stay as they were.
    /// </summary>
    public void ContinueGame()
    {
        Creator.Instance.CreateMainBall();
        state = GameState.Starting;
    }
    /// <summary>
    /// The reviewBar appears only when all of these hold: FBConnect reports a login, the
    /// start-booster panel is hidden, the user has not shared, the timer is inactive and the level
    /// is at least 5.
    /// </summary>
    public void UnpauseGame()
    {
        tutorial.Enable();
        if(FBConnect.isLoggedIn && !startBoosters.activeSelf && !Main.user.shared && !Main.timerReviewBar.isActive && Main.user.level >= 5)
        {
            reviewBar.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Resumes every Ball under Creator's BallsStatic, undoing Pause. It puts the round back into
    /// Starting, not Playing.
    /// </summary>
    public void UnpauseGameInternal()
    {
        Ball[] balls = Creator.Instance.BallsStatic.GetComponentsInChildren<Ball>();
        foreach (var b in balls)
        {
            b.Resume();
        }
        Instance.state = GameState.Starting;
        tutorial.Disable();
        reviewBar.gameObject.SetActive(false);
    }
    /// <summary>
    /// MainBall calls this when its last main ball hits the bottom border, with state already set
    /// to GameOver. The continue path sets the state back to Starting through ContinueGame.
    /// </summary>
    public void EndGame()
    {
        if (continueCount > 1)
        {
            continueCount--;
            ContinueGame();
            doubleScore.DeactivateBooster();
            Paddle_Base.Instance.DeactivateAll();
            Paddle_Base.Instance.LockInput(0.5f);
            SoundBase.PlayOneShot(SoundBase.Instance.gameOver);
            doubleScore.ChangeValue(false);
            // The label flashes red, then fades over one second to the current color at alpha 0.6,
            // the same look ChangeScore gives it.
            scoreLabel.color = Color.red;
            Color c = Creator.Instance.currentColor;
            c.a = 0.6f;
            scoreLabel.DOColor(c, 1);
        }
        else
        {
            // Only Hard and Classic scores are saved here. Level mode progresses through
            // IncreaseLevel in NextLevel.
            if (gameMode == GameMode.Hard)
            {
                Main.user.SaveHard(score);
            }
            else if (gameMode == GameMode.Classic)
            {
                Main.user.SaveClassic(score);
            }

            lostCount++;
            state = GameState.GameOver;
            SceneChanger.Instance.ChangeTo(SceneType.EndGame, false);
            SoundBase.PlayOneShot(SoundBase.Instance.gameOver);
        }
    }

    /// <summary>
    /// Types 1, 2 and 3 cost that much energy and give Bomb, DoubleScore and FlameBall. Without
    /// enough energy the energy shop opens instead. The panel is hidden afterwards in every case,
    /// including unknown type values.
    /// </summary>
    public void AddStartBooster(int type)
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);       

        switch (type)
        {
            case 1:
                if (Main.user.energy >= 1)
                {
                    Main.user.SpendEnergy(1);
                    // A non-zero position makes BoosterBomb receive false, so no ten-second
                    // Explode is scheduled for a bought bomb.
                    ActivateBooster(BoosterType.Bomb, Vector3.one);
                }
                else
                {
                    SceneChanger.Instance.ChangeTo(SceneType.ShopEnergy, false);
                }
                break;
            case 2:
                if (Main.user.energy >= 2)
                {
                    Main.user.SpendEnergy(2);
                    ActivateBooster(BoosterType.DoubleScore, Vector3.one);
                }
                else
                {
                    SceneChanger.Instance.ChangeTo(SceneType.ShopEnergy, false);
                }
                break;
            case 3:
                if(Main.user.energy >= 3)
                {
                    Main.user.SpendEnergy(3);
                    // No position is passed, so it defaults to zero; the FlameBall case does not
                    // use it.
                    ActivateBooster(BoosterType.FlameBall);
                }
                else
                {
                    SceneChanger.Instance.ChangeTo(SceneType.ShopEnergy, false);
                }
                break;
        }

        startBoosters.SetActive(false);
    }

    /// <summary>
    /// For example, level 3 gives 3 * 5 + 50 = 65 points to count down before the next level.
    /// </summary>
    public int GetInitialScore()
    {
        return Main.user.level * 5 + 50;
    }

    /// <summary>
    /// Ignored after game over. DoubleScore.ChangeValue runs first so that isActive reflects this
    /// ball: 2 points when active, 1 otherwise. In Level mode, a score of 1 with double active
    /// drops to -1, which still triggers NextLevel and resets the score.
    /// </summary>
    public void DecreaseScore(bool doubleScoreCheck)
    {
        if (state == GameState.GameOver) return;
        SoundBase.PlayOneShotTimeLock(SoundBase.Instance.score, 0.1f);
        doubleScore.ChangeValue(doubleScoreCheck);
        int scoreToDecrease = doubleScore.isActive ? 2 : 1;
        switch (gameMode)
        {
            case GameMode.Level:
                score -= scoreToDecrease;
                if (score <= 0)
                {                   
                    NextLevel();
                }
                break;
            default:
                score += scoreToDecrease;
                break;
        }
    }

    void ChangeScore()
    {
        // The label takes the current board color at alpha 0.6.
        Color c = Creator.Instance.currentColor;
        c.a = 0.6f;
        scoreLabel.color = c;
        scoreLabel.text = _score.ToString();
    }
    /// <summary>
    /// The icons show remaining continues: 3 shows all three, 2 hides continue1, 1 shows only
    /// continue3, and 0 shows none.
    /// </summary>
    void ChangeContinueCount()
    {
        continue1.SetActive(continueCount > 2);
        continue2.SetActive(continueCount > 1);
        continue3.SetActive(continueCount > 0);
    }

    /// <summary>
    /// Shifts the palette by 0.35 for Creator and for every board ball, then raises the level. The
    /// score is refilled afterwards, so GetInitialScore reads the new level: moving from level 3 to
    /// 4 sets 4 * 5 + 50 = 70.
    /// </summary>
    void NextLevel()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.nextLevel);
        Creator.Instance.ChangeColorOffset(0.35f);
        foreach (var ball in boardBalls)
        {
            ball.ChangeColor(0.35f);
        }

        Main.user.IncreaseLevel();
        score = GetInitialScore();
        Notifications.Instance.ShowIncreasedLevel();

        Achievements.UpdateValue(AchievementValueType.Level, 1);
        Challenges.UpdateChallenge(ChallengeType.IncreaseLevel, 1);
    }

    /// <summary>
    /// A new obstacle needs more than 20 free balls per obstacle that would then exist: 21 with
    /// none present, 41 with one, and none are made at two. The challenge is counted on every call
    /// while two obstacles exist.
    /// </summary>
    public void BoardBallRemoved()//Check obsticles count
    {
        if (obsticles.Count < 2 && freeBalls.Count > 20 * (obsticles.Count + 1))
        {
            StartCoroutine(Creator.Instance.CreateObsticle());
        }
        if(obsticles.Count >= 2)
        {
            Challenges.UpdateChallenge(ChallengeType.TwoObstaclesAtSameTime, 1);
        }
    }

    /// <summary>
    /// The type is added to activeBoosters before it is applied. position doubles as a flag: zero,
    /// the default, is passed on as true to BoosterBomb, DoubleScore.SetBooster and
    /// Paddle_Base.ActivateBooster, and any other value as false. For AnotherMainBall and FlameLine
    /// it also gives the spawn point or the row.
    /// </summary>
    public void ActivateBooster(BoosterType type, Vector3 position = new Vector3())
    {
        activeBoosters.Add(type);
        switch (type)
        {
            case BoosterType.BigBall:
                foreach (var ball in mainBalls)
                {
                    ball.BoosterBig();
                    // This and the other per-ball cases count the challenge once for each main
                    // ball, so two balls add 2.
                    Challenges.UpdateChallenge(ChallengeType.BigBall, 1);
                }
                break;
            case BoosterType.SmallBall:
                foreach (var ball in mainBalls)
                {
                    ball.BoosterSmall();
                    Challenges.UpdateChallenge(ChallengeType.SmallBall, 1);
                }
                break;
            case BoosterType.InvisibleBall:
                foreach (var ball in mainBalls)
                {
                    ball.BoosterInvisible();
                    Challenges.UpdateChallenge(ChallengeType.InvisibleBall, 1);
                }
                break;
            case BoosterType.Shield:
                foreach (var ball in mainBalls)
                {
                    ball.BoosterShield();
                    Challenges.UpdateChallenge(ChallengeType.Shield, 1);
                }
                break;
            case BoosterType.Bomb:
                foreach (var ball in mainBalls)
                {
                    ball.BoosterBomb(position == Vector3.zero);
                    Challenges.UpdateChallenge(ChallengeType.ElectricBall, 1);
                }
                break;
            case BoosterType.Freeze:
                foreach (var ball in freeBalls)
                {
                    ball.Freeze();
                }
                Challenges.UpdateChallenge(ChallengeType.FreezeBalls, 1);
                // Freeze acts once, so its flag is dropped immediately. AnotherMainBall,
                // ReplaceSpecialActivators and FlameLine do the same.
                activeBoosters.Remove(BoosterType.Freeze);
                break;
            case BoosterType.SlowTime:
                // Time scale eases to 0.5 over half a second. A second tween, delayed by 5, eases
                // it back to 1 and then clears the flag.
                DOTween.To(() => Time.timeScale, x => Time.timeScale = x, 0.5f, 0.5f);
                DOTween.To(() => Time.timeScale, x => Time.timeScale = x, 1, 0.5f).SetDelay(5).OnComplete(()=> { activeBoosters.Remove(BoosterType.SlowTime); });                
                Creator.Instance.CreateTimeSlowAnimation();
                Challenges.UpdateChallenge(ChallengeType.SlowTime, 1);
                break;
            case BoosterType.AnotherMainBall:
                GameObject mainBall = Creator.Instance.CreateAndGetMainBall();
                mainBall.transform.position = position;
                // The new ball is placed 0.2 units below the given point. It is activated with
                // zero force, so it gets no push.
                mainBall.transform.Translate(0, -0.2f, 0);
                mainBall.GetComponent<MainBall>().Activate(Vector2.zero);

                Challenges.UpdateChallenge(ChallengeType.AnotherMainBall, 1);
                activeBoosters.Remove(BoosterType.AnotherMainBall);
                break;
            case BoosterType.DoubleScore:
                doubleScore.SetBooster(position == Vector3.zero);
                break;
            case BoosterType.ReplaceSpecialActivators:
                ReplaceSpecialActivators(3);
                Challenges.UpdateChallenge(ChallengeType.CreateBoosters, 1);
                activeBoosters.Remove(BoosterType.ReplaceSpecialActivators);
                break;
            case BoosterType.FlameLine:
                FlameAtRow(position.y);
                Challenges.UpdateChallenge(ChallengeType.Flame, 1);
                activeBoosters.Remove(BoosterType.FlameLine);
                break;
            case BoosterType.FlameBall:
                foreach (var ball in mainBalls)
                {
                    ball.BoosterFlame();
                }
                break;
            case BoosterType.PaddleMove:
                Paddle_Base.Instance.ActivateBooster(position == Vector3.zero);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Each pass picks a random board ball (int Random.Range excludes the upper bound), puts a
    /// special activator at its local position and calls Replace on it. The loop stops early if the
    /// board is empty.
    /// </summary>
    public void ReplaceSpecialActivators(int count)
    {
        for(int i = 0; i < count; i++)
        {
            if (boardBalls.Count < 1) break;

            Ball ball = boardBalls[UnityEngine.Random.Range(0, boardBalls.Count)];
            Creator.Instance.CreateSpecialActivator(ball.transform.localPosition, true);
            ball.Replace();
        }
    }

    /// <summary>
    /// Shows a pooled flame at the row for one second, then frees every board ball with y − 0.33 ≤
    /// posY, that is, at or below posY + 0.33. For posY 1.0, a ball at 1.3 is freed and one at 1.4
    /// is not.
    /// </summary>
    public void FlameAtRow(float posY)
    {
        GameObject flame = EZ_Pooling.EZ_PoolManager.Spawn(Creator.Instance.flame_prefab.transform, Vector3.zero, Quaternion.identity).gameObject;
        flame.transform.parent = Creator.Instance.Specials.transform;
        flame.transform.position = new Vector3(0, posY);
        StartCoroutine(DespawnFlame(flame));

        // Balls are gathered first and freed in a second loop, so the enumeration of boardBalls
        // ends before any SetFree call.
        List<Ball> ballsToRemove = new List<Ball>();

        foreach (var ball in boardBalls)
        {
            if (ball != null)
            {
                if(ball.transform.position.y - 0.33f <= posY)//0.33f - correction
                {
                    ballsToRemove.Add(ball);
                }
            }
        }

        foreach (var ball in ballsToRemove)
        {
            ball.SetFree();
        }
        int destroyed = ballsToRemove.Count;
        Challenges.UpdateChallenge(ChallengeType.FreeBalls, destroyed);
        Challenges.UpdateChallenge(ChallengeType.FreeBallsWithFlame, destroyed);
    }

    /// <summary>
    /// Returns the flame to the pool after one second of scaled time.
    /// </summary>
    public IEnumerator DespawnFlame(GameObject flame)
    {
        yield return new WaitForSeconds(1);
        EZ_Pooling.EZ_PoolManager.Despawn(flame.transform);
    }

    /// <summary>
    /// Skipped after game over. Every Ball under BallsStatic is paused before the pause scene
    /// opens, and paddle input is locked for half a second; UnpauseGameInternal resumes the balls.
    /// </summary>
    public void Pause()
    {
        if (state == GameState.GameOver) return;
        Ball[] balls = Creator.Instance.BallsStatic.GetComponentsInChildren<Ball>();
        foreach(var b in balls)
        {
            b.Pause();
        }
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        SceneChanger.Instance.ChangeTo(SceneType.Pause, false);

        state = GameState.Pause;
        Paddle_Base.Instance.LockInput(0.5f);
    }
}
