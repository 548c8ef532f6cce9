/*
 * Does the same as SkinButton, but for sprite skins. It checks skinSprite and unlockedSkinsSprite,
 * so the selection and unlock state are tracked separately from regular skins.
 */
using UnityEngine;

public class SkinButtonSprite : MonoBehaviour
{
    public GameObject setter;
    public GameObject locked;
    public GameObject skin;
    public bool isUnlocked;
    public int type;
    public int levelToUnlock;

    public void UpdateState()
    {
        isUnlocked = Main.user.level >= levelToUnlock || Main.user.unlockedSkinsSprite;
        setter.SetActive(Main.user.skinSprite == type);
        locked.SetActive(!isUnlocked);
        skin.SetActive(isUnlocked);
    }

    public void Unset()
    {
        setter.SetActive(false);
    }
}
