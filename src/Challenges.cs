/*
 * Keeps three active challenges and a difficulty level per challenge type, both stored in
 * PlayerPrefs. Start sets the static Instance and loads the saved state, or generates a new set.
 * Gameplay code calls the static UpdateChallenge to add progress. When all three are complete,
 * Complete advances the user's challenge number and GenerateChallenge builds the next set.
 * Challenge numbers 1 to 9 get fixed sets. After that, the three least-used types are picked,
 * their levels rise, and the targets are computed from those levels.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Challenges : MonoBehaviour
{
    public static Challenges Instance;

    /// <summary>
    /// Exactly three slots. UpdateChallenge, Save and Load all address indices 0 to 2 directly.
    /// </summary>
    public Challenge[] all = new Challenge[3];

    /// <summary>
    /// A type's level grows each time random selection picks it, which raises that type's target
    /// next time. It is written to PlayerPrefs only by Save(true).
    /// </summary>
    public Dictionary<ChallengeType, int> levels = new Dictionary<ChallengeType, int>();

    private void Start()
    {
        Instance = this;

        if (!Load())
        {
            GenerateChallenge();
        }
    }

    public static void UpdateChallenge(ChallengeType type, int count = 1)
    {
        // Progress is ignored before Start has set Instance and until the user has seen the
        // challenges.
        if (Instance == null || !Main.user.challengeSeen)
        {
            return;
        }

        bool isUpdated = false;
        bool changeFound = false;
        // Every slot with a matching type gets the count. value keeps growing past max, and
        // isComplete stays true.
        foreach (Challenge challenge in Instance.all)
        {
            if (challenge.type == type)
            {
                challenge.value += count;
                changeFound = true;
                if (challenge.isComplete)
                {
                    isUpdated = true;
                }
            }
        }

        // The three-way check runs only when this call left a matching slot complete. An update
        // that completes nothing can't trigger Complete.
        if (isUpdated && Instance.all[0].isComplete && Instance.all[1].isComplete && Instance.all[2].isComplete)
        {
            Instance.Complete();
        }

        // Levels are unchanged here, so only the slots are saved. If Complete has just run, this
        // writes the freshly generated set again.
        if (changeFound)
        {
            Instance.Save();
        }
    }

    public void GenerateChallenge()
    {
        all[0] = new Challenge();
        all[1] = new Challenge();
        all[2] = new Challenge();

        // Levels are seeded at 1 for every type except Share only when none are stored. Otherwise
        // the values read by Load are kept.
        if (!PlayerPrefs.HasKey(Strings.chalengeLevels))
        {
            foreach (ChallengeType t in System.Enum.GetValues(typeof(ChallengeType)))
            {
                if (t != ChallengeType.Share)
                {
                    levels.Add(t, 1);
                }
            }
        }

        // Main.user.challenge is the running challenge number. Values 1 to 9 map to hand-picked
        // sets.
        switch (Main.user.challenge)
        {
            case 1:
                all[0].type = ChallengeType.IncreaseLevel;
                all[1].type = ChallengeType.FreeBalls;
                all[2].type = ChallengeType.TurnNormalToBrokenBall;
                break;
            case 2:
                all[0].type = ChallengeType.Score;
                all[1].type = ChallengeType.FreeBallsWithNormalBalls;
                all[2].type = ChallengeType.HitBoosters;
                break;
            case 3:
                all[0].type = ChallengeType.ScoreNormalBalls;
                all[1].type = ChallengeType.FreeBallsWithBrokenBalls;
                all[2].type = ChallengeType.SlowTime;
                break;
            case 4:
                all[0].type = ChallengeType.ScoreBrokenBalls;
                all[1].type = ChallengeType.FreeBallsWithMainBalls;
                all[2].type = ChallengeType.FreezeBalls;
                break;
            case 5:
                all[0].type = ChallengeType.ScoreFreezedBalls;
                all[1].type = ChallengeType.FreeBallsWithFreezedBalls;
                all[2].type = ChallengeType.ElectricBall;
                break;
            case 6:
                all[0].type = ChallengeType.DestroyObstacles;
                all[1].type = ChallengeType.FreeBallsWithElectricBall;
                all[2].type = ChallengeType.Flame;
                break;
            case 7:
                all[0].type = ChallengeType.DestroyBallsOnObstacles;
                all[1].type = ChallengeType.FreeBallsWithFlame;
                all[2].type = ChallengeType.Shield;
                break;
            case 8:
                all[0].type = ChallengeType.TwoObstaclesAtSameTime;
                all[1].type = ChallengeType.DestroyBallsOnShield;
                all[2].type = ChallengeType.InvisibleBall;
                break;
            case 9:
                all[0].type = ChallengeType.DoubleScore;
                all[1].type = ChallengeType.CreateBoosters;
                all[2].type = ChallengeType.AnotherMainBall;
                break;
            default:
                System.Random rnd = new System.Random();
                int index = 0;
                // Types are sorted by level, and ties are broken by a random key; the first three
                // are taken. For example, {A:1, B:1, C:2, D:3} gives A and B in random order, then
                // C. Each picked level is incremented, so those types drop back in the next round.
                foreach (var item in levels.OrderBy(pair => pair.Value).ThenBy(order => rnd.Next()).Take(3))
                {
                    ChallengeType key = item.Key;
                    all[index].type = key;
                    ++levels[key];
                    ++index;
                }
                // On every 30th challenge number past 9, such as 30 or 60, the third slot becomes
                // Share. The level of the type it replaces has already been raised.
                if (Main.user.challenge % 30 == 0)
                {
                    all[2].type = ChallengeType.Share;
                }
                break;
        }

        // Targets use integer division on the type's level. For example, FreeBalls at level 5
        // gives 100 + 10 * (5 / 2) = 120, and Score at level 3 gives 200 + 30 = 230.
        foreach (Challenge challenge in all)
        {
            switch (challenge.type)
            {
                case ChallengeType.IncreaseLevel:
                    // Level 1 gives a target of 1. The target first becomes 2 at level 5.
                    challenge.max = 1 + (levels[challenge.type] / 5);
                    break;
                case ChallengeType.TurnNormalToBrokenBall:
                    challenge.max = 100 + (5 * (levels[challenge.type] / 2));
                    break;
                case ChallengeType.FreeBalls:
                    challenge.max = 100 + (10 * (levels[challenge.type] / 2));
                    break;
                case ChallengeType.FreeBallsWithMainBalls:
                    challenge.max = 50 + (10 * (levels[challenge.type] / 2));
                    break;
                case ChallengeType.FreeBallsWithNormalBalls:
                    challenge.max = 100 + (10 * (levels[challenge.type] / 2));
                    break;
                case ChallengeType.FreeBallsWithBrokenBalls:
                    challenge.max = 100 + (10 * (levels[challenge.type] / 2));
                    break;
                case ChallengeType.FreeBallsWithFreezedBalls:
                    challenge.max = 10 + (5 * (levels[challenge.type] / 2));
                    break;
                case ChallengeType.FreeBallsWithElectricBall:
                    challenge.max = 20 + (5 * (levels[challenge.type] / 2));
                    break;
                case ChallengeType.FreeBallsWithFlame:
                    challenge.max = 25 + (10 * (levels[challenge.type] / 2));
                    break;
                case ChallengeType.Score:
                    challenge.max = 200 + (10 * levels[challenge.type]);
                    break;
                case ChallengeType.ScoreNormalBalls:
                    challenge.max = 100 + (10 * levels[challenge.type]);
                    break;
                case ChallengeType.ScoreBrokenBalls:
                    challenge.max = 100 + (10 * levels[challenge.type]);
                    break;
                case ChallengeType.ScoreFreezedBalls:
                    challenge.max = 10 + (5 * levels[challenge.type]);
                    break;
                case ChallengeType.DestroyObstacles:
                    challenge.max = 10 + (5 * levels[challenge.type]);
                    break;
                case ChallengeType.DestroyBallsOnObstacles:
                    challenge.max = 50 + (5 * levels[challenge.type]);
                    break;
                case ChallengeType.TwoObstaclesAtSameTime:
                    challenge.max = 2 + levels[challenge.type];
                    break;
                case ChallengeType.HitBoosters:
                    challenge.max = 5 + (5 * (levels[challenge.type] / 2));
                    break;
                case ChallengeType.SlowTime:
                    challenge.max = 2 + (levels[challenge.type] / 2);
                    break;
                case ChallengeType.FreezeBalls:
                    challenge.max = 2 + (levels[challenge.type] / 2);
                    break;
                case ChallengeType.SmallBall:
                    challenge.max = 2 + (levels[challenge.type] / 2);
                    break;
                case ChallengeType.BigBall:
                    challenge.max = 2 + (levels[challenge.type] / 2);
                    break;
                case ChallengeType.ElectricBall:
                    challenge.max = 2 + (levels[challenge.type] / 2);
                    break;
                case ChallengeType.InvisibleBall:
                    challenge.max = 2 + (levels[challenge.type] / 2);
                    break;
                case ChallengeType.Shield:
                    challenge.max = 2 + (levels[challenge.type] / 2);
                    break;
                case ChallengeType.Flame:
                    challenge.max = 2 + (levels[challenge.type] / 2);
                    break;
                case ChallengeType.AnotherMainBall:
                    challenge.max = 2 + (levels[challenge.type] / 2);
                    break;
                case ChallengeType.DoubleScore:
                    // The target rises by 2 every 4 levels. Level 4 gives 12.
                    challenge.max = 10 + (2 * (levels[challenge.type] / 4));
                    break;
                case ChallengeType.CreateBoosters:
                    challenge.max = 2 + (levels[challenge.type] / 2);
                    break;
                case ChallengeType.DestroyBallsOnShield:
                    challenge.max = 10 + (5 * (levels[challenge.type] / 5));
                    break;
                // Share has no entry in levels, so its target is fixed and must not read the
                // dictionary.
                case ChallengeType.Share:
                    challenge.max = 1;
                    break;
            }
        }

        // Persists the new slots together with the updated levels.
        Save(true);
    }

    /// <summary>
    /// Returns false unless the levels key and all three slot keys exist. Start then generates a
    /// fresh set.
    /// </summary>
    public bool Load()
    {
        if (!PlayerPrefs.HasKey(Strings.chalengeLevels))
        {
            return false;
        }

        if (!PlayerPrefs.HasKey(Strings.chalengeKey1))
        {
            return false;
        }

        if (!PlayerPrefs.HasKey(Strings.chalengeKey2))
        {
            return false;
        }

        if (!PlayerPrefs.HasKey(Strings.chalengeKey3))
        {
            return false;
        }

        var stored = Facebook.MiniJSON.Json.Deserialize(PlayerPrefs.GetString(Strings.chalengeLevels)) as Dictionary<string, object>;
        levels = new Dictionary<ChallengeType, int>();
        foreach (var item in stored)
        {
            // Keys are stored as enum names and parsed back here. Values go through their string
            // form, so any numeric type the parser returns works.
            var key = (ChallengeType)System.Enum.Parse(typeof(ChallengeType), item.Key);
            var value = int.Parse(item.Value.ToString());
            levels.Add(key, value);
        }

        all[0] = JsonUtility.FromJson<Challenge>(PlayerPrefs.GetString(Strings.chalengeKey1));
        all[1] = JsonUtility.FromJson<Challenge>(PlayerPrefs.GetString(Strings.chalengeKey2));
        all[2] = JsonUtility.FromJson<Challenge>(PlayerPrefs.GetString(Strings.chalengeKey3));

        return true;
    }

    public void Save(bool withLevels=false)
    {
        PlayerPrefs.SetString(Strings.chalengeKey1, JsonUtility.ToJson(all[0]));
        PlayerPrefs.SetString(Strings.chalengeKey2, JsonUtility.ToJson(all[1]));
        PlayerPrefs.SetString(Strings.chalengeKey3, JsonUtility.ToJson(all[2]));
        if (withLevels)
        {
            // Levels are written with the MiniJSON serializer, keyed by the enum's string form,
            // which is what Load expects.
            PlayerPrefs.SetString(Strings.chalengeLevels, Facebook.MiniJSON.Json.Serialize(levels));
        }
        PlayerPrefs.Save();
    }

    public void Complete()
    {
        // The counter must rise before GenerateChallenge, because the new set is chosen from it.
        Main.user.IncreaseChallenge();
        GenerateChallenge();
        Notifications.Instance.ShowChallengeCompleted();
    }
}
