/*
 * Slides a fish image in from off to one side, then repeats that move on a timer while blinking
 * its bubbles. Start picks one of three setups: "fish2" in the object's name, then "fish3", else
 * fish1. Each setup calls the matching moveFish method once through a ScaleFrom oncomplete
 * callback, then again through a looping ScaleFrom. Each moveFish call starts a linear MoveFrom
 * and animateBubbles, which switches the bubbles container on and off on a fixed schedule.
 */
using UnityEngine;
using System.Linq;

public class FishManager : MonoBehaviour {
	public float fish1Delay=14.0f;
	public float fish2Delay=14.0f;
	public float fish1Time=6.0f;
	public float fish2Time=6.0f;
	
	public float fish1From=400.0f;
	public float fish2From=-400.0f;
	public float fish3Delay=14.0f;
	public float fish3Time=6.0f;
	public float fish3From=500.0f;

	private Transform bubbles;
	private GameObject bubb;

	private GameObject bubble1;
	private GameObject bubble2;
	private GameObject bubble3;

	// Use this for initialization
	void Start () {

		// Child 0 must be the bubbles container. It needs three children for fish2 and two for the
		// other setups.
		bubbles=transform.GetChild(0);
		
		// "fish2" is tested before "fish3", so a name containing both takes the fish2 setup.
		if (gameObject.name.Contains("fish2")) {
			bubble1=bubbles.GetChild(0).gameObject;
			bubble2=bubbles.GetChild(1).gameObject;
			bubble3=bubbles.GetChild(2).gameObject;

			iTween.ColorTo(bubble1,iTween.Hash("a",255,"time",0.1f));
			iTween.ColorTo(bubble2,iTween.Hash("a",255,"time",0.1f));
			iTween.ColorTo(bubble3,iTween.Hash("a",255,"time",0.1f));

			// For fish2, the first move waits the 6 s delay plus the 0.5 s scale, so moveFish2
			// fires about 6.5 s after Start.
			iTween.ScaleFrom(this.gameObject, iTween.Hash("y", 1f, "x", 1f, "time", .5f, "delay", 6.0f,"oncomplete", "moveFish2","oncompletetarget",this.gameObject));
			Invoke("invokeMoveFish2",6);
		} else if (gameObject.name.Contains("fish3")) {
			bubble1=bubbles.GetChild(0).gameObject;
			bubble2=bubbles.GetChild(1).gameObject;
			iTween.ColorTo(bubble1,iTween.Hash("a",255,"time",0.1f));
			iTween.ColorTo(bubble2,iTween.Hash("a",255,"time",0.1f));
			iTween.ScaleFrom(this.gameObject, iTween.Hash("y", 1f, "x", 1f, "time", .5f, "oncomplete", "moveFish3","oncompletetarget",this.gameObject));
			// The ScaleFrom above calls moveFish3 after 0.5 s. This one waits fish3Delay, then
			// loops, and its oncomplete calls moveFish3 again.
			iTween.ScaleFrom(this.gameObject, iTween.Hash("y", 1f, "x", 1f, "time", .2f, "delay", fish3Delay, "oncomplete", "moveFish3","oncompletetarget",this.gameObject,"looptype","loop"));
		} else {
			bubble1=bubbles.GetChild(0).gameObject;
			bubble2=bubbles.GetChild(1).gameObject;
			iTween.ColorTo(bubble1,iTween.Hash("a",255,"time",0.1f));
			iTween.ColorTo(bubble2,iTween.Hash("a",255,"time",0.1f));
			iTween.ScaleFrom(this.gameObject, iTween.Hash("y", 1f, "x", 1f, "time", .5f, "oncomplete", "moveFish1","oncompletetarget",this.gameObject));
			iTween.ScaleFrom(this.gameObject, iTween.Hash("y", 1f, "x", 1f, "time", .2f, "delay", fish1Delay, "oncomplete", "moveFish1","oncompletetarget",this.gameObject,"looptype","loop"));
		}

		
	}
	/// <summary>
	/// Runs 6 s after Start, so the fish2 loop begins later than the fish1 and fish3 loops.
	/// </summary>
	void invokeMoveFish2() {
		iTween.ScaleFrom(this.gameObject, iTween.Hash("y", 1f, "x", 1f, "time", .2f, "delay", fish2Delay, "oncomplete", "moveFish2","oncompletetarget",this.gameObject,"looptype","loop"));
	}

	void moveFish1() {
		// MoveFrom places the fish at x = fish1From and eases it linearly back to its current x.
		// With the defaults that is 400 over 6 s.
		iTween.MoveFrom(this.gameObject, iTween.Hash("x", fish1From, "time", fish1Time, "easetype", "linear"));
		animateBubbles();
	}

	void moveFish2() {
		iTween.MoveFrom(this.gameObject, iTween.Hash("x", fish2From, "time", fish2Time, "easetype", "linear"));
		animateBubbles();
	}

	void moveFish3() {
		iTween.MoveFrom(this.gameObject, iTween.Hash("x", fish3From, "time", fish3Time, "easetype", "linear"));
		animateBubbles();
	}
	
	void disableBubbles() {
		bubbles.gameObject.SetActive(false);
	}

	void enableBubbles() {
		bubbles.gameObject.SetActive(true);
	}

	/// <summary>
	/// The times count from this call. For a move starting at t, the bubbles show during t+0.9–1.2,
	/// 2.0–2.4, 3.4–3.8 and 5.4–5.8 s, all inside the default 6 s move.
	/// </summary>
	void animateBubbles() {
		Invoke("enableBubbles",.9f);
		Invoke("disableBubbles",1.2f);

		Invoke("enableBubbles",2.0f);
		Invoke("disableBubbles",2.4f);

		Invoke("enableBubbles",3.4f);
		Invoke("disableBubbles",3.8f);

		Invoke("enableBubbles",5.4f);
		Invoke("disableBubbles",5.8f);
	}

	/// <summary>
	/// Each 0.2 s tween fades the alpha up at 0.3 s, down at 0.5 s, up at 0.7 s and down at 1.3 s.
	/// bubble3 is assigned only in the fish2 branch of Start.
	/// </summary>
	void animateBubbles1 () {
		// first
		iTween.ColorTo(bubble1,iTween.Hash("a",255,"time",0.2f,"delay",.3f));
		iTween.ColorTo(bubble2,iTween.Hash("a",255,"time",0.2f,"delay",.3f));
		iTween.ColorTo(bubble3,iTween.Hash("a",255,"time",0.2f,"delay",.3f));
		iTween.ColorTo(bubble1,iTween.Hash("a",0,"time",0.2f,"delay",.5f));
		iTween.ColorTo(bubble2,iTween.Hash("a",0,"time",0.2f,"delay",.5f));
		iTween.ColorTo(bubble3,iTween.Hash("a",0,"time",0.2f,"delay",.5f));
		// second
		iTween.ColorTo(bubble1, iTween.Hash("a", 255, "time", 0.2f, "delay", .7f));
		iTween.ColorTo(bubble2, iTween.Hash("a", 255, "time", 0.2f, "delay", .7f));
		iTween.ColorTo(bubble3, iTween.Hash("a", 255, "time", 0.2f, "delay", .7f));
		iTween.ColorTo(bubble1, iTween.Hash("a", 0, "time", 0.2f, "delay", 1.3f));
		iTween.ColorTo(bubble2, iTween.Hash("a", 0, "time", 0.2f, "delay", 1.3f));
		iTween.ColorTo(bubble3, iTween.Hash("a", 0, "time", 0.2f, "delay", 1.3f));
	}
}
