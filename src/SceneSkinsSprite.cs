/*
 * Follows the same flow as SceneSkins for sprite skins: 50 energy unlocks them through
 * SetUnlockedSkinsSprite, and Set records the choice with SetSkinSprite.
 */
using UnityEngine;

public class SceneSkinsSprite : MonoBehaviour
{

	[Header ("Skins Scene")]
	public SkinButtonSprite[] buttons;

	void OnEnable ()
	{
		// Refreshes each button whenever the screen opens, so changes made elsewhere appear.
		foreach (var item in buttons) {
			item.UpdateState ();
		}
	}

	public void Unlock ()
	{
		SoundBase.PlayOneShot (SoundBase.Instance.click);
		if (Main.user.energy >= 50) {
			Main.user.SpendEnergy (50);
			Main.user.SetUnlockedSkinsSprite ();
			foreach (var item in buttons) {
				item.UpdateState ();
			}
		} else {
			SceneChanger.Instance.ChangeTo (SceneType.ShopEnergy);
		}
	}

	public void Set (SkinButtonSprite button)
	{
		if (button.isUnlocked) {
			SoundBase.PlayOneShot (SoundBase.Instance.click);
			// Clears every marker first so only the chosen button's setter stays active.
			foreach (var item in buttons) {
				item.Unset ();
			}
			button.setter.SetActive (true);
			Main.user.SetSkinSprite (button.type);
		}
	}

	public void Back ()
	{
		SoundBase.PlayOneShot (SoundBase.Instance.click);
		SceneChanger.Instance.ChangeBack ();
	}
}
