/*
 * Starts background music when the game panel is enabled and stops it when disabled.
 */
using UnityEngine;

public class SceneGame : MonoBehaviour
{
    public void OnEnable()
    {
        SoundBase.PlayBackgroundMusic();
    }

    public void OnDisable()
    {
        SoundBase.StopBackgroundMusic();
    }
}
