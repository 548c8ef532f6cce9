/*
 * Back button for the missions screen: plays a click, then returns to the previous screen in the
 * history.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class SceneMissions : MonoBehaviour
{
    public void Back()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        SceneChanger.Instance.ChangeBack();
    }
}
