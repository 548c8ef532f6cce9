/*
 * Runs the skin selection screen: 50 energy unlocks the skins through SetUnlockedSkins, and Set
 * marks one unlocked skin as chosen and records it with SetSkin.
 */
using UnityEngine;

public class SceneSkins : MonoBehaviour
{

	[Header ("Skins Scene")]
	public SkinButton[] buttons;

	void OnEnable ()
	{
		foreach (var item in buttons) {
			item.UpdateState ();
		}
	}

	public void Unlock ()
	{
		SoundBase.PlayOneShot (SoundBase.Instance.click);
		if (Main.user.energy >= 50) {
			Main.user.SpendEnergy (50);
			Main.user.SetUnlockedSkins ();
			foreach (var item in buttons) {
				item.UpdateState ();
			}
		} else {
			// Unlike the health shop, this always opens the energy shop without checking the
			// previous scene.
			SceneChanger.Instance.ChangeTo (SceneType.ShopEnergy);
		}
	}

	public void Set (SkinButton button)
	{
		if (button.isUnlocked) {
			SoundBase.PlayOneShot (SoundBase.Instance.click);
			// Every marker is cleared before the chosen one is shown, so only one stays active.
			foreach (var item in buttons) {
				item.Unset ();
			}
			button.setter.SetActive (true);
			Main.user.SetSkin (button.type);
		}
	}

	public void Back ()
	{
		SoundBase.PlayOneShot (SoundBase.Instance.click);
		SceneChanger.Instance.ChangeBack ();
	}
}
