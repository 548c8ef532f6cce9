/*
 * Runs a shop that sells lives and unlimited lives for energy and moves between screens through
 * SceneChanger's scene stack.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;
using TMPro;

public class SceneShopHealth : MonoBehaviour
{

	/// <summary>
	/// prices and counts are parallel arrays: pack n costs prices[n] energy and gives counts[n]
	/// lives, with n passed in by the button.
	/// </summary>
	[Header("Shop Health")]
	public int[] prices;
	public int[] counts;
	public Button infinity;
	public int infinityPrice;

	private void OnEnable ()
	{
		UpdateButtons ();
	}

	void UpdateButtons ()
	{
		// Only disables the infinity button; nothing here turns it back on.
		if (Main.user.infinityLife) {
			infinity.interactable = false;
			infinity.GetComponent<CanvasGroup> ().alpha = .1f;
			infinity.GetComponent<Animator> ().enabled = false;
			infinity.GetComponent<ButtonEffect>().enabled = false;
		}
	}

	public void Buy (int pack)
	{
		SoundBase.PlayOneShot (SoundBase.Instance.click);
		if (Main.user.energy >= prices [pack]) {
			Main.user.SpendEnergy (prices [pack]);
			Main.user.AddLives (counts [pack]);
			UpdateButtons ();
		} else {
			// Without enough energy, this goes back if the energy shop is directly below this
			// scene in the stack and opens it otherwise, so the two shops don't pile up; the stack
			// needs at least two scenes.
			if (SceneChanger.Instance.scenes.Last.Previous.Value == SceneType.ShopEnergy) {
				SceneChanger.Instance.ChangeBack ();
			} else {
				SceneChanger.Instance.ChangeTo (SceneType.ShopEnergy);
			}
		}
	}

	public void BuyInfinity ()
	{
		SoundBase.PlayOneShot (SoundBase.Instance.click);
		if (Main.user.energy >= infinityPrice) {
			Main.user.SpendEnergy (infinityPrice);
			Main.user.SetInfinityLives ();
			UpdateButtons ();
			// Refreshes the health bar to its unlimited state before leaving the shop.
			HealthBar.Instance.UpdateState (true);
			SceneChanger.Instance.ChangeBack ();
		} else {
			if (SceneChanger.Instance.scenes.Last.Previous.Value == SceneType.ShopEnergy) {
				SceneChanger.Instance.ChangeBack ();
			} else {
				SceneChanger.Instance.ChangeTo (SceneType.ShopEnergy);
			}
		}
	}

	public void Back ()
	{
		SoundBase.PlayOneShot (SoundBase.Instance.click);
		SceneChanger.Instance.ChangeBack ();
	}
}
