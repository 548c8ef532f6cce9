using ElviRia;
using System.Runtime.InteropServices;
using TMPro;
using UnityEngine;

public class SceneChallenge : MonoBehaviour
{
    public TextMeshProUGUI text;
    public ChallengeBar[] challengeBars;

    [DllImport("__Internal")]
    static extern bool DisplayReviewController();

    public void OnEnable()
    {
        Main.user.challengeSeen = true;
        text.text = Main.user.challenge.ToString();
        for (int i = 0; i < 3; i++)
        {
            challengeBars[i].UpdateBar(Challenges.Instance.all[i]);
        }

        if (Main.user.rated != 0 && Main.user.rated != 1 && Main.user.challenge >= 3)
        {
            Main.user.Rate(0);
#if !UNITY_EDITOR && !UNITY_STANDALONE_WIN
            DisplayReviewController();
#endif
        }
    }

    public void Skip()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);


        if (Main.user.energy >= 10)
        {
            Main.user.SpendEnergy(10);
            Challenges.Instance.Complete();
            text.text = Main.user.challenge.ToString();
            for (int i = 0; i < 3; i++)
            {
                challengeBars[i].UpdateBar(Challenges.Instance.all[i]);
            }
        }
        else
        {
            SceneChanger.Instance.ChangeTo(SceneType.ShopEnergy);
        }
    }

    public void StartGame()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        SceneChanger.Instance.ChangeTo(SceneType.Game);
        GamePlay.Instance.gameMode = GameMode.Level;
        GamePlay.Instance.StartGame();

        Achievements.UpdateValue(AchievementValueType.Games, 1);
    }

    public void Back()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        SceneChanger.Instance.ChangeBack();
    }
}
