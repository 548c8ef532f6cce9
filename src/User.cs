/*
 * Keeps the player's progress in memory and persists it. Most values go to ZPlayerPrefs,
 * initialized in the constructor, together with a refreshed timestamp, and several are also pushed
 * to FirebaseManager. Lives and level instead go to plain PlayerPrefs under Dirty_ keys. The next
 * construction's SaveDirty copies them into ZPlayerPrefs and Firebase before the fields are
 * loaded. Energy and lives changes raise OnEnergyChange and OnLivesChange. Level, score and
 * challenge values are reported to leaderboards through Unity's Social API when the local user is
 * authenticated.
 */
using System;
using UnityEngine;

public class User
{
    /// <summary>
    /// UTC file-time ticks as a string (see ToStringTime); "0" when nothing is stored.
    /// </summary>
    public string timestamp;
    public int energy;
    public int lives;
    /// <summary>
    /// Static, so it is shared by all instances. It is the default lives value and the cap
    /// RefillLives uses; AddLives and SetLives do not clamp to it.
    /// </summary>
    public static int maxLives = 5;
    public bool infinityLife;
    public bool unlockedSkins;
    public bool unlockedSkinsSprite;
    public int classic;
    public int hard;
    public int level;
    public int challenge;
    public int rated;
    public int skin;
    public int skinSprite;
    public bool shared;

    /// <summary>
    /// This flag and challengeSeen live in plain PlayerPrefs as 1 or 0. They are read fresh on
    /// every get, and every set saves at once.
    /// </summary>
    public bool isAndroidGamePlayEnabled
    {
        get
        {
            return PlayerPrefs.GetInt("isAndroidGamePlayEnabled", 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("isAndroidGamePlayEnabled", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public bool challengeSeen
    {
        get
        {
            return PlayerPrefs.GetInt("challengeSeen", 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("challengeSeen", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// isAdding is true only from AddLives, AddEnergy, or SetLives with a larger count. RefillLives
    /// passes false even though lives rise.
    /// </summary>
    public delegate void AddDelegate(bool isAdding);

    /// <summary>
    /// Starting each event with an empty handler lets it be invoked with no subscribers without a
    /// null check.
    /// </summary>
    public event AddDelegate OnEnergyChange = (isAdding) => { };

    public event AddDelegate OnLivesChange = (isAdding) => { };

    public User()
    {
        // ZPlayerPrefs is initialized first because SaveDirty and every read below go through it.
        ZPlayerPrefs.Initialize("PREFS_PASSWORD_PLACEHOLDER", "PREFS_SALT_PLACEHOLDER");

        // SaveDirty runs before the reads so pending Dirty_ level and lives are stored first and
        // then loaded into the fields.
        SaveDirty();

        // Defaults for a new player are 25 energy, maxLives lives, level 1, challenge 1 and rated
        // -1.
        energy = ZPlayerPrefs.GetInt(Strings.energy, 25, true);
        lives = ZPlayerPrefs.GetInt(Strings.lives, maxLives, true);
        classic = ZPlayerPrefs.GetInt(Strings.classic, 0, true);
        hard = ZPlayerPrefs.GetInt(Strings.hard, 0, true);
        level = ZPlayerPrefs.GetInt(Strings.level, 1, true);
        challenge = ZPlayerPrefs.GetInt(Strings.challenge, 1, true);
        rated = ZPlayerPrefs.GetInt("rated", -1, true);
        skin = ZPlayerPrefs.GetInt("skin", 0, true);
        skinSprite = ZPlayerPrefs.GetInt("skinSprite", 0, true);

        timestamp = ZPlayerPrefs.GetString(Strings.timestamp, "0");

        // Booleans are stored as ints; Convert.ToBoolean maps any nonzero value to true.
        infinityLife = Convert.ToBoolean(ZPlayerPrefs.GetInt("infinityLife", 0, true));
        unlockedSkins = Convert.ToBoolean(ZPlayerPrefs.GetInt("unlockedSkins", 0, true));
        unlockedSkinsSprite = Convert.ToBoolean(ZPlayerPrefs.GetInt("unlockedSkinsSprite", 0, true));
        shared = Convert.ToBoolean(ZPlayerPrefs.GetInt("shared", 0, true));
    }

    public void RefillLives()
    {
        // At or above maxLives, nothing is saved and no event fires, so a surplus from AddLives is
        // kept.
        if (lives >= maxLives)
            return;
        lives = maxLives;
        SaveLives();
    }

    public void SetLives(int count)
    {
        // For example, with lives at 2, SetLives(5) reports isAdding true, while SetLives(2)
        // reports false.
        var isAdding = lives < count;
        lives = count;
        SaveLives(isAdding);
    }

    public void AddLives(int count)
    {
        lives += count;
        SaveLives(true);
    }

    public void SpendLives(int count)
    {
        // && binds tighter than ||. Spending is skipped with infinityLife, or on level 1 when it
        // would leave fewer than 1 life: level 1, lives 1, count 1 spends nothing. On other
        // levels, lives can reach zero or less.
        if (infinityLife || level == 1 && lives - count < 1)
            return;
        lives -= count;
        SaveLives();
    }

    public void SaveLives(bool isAdding = false)
    {
        // Lives go only to the Dirty_lives key here; they reach ZPlayerPrefs and Firebase on the
        // next SaveDirty.
        PlayerPrefs.SetInt(Strings.dirtyLives, lives);
        PlayerPrefs.Save();

        OnLivesChange(isAdding);
    }

    public void SetInfinityLives()
    {
        infinityLife = true;
        // This write leaves timestamp unchanged and sends nothing to FirebaseManager; the skin,
        // rating and shared setters below work the same way.
        ZPlayerPrefs.SetInt("infinityLife", 1);
        ZPlayerPrefs.Save();
    }

    public void AddEnergy(int count)
    {
        energy += count;
        SaveEnergy(true);
    }

    public void SpendEnergy(int count)
    {
        energy -= count;
        SaveEnergy();

        // The amount spent, not the remaining energy, goes to the achievement counter.
        Achievements.UpdateValue(AchievementValueType.Energy, count);
    }

    public void SaveEnergy(bool isAdding = false)
    {
        // The value and the current UTC time are stored together, so the timestamp records when
        // this value last changed.
        timestamp = DateTime.UtcNow.ToStringTime();

        ZPlayerPrefs.SetInt(Strings.energy, energy);
        ZPlayerPrefs.SetString(Strings.timestamp, timestamp);
        ZPlayerPrefs.Save();

        FirebaseManager.UpdateChild(Strings.energy, energy);

        OnEnergyChange(isAdding);
    }

    public void IncreaseLevel()
    {
        // Refilling and then spending 1 leaves lives at maxLives - 1 (4 by default) when they
        // started below the cap. With infinityLife they stay at maxLives, and lives of 7 become 6.
        ++level;
        RefillLives();
        SpendLives(1);
        SaveLevel();

        ReportScore();
    }

    public void DecreaseLevel()
    {
        --level;
        SaveLevel();

        ReportScore();
    }

    public void SaveLevel()
    {
        // Like SaveLives, this write reaches ZPlayerPrefs and Firebase only through the next
        // SaveDirty, and it raises no event.
        PlayerPrefs.SetInt(Strings.dirtyLevel, level);
        PlayerPrefs.Save();
    }

    public void SaveHard(int count)
    {
        // Only a new best is kept. With hard at 30, a count of 30 returns without saving or
        // reporting, while 31 is stored.
        if (count <= hard)
            return;

        hard = count;

        timestamp = DateTime.UtcNow.ToStringTime();

        ZPlayerPrefs.SetInt(Strings.hard, hard);
        ZPlayerPrefs.SetString(Strings.timestamp, timestamp);
        ZPlayerPrefs.Save();

        FirebaseManager.UpdateChild(Strings.hard, hard);

        // Reported once stored, so a new best reaches the leaderboard when it is made.
        ReportScoreHard();
    }

    public void SaveClassic(int count)
    {
        // This uses the same best-only rule as SaveHard.
        if (count <= classic)
            return;

        classic = count;

        timestamp = DateTime.UtcNow.ToStringTime();

        ZPlayerPrefs.SetInt(Strings.classic, classic);
        ZPlayerPrefs.SetString(Strings.timestamp, timestamp);
        ZPlayerPrefs.Save();

        FirebaseManager.UpdateChild(Strings.classic, classic);

        ReportScoreClassic();
    }

    public void IncreaseChallenge()
    {
        // Unlike level, challenge is written straight to ZPlayerPrefs and Firebase rather than
        // through a Dirty_ key.
        ++challenge;

        timestamp = DateTime.UtcNow.ToStringTime();

        ZPlayerPrefs.SetInt(Strings.challenge, challenge);
        ZPlayerPrefs.SetString(Strings.timestamp, timestamp);
        ZPlayerPrefs.Save();

        FirebaseManager.UpdateChild(Strings.challenge, challenge);

        ReportChallenge();
    }

    public void ReportChallenge()
    {
        // Without an authenticated local user, nothing is sent or queued. The null callback means
        // the outcome is never checked.
        if (!UnityEngine.Social.localUser.authenticated)
            return;

        var leaderboardId = "LEADERBOARD_CHALLENGE_ID_PLACEHOLDER";

        UnityEngine.Social.ReportScore(challenge, leaderboardId, null);
    }

    public void ReportScore()
    {
        if (!UnityEngine.Social.localUser.authenticated)
            return;

        var leaderboardId = "LEADERBOARD_NORMAL_ID_PLACEHOLDER";

        // The current level is the score on this board.
        UnityEngine.Social.ReportScore(level, leaderboardId, null);
    }

    public void ReportScoreClassic()
    {
        if (!UnityEngine.Social.localUser.authenticated)
            return;

        var leaderboardId = "LEADERBOARD_CLASSIC_ID_PLACEHOLDER";

        UnityEngine.Social.ReportScore(classic, leaderboardId, null);
    }

    public void ReportScoreHard()
    {
        if (!UnityEngine.Social.localUser.authenticated)
            return;

        var leaderboardId = "LEADERBOARD_HARD_ID_PLACEHOLDER";

        UnityEngine.Social.ReportScore(hard, leaderboardId, null);
    }

    public void Rate(int type)
    {
        // Overwrites any earlier value; the constructor default of -1 remains until the first
        // call.
        rated = type;
        ZPlayerPrefs.SetInt("rated", rated);
        ZPlayerPrefs.Save();
    }

    public void SetSkin(int type)
    {
        skin = type;
        ZPlayerPrefs.SetInt("skin", skin);
        ZPlayerPrefs.Save();
    }

    public void SetUnlockedSkins()
    {
        unlockedSkins = true;
        ZPlayerPrefs.SetInt("unlockedSkins", 1);
        ZPlayerPrefs.Save();
    }

    public void SetSkinSprite(int type)
    {
        skinSprite = type;
        ZPlayerPrefs.SetInt("skinSprite", skinSprite);
        ZPlayerPrefs.Save();
    }

    public void SetUnlockedSkinsSprite()
    {
        unlockedSkinsSprite = true;
        ZPlayerPrefs.SetInt("unlockedSkinsSprite", 1);
        ZPlayerPrefs.Save();
    }

    public void SetShared()
    {
        shared = true;
        ZPlayerPrefs.SetInt("shared", 1);
        ZPlayerPrefs.Save();
    }

    public void SaveDirty()
    {
        var hasDirty = false;

        // Each Dirty_ key present is copied into ZPlayerPrefs and Firebase with a fresh timestamp.
        // The value is read again from PlayerPrefs for each use, and the level and lives fields
        // are not changed here.
        if (PlayerPrefs.HasKey(Strings.dirtyLevel))
        {
            timestamp = DateTime.UtcNow.ToStringTime();

            ZPlayerPrefs.SetInt(Strings.level, PlayerPrefs.GetInt(Strings.dirtyLevel));
            ZPlayerPrefs.SetString(Strings.timestamp, timestamp);

            FirebaseManager.UpdateChild(Strings.level, PlayerPrefs.GetInt(Strings.dirtyLevel));

            hasDirty = true;
        }

        if (PlayerPrefs.HasKey(Strings.dirtyLives))
        {
            timestamp = DateTime.UtcNow.ToStringTime();

            ZPlayerPrefs.SetInt(Strings.lives, PlayerPrefs.GetInt(Strings.dirtyLives));
            ZPlayerPrefs.SetString(Strings.timestamp, timestamp);

            FirebaseManager.UpdateChild(Strings.lives, PlayerPrefs.GetInt(Strings.dirtyLives));

            hasDirty = true;
        }

        // Saving and deleting happen once, after both checks. Both Dirty_ keys are deleted
        // whenever either one was found.
        if (hasDirty)
        {
            ZPlayerPrefs.Save();

            PlayerPrefs.DeleteKey(Strings.dirtyLevel);
            PlayerPrefs.DeleteKey(Strings.dirtyLives);
        }
    }

    public void SaveFromFirebase()
    {
        // Writes the six fields and the timestamp field as they stand, with no best-score check
        // and no new timestamp, then raises both events with false. Dirty_ keys are left in place,
        // so the next SaveDirty can overwrite the level and lives stored here.
        ZPlayerPrefs.SetInt(Strings.level, level);
        ZPlayerPrefs.SetInt(Strings.classic, classic);
        ZPlayerPrefs.SetInt(Strings.hard, hard);
        ZPlayerPrefs.SetInt(Strings.challenge, challenge);
        ZPlayerPrefs.SetInt(Strings.lives, lives);
        ZPlayerPrefs.SetInt(Strings.energy, energy);

        ZPlayerPrefs.SetString(Strings.timestamp, timestamp);
        ZPlayerPrefs.Save();

        OnEnergyChange(false);
        OnLivesChange(false);
    }
}
