/*
 * Runs a prize wheel and a timed energy claim, both driven by the shared timers in Main. OnEnable
 * resets the wheel and subscribes to the timers' completion events, and OnDisable unsubscribes.
 * OnEnable also closes the screen unless the network time comes from the server and matches the
 * device clock. Spin picks a prize, starts the spin timer and runs the animation on Main, which
 * awards the prize when the wheel stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class SceneSpin : MonoBehaviour
{

	public Transform spinWheel;
	public TextMeshProUGUI text;
	public TextMeshProUGUI progressBar;
	public RectTransform progress;
	public List<AnimationCurve> animationCurves;

	bool spinning;
	float anglePerItem;
	int turns;
	int itemNumber;
	/// <summary>
	/// Twelve slots make anglePerItem 360 / 12 = 30 degrees.
	/// </summary>
	int prizeCount = 12;

	void OnEnable ()
	{
		spinWheel.eulerAngles = new Vector3(0, 0, 15);
		spinning = false;
		anglePerItem = 360 / prizeCount;
		if (!Main.timerSpin.isActive) {
			text.text = "SPIN";
		}
		if (!Main.timerActivity.isActive) {
			progressBar.text = "CLAIM";
			progress.sizeDelta = new Vector2(450, progress.sizeDelta.y);
		}
		Main.timerSpin.OnComplete += Complete;
		Main.timerActivity.OnComplete += CompleteActivity;
		var time = NetworkTime.GetUtcTime ();
		// Date, hour and minute must match and isServerTime must be set; otherwise the screen
		// closes at once.
		if (!(time.Date == System.DateTime.UtcNow.Date && time.Hour == System.DateTime.UtcNow.Hour && time.Minute == System.DateTime.UtcNow.Minute && NetworkTime.isServerTime)) {
			Back();
		}
	}

	void OnApplicationPause (bool pauseStatus)
	{
		if(!pauseStatus) {
			var time = NetworkTime.GetUtcTime ();
			if (!(time.Date == System.DateTime.UtcNow.Date && time.Hour == System.DateTime.UtcNow.Hour && time.Minute == System.DateTime.UtcNow.Minute && NetworkTime.isServerTime)) {
				Back ();
			}
		}
	}

	void OnDisable ()
	{
		Main.timerSpin.OnComplete -= Complete;
		Main.timerActivity.OnComplete -= CompleteActivity;
	}

	void Update ()
	{
		Main.timerSpin.Update ();
		if (Main.timerSpin.isActive) {
			System.TimeSpan time = Main.timerSpin.GetTimeLeft ();
			text.text = string.Format ("{0:00} : {1:00}", time.Minutes, time.Seconds);
		}
		if (Main.timerActivity.isActive) {
			System.TimeSpan time = Main.timerActivity.GetTimeLeft ();
			progressBar.text = string.Format ("{0:00} : {1:00}", time.Minutes, time.Seconds);
			// Bar width is the elapsed share of 600 seconds times 450, so 150 seconds left gives
			// (1 - 0.25) * 450 = 337.5.
			progress.sizeDelta = new Vector2 ((1 - (((float)time.TotalSeconds) / 600)) * 450, progress.sizeDelta.y);
		}
	}

	public void Spin ()
	{
		if (!spinning && !Main.timerSpin.isActive) {
			// The int overload of Random.Range excludes its maximum, giving 2 or 3 turns and items
			// 0 to 11.
			turns = Random.Range (2, 4);
			itemNumber = Random.Range (0, prizeCount);

			// Slot 11 (3 energy) is kept one time in three and otherwise becomes slot 1, so slot
			// 11 comes up 1 time in 36.
			if (itemNumber == 11) {
				itemNumber = Random.Range (0, 3) == 0 ? itemNumber : 1;
			}

			// For example, 2 turns and slot 3 give 15 + 720 + 90 = 825 degrees, spun over 10
			// seconds.
			float maxAngle = 15 + 360 * turns + (itemNumber * anglePerItem);
			// Runs on Main, which persists across scene loads, so the spin and reward finish even
			// if this screen is disabled.
			Main.Instance.StartCoroutine (SpinTheWheel (5 * turns, maxAngle));

			Main.timerSpin.ScheduleTimer ();
		}
	}

	private void Complete ()
	{
		text.text = "SPIN";
	}

	private void CompleteActivity ()
	{
		progressBar.text = "CLAIM";
		progress.sizeDelta = new Vector2 (450, progress.sizeDelta.y);
	}

	private IEnumerator SpinTheWheel (float time, float maxAngle)
	{
		spinning = true;

		float timer = 0.0f;
		float startAngle = spinWheel.eulerAngles.z;
		// Made relative to the start angle so the curve value scales the rotation still to go; the
		// absolute end is still the target from Spin.
		maxAngle = maxAngle - startAngle;
		int animationCurveNumber = Random.Range (0, animationCurves.Count);

		while (timer < time) {
			//to calculate rotation
		    float angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time); 
			spinWheel.eulerAngles = new Vector3 (0, 0, angle + startAngle);
			timer += Time.deltaTime;

			yield return 0;
		}
		// Snaps to the exact target, since the loop ends on the last frame's curve value.
		spinWheel.eulerAngles = new Vector3 (0, 0, maxAngle + startAngle);
		spinning = false;

		// Even slots give one life; slots 1, 5 and 9 give 1 energy, 3 and 7 give 2, and 11 gives
		// 3.
		switch (itemNumber) {
			case 0: Main.user.AddLives(1);
			break;
			case 1: Main.user.AddEnergy(1);
			break;
			case 2: Main.user.AddLives(1);
			break;
			case 3: Main.user.AddEnergy(2);
			break;
			case 4: Main.user.AddLives(1);
			break;
			case 5:  Main.user.AddEnergy(1);
			break;
			case 6: Main.user.AddLives(1);
			break;
			case 7: Main.user.AddEnergy(2);
			break;
			case 8: Main.user.AddLives(1);
			break;
			case 9: Main.user.AddEnergy(1);
			break;
			case 10: Main.user.AddLives(1);
			break;
			case 11: Main.user.AddEnergy(3);
			break;
		}
	}

	public void ClaimActivity () {
		// Claimable only after the activity timer has run out; claiming gives 1 energy and
		// restarts the timer.
		if (!Main.timerActivity.isActive) {
			SoundBase.PlayOneShot (SoundBase.Instance.click);
			Main.user.AddEnergy (1);
			Main.timerActivity.ScheduleTimer ();
		}
	}

	public void Back()
	{
		SoundBase.PlayOneShot (SoundBase.Instance.click);
		SceneChanger.Instance.ChangeBack ();
	}
}
