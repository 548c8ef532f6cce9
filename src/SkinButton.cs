/*
 * Marks a skin slot as unlocked when the user's level reaches levelToUnlock or all skins are
 * unlocked. It shows the selection marker when this slot's type is the user's current skin.
 */
using UnityEngine;

public class SkinButton : MonoBehaviour
{
    public GameObject setter;
    public GameObject locked;
    public GameObject skin;
    public bool isUnlocked;
    public int type;
    public int levelToUnlock;

    public void UpdateState()
    {
        isUnlocked = Main.user.level >= levelToUnlock || Main.user.unlockedSkins;
        setter.SetActive(Main.user.skin == type);
        locked.SetActive(!isUnlocked);
        skin.SetActive(isUnlocked);
    }

    public void Unset()
    {
        setter.SetActive(false);
    }
}
