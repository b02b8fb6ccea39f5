/*
 * Plays a timed monster-creation animation with music, then loads the play scene. Start runs the
 * slow animation, creates the background music and rattle sound objects, and schedules the scene
 * change. Both animation methods queue every step up front: iTween tweens and Invoke calls, each
 * with its own delay, all timed from the moment the method is called. The shared count field picks
 * which monster sprites are shown and rises by one when each animation ends.
 */
using System;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class MonsterLoader : MonoBehaviour
{
	public GameObject leftMonster;

	public GameObject rightMonster;

	public GameObject wholeLeftButton;

	public GameObject wholeRightButton;

	public GameObject creatorBody;

	public GameObject bubbleSet1;

	public GameObject bubbleSet2;

	public GameObject rightLight;

	public GameObject leftLight;

	public GameObject halfBubble;

	public GameObject leftBubbleMonster;

	public GameObject rightBubbleMonster;

	public Image leftBubbleMonsterImage;

	public Image rightBubbleMonsterImage;

	public Image leftMonsterImage;

	public Image rightMonsterImage;

	public Sprite yellowMonsterSprite;

	public Sprite blueMonsterSprite;

	public Sprite redMonsterSprite;

	public Sprite yellowBubbleMonsterSprite;

	public Sprite blueBubbleMonsterSprite;

	public Sprite redBubbleMonsterSprite;

	/// <summary>
	/// Picks the sprite pair (0, 1, or anything else) and is increased by countIncrement; its value
	/// when an animation method starts decides the sprites for that whole run.
	/// </summary>
	public int count;

	public Text text1;

	public Text text2;

	public GameObject text3;

	public MonoSoundPlayer monoSoundPlayer;

	/// <summary>
	/// Rattle sound played by playShakeSound each time the creator body shakes.
	/// </summary>
	private AudioSource backAudio2;

	/// <summary>
	/// Background music, played only when music is enabled in GameManager.
	/// </summary>
	private AudioSource backAudio1;

	private void Start()
	{
		createBubbleMonsterSlow();
		// Both audio objects are parented to the GameManager object rather than this one, so
		// destroying this object does not destroy them.
		GameObject musicObj = Instantiate(Resources.Load("audio/MonsterLoadingMusic", typeof(GameObject))) as GameObject;
		musicObj.transform.parent = Singleton<GameManager>.Instance.transform;
		backAudio1 = musicObj.GetComponent<AudioSource>();
		// When launch is set, the music starts half a second late.
		if (Singleton<GameManager>.Instance.launch)
		{
			Invoke("playBackMusic", 0.5f);
		}
		else
		{
			playBackMusic();
		}
		GameObject rattleSoundObj = Instantiate(Resources.Load("audio/RattleSound", typeof(GameObject))) as GameObject;
		rattleSoundObj.transform.parent = Singleton<GameManager>.Instance.transform;
		backAudio2 = rattleSoundObj.GetComponent<AudioSource>();
		// Runs at 6.9 s, just after the slow animation's last step at 6.8 s.
		Invoke("loadLevelSelectScene", 6.9f);
	}

	private void playBackMusic()
	{
		if (Singleton<GameManager>.Instance.musicEnabled)
		{
			backAudio1.Play();
		}
	}

	/// <summary>
	/// Level 0 becomes level 1 before loading. Any level above 3 also clears launch, e.g.
	/// selectedLevel 4 loads with launch false.
	/// </summary>
	private void launchGame()
	{
		if (Singleton<GameManager>.Instance.selectedLevel == 0)
		{
			Singleton<GameManager>.Instance.setLevel(1);
		}
		if (Singleton<GameManager>.Instance.selectedLevel > 3)
		{
			Singleton<GameManager>.Instance.launch = false;
		}
		SceneManager.LoadScene("PLAYSCENE");
	}

	/// <summary>
	/// Loads the play scene without touching the GameManager level or launch settings.
	/// </summary>
	private void launchLevelOne()
	{
		SceneManager.LoadScene("PLAYSCENE");
	}

	/// <summary>
	/// Swaps the two texts for text3, then loads the play scene after 1.5 s if launch is set,
	/// otherwise after 1.1 s.
	/// </summary>
	private void loadLevelSelectScene()
	{
		text1.enabled = false;
		text2.enabled = false;
		// Alpha goes to 1, fully opaque, over half a second.
		iTween.ColorTo(text3, iTween.Hash("a", 1, "time", 0.5f));
		// text3 starts at double size and shrinks back to its set scale over one second.
		iTween.ScaleFrom(text3, iTween.Hash("x", 2, "y", 2, "time", 1));
		if (Singleton<GameManager>.Instance.launch)
		{
			Invoke("launchGame", 1.5f);
		}
		else
		{
			Invoke("launchLevelOne", 1.1f);
		}
	}

	/// <summary>
	/// Hands map loading to a new Utility instance.
	/// </summary>
	private void loadLevelMap()
	{
		Utility utility = new Utility();
		utility.loadLevelMap();
	}

	private void playShakeSound()
	{
		backAudio2.Play();
	}

	/// <summary>
	/// Faster version of createBubbleMonsterSlow with the same steps, ending at 6.5 s instead of
	/// 6.8 s.
	/// </summary>
	public void createBubbleMonster()
	{
		leftMonsterImage.sprite = getLeftMonsterSprite();
		rightMonsterImage.sprite = getRightMonsterSprite();
		leftBubbleMonsterImage.sprite = getBubbleMonsterSprite(true);
		rightBubbleMonsterImage.sprite = getBubbleMonsterSprite(false);
		// The left monster slides in from x = -450; with a time of 0, each ColorTo sets alpha at
		// once at its delay instead of fading.
		iTween.MoveFrom(leftMonster, iTween.Hash("x", -450f, "time", 0.5f, "easetype", "linear"));
		iTween.ColorTo(leftMonster, iTween.Hash("a", 255, "delay", 0.05f, "time", 0));
		iTween.ColorTo(leftMonster, iTween.Hash("a", 0, "delay", 0.6f, "time", 0));
		// The creator shakes from 0.6 s to 1.4 s, and the rattle sound starts 0.1 s into the
		// shake.
		iTween.ShakeRotation(creatorBody, iTween.Hash("z", 7, "time", 0.8f, "delay", 0.6f));
		Invoke("playShakeSound", 0.7f);
		// The two bubble sets overlap: set 1 shows 1.4 to 1.8 s, set 2 shows 1.7 to 2.1 s. The
		// left light blinks twice within that window.
		Invoke("bubbleSet1On", 1.4f);
		Invoke("bubbleSet1Off", 1.8f);
		Invoke("bubbleSet2On", 1.7f);
		Invoke("bubbleSet2Off", 2.1f);
		Invoke("leftLightOn", 1.5f);
		Invoke("leftLightOff", 1.7f);
		Invoke("leftLightOn", 1.9f);
		Invoke("leftLightOff", 2.1f);
		// Alpha is zeroed before SetActive so the half bubble is not visible the moment it turns
		// on.
		iTween.ColorTo(halfBubble, iTween.Hash("a", 0, "time", 0));
		halfBubble.SetActive(true);
		iTween.ColorTo(halfBubble, iTween.Hash("a", 255, "delay", 2.1f, "time", 0));
		iTween.ColorTo(halfBubble, iTween.Hash("a", 0, "delay", 2.3f, "time", 0));
		iTween.ColorTo(leftBubbleMonster, iTween.Hash("a", 0, "time", 0));
		leftBubbleMonster.SetActive(true);
		iTween.ColorTo(leftBubbleMonster, iTween.Hash("a", 255, "delay", 2.3f, "time", 0));
		// The bubble monster rises for 0.6 s (2.3 to 2.9 s), is hidden at 3.1 s, then snaps back
		// to y 13.7 at 3.3 s, once it is out of sight.
		iTween.MoveTo(leftBubbleMonster, iTween.Hash("y", 700f, "delay", 2.3f, "time", 0.6f, "easetype", "linear"));
		iTween.ColorTo(leftBubbleMonster, iTween.Hash("a", 0, "delay", 3.1f, "time", 0));
		iTween.MoveTo(leftBubbleMonster, iTween.Hash("y", 13.7f, "delay", 3.3f, "time", 0));
		// The right side repeats the left sequence starting 3 s in, mirrored from x = 450.
		iTween.MoveFrom(rightMonster, iTween.Hash("x", 450f, "delay", 3f, "time", 0.5f, "easetype", "linear"));
		iTween.ColorTo(rightMonster, iTween.Hash("a", 255, "delay", 3.05f, "time", 0));
		iTween.ColorTo(rightMonster, iTween.Hash("a", 0, "delay", 3.6f, "time", 0));
		iTween.ShakeRotation(creatorBody, iTween.Hash("z", 7, "time", 0.8f, "delay", 3.7));
		Invoke("playShakeSound", 3.8f);
		Invoke("bubbleSet1On", 4.6f);
		Invoke("bubbleSet1Off", 5f);
		Invoke("bubbleSet2On", 4.9f);
		Invoke("bubbleSet2Off", 5.3f);
		Invoke("rightLightOn", 4.7f);
		Invoke("rightLightOff", 4.9f);
		Invoke("rightLightOn", 5.1f);
		Invoke("rightLightOff", 5.3f);
		iTween.ColorTo(halfBubble, iTween.Hash("a", 0, "time", 0));
		halfBubble.SetActive(true);
		iTween.ColorTo(halfBubble, iTween.Hash("a", 255, "delay", 5.3f, "time", 0));
		iTween.ColorTo(halfBubble, iTween.Hash("a", 0, "delay", 5.5f, "time", 0));
		iTween.ColorTo(rightBubbleMonster, iTween.Hash("a", 0, "time", 0));
		rightBubbleMonster.SetActive(true);
		iTween.ColorTo(rightBubbleMonster, iTween.Hash("a", 255, "delay", 5.5f, "time", 0));
		iTween.MoveTo(rightBubbleMonster, iTween.Hash("y", 700f, "delay", 5.5f, "time", 0.8f, "easetype", "linear"));
		iTween.ColorTo(rightBubbleMonster, iTween.Hash("a", 0, "delay", 6.3f, "time", 0));
		iTween.MoveTo(rightBubbleMonster, iTween.Hash("y", 13.7f, "delay", 6.5f, "time", 0));
		// Increasing count at the end makes the next call show the next sprite pair.
		Invoke("countIncrement", 6.5f);
	}

	/// <summary>
	/// Called by Start. The left monster appears first and the right one 3.3 s later, each followed
	/// by a shake, bubbles, light blinks and a rising bubble monster.
	/// </summary>
	public void createBubbleMonsterSlow()
	{
		leftMonsterImage.sprite = getLeftMonsterSprite();
		rightMonsterImage.sprite = getRightMonsterSprite();
		leftBubbleMonsterImage.sprite = getBubbleMonsterSprite(true);
		rightBubbleMonsterImage.sprite = getBubbleMonsterSprite(false);
		iTween.MoveFrom(leftMonster, iTween.Hash("x", -450f, "time", 0.8f));
		iTween.ColorTo(leftMonster, iTween.Hash("a", 255, "delay", 0.05f, "time", 0));
		iTween.ColorTo(leftMonster, iTween.Hash("a", 0, "delay", 0.8f, "time", 0));
		// The shake runs from 1.1 to 1.9 s, and the rattle sound starts at 1.2 s.
		iTween.ShakeRotation(creatorBody, iTween.Hash("z", 7, "time", 0.8f, "delay", 1.1f));
		Invoke("playShakeSound", 1.2f);
		// Bubble set 1 shows 1.7 to 2.1 s and set 2 shows 2.0 to 2.4 s. The left light is on 1.8
		// to 2.0 s and 2.2 to 2.4 s.
		Invoke("bubbleSet1On", 1.7f);
		Invoke("bubbleSet1Off", 2.1f);
		Invoke("bubbleSet2On", 2f);
		Invoke("bubbleSet2Off", 2.4f);
		Invoke("leftLightOn", 1.8f);
		Invoke("leftLightOff", 2f);
		Invoke("leftLightOn", 2.2f);
		Invoke("leftLightOff", 2.4f);
		// Starts transparent, then is shown from 2.4 to 2.6 s, after the bubbles and lights end.
		iTween.ColorTo(halfBubble, iTween.Hash("a", 0, "time", 0));
		halfBubble.SetActive(true);
		iTween.ColorTo(halfBubble, iTween.Hash("a", 255, "delay", 2.4f, "time", 0));
		iTween.ColorTo(halfBubble, iTween.Hash("a", 0, "delay", 2.6f, "time", 0));
		iTween.ColorTo(leftBubbleMonster, iTween.Hash("a", 0, "time", 0));
		leftBubbleMonster.SetActive(true);
		iTween.ColorTo(leftBubbleMonster, iTween.Hash("a", 255, "delay", 2.6f, "time", 0));
		// The rise lasts 0.8 s, from 2.6 to 3.4 s, so the monster is hidden exactly as it ends and
		// is reset to y 13.7 at 3.6 s.
		iTween.MoveTo(leftBubbleMonster, iTween.Hash("y", 700f, "delay", 2.6f, "time", 0.8f, "easetype", "linear"));
		iTween.ColorTo(leftBubbleMonster, iTween.Hash("a", 0, "delay", 3.4f, "time", 0));
		// This reset lands after the right monster's 3.3 s slide has begun, but it moves a
		// different object.
		iTween.MoveTo(leftBubbleMonster, iTween.Hash("y", 13.7f, "delay", 3.6f, "time", 0));
		iTween.MoveFrom(rightMonster, iTween.Hash("x", 450f, "delay", 3.3f, "time", 0.8f, "easetype", "linear"));
		// Shown 0.05 s after its slide-in starts at 3.3 s, as the left monster is.
		iTween.ColorTo(rightMonster, iTween.Hash("a", 255, "delay", 3.35f, "time", 0));
		iTween.ColorTo(rightMonster, iTween.Hash("a", 0, "delay", 4.1f, "time", 0));
		iTween.ShakeRotation(creatorBody, iTween.Hash("z", 7, "time", 0.8f, "delay", 4.4f));
		Invoke("playShakeSound", 4.5f);
		Invoke("bubbleSet1On", 5f);
		Invoke("bubbleSet1Off", 5.4f);
		Invoke("bubbleSet2On", 5.3f);
		Invoke("bubbleSet2Off", 5.7f);
		Invoke("rightLightOn", 5.1f);
		Invoke("rightLightOff", 5.3f);
		Invoke("rightLightOn", 5.5f);
		Invoke("rightLightOff", 5.7f);
		iTween.ColorTo(halfBubble, iTween.Hash("a", 0, "time", 0));
		halfBubble.SetActive(true);
		iTween.ColorTo(halfBubble, iTween.Hash("a", 255, "delay", 5.7f, "time", 0));
		iTween.ColorTo(halfBubble, iTween.Hash("a", 0, "delay", 5.9f, "time", 0));
		iTween.ColorTo(rightBubbleMonster, iTween.Hash("a", 0, "time", 0));
		rightBubbleMonster.SetActive(true);
		iTween.ColorTo(rightBubbleMonster, iTween.Hash("a", 255, "delay", 5.9f, "time", 0));
		iTween.MoveTo(rightBubbleMonster, iTween.Hash("y", 700f, "delay", 5.9f, "time", 0.8f, "easetype", "linear"));
		iTween.ColorTo(rightBubbleMonster, iTween.Hash("a", 0, "delay", 6.7f, "time", 0));
		iTween.MoveTo(rightBubbleMonster, iTween.Hash("y", 13.7f, "delay", 6.8f, "time", 0));
		// Runs at the same time as the right bubble monster's reset.
		Invoke("countIncrement", 6.8f);
	}

	private void countIncrement()
	{
		count++;
	}

	/// <summary>
	/// count 0 or 1 gives red; any other value, including negatives, gives blue.
	/// </summary>
	private Sprite getLeftMonsterSprite()
	{
		switch (count)
		{
		case 0:
			return redMonsterSprite;
		case 1:
			return redMonsterSprite;
		default:
			return blueMonsterSprite;
		}
	}

	/// <summary>
	/// count 0 gives yellow, 1 gives blue, and any other value gives red.
	/// </summary>
	private Sprite getRightMonsterSprite()
	{
		switch (count)
		{
		case 0:
			return yellowMonsterSprite;
		case 1:
			return blueMonsterSprite;
		default:
			return redMonsterSprite;
		}
	}

	/// <summary>
	/// Keeps each bubble sprite the same colour as the monster on its side. For example, count 1
	/// gives red on the left and blue on the right.
	/// </summary>
	private Sprite getBubbleMonsterSprite(bool left)
	{
		switch (count)
		{
		case 0:
			if (left)
			{
				return redBubbleMonsterSprite;
			}
			return yellowBubbleMonsterSprite;
		case 1:
			if (left)
			{
				return redBubbleMonsterSprite;
			}
			return blueBubbleMonsterSprite;
		default:
			if (left)
			{
				return blueBubbleMonsterSprite;
			}
			return redBubbleMonsterSprite;
		}
	}

	/// <summary>
	/// The bubble and light toggles are called only by name through Invoke.
	/// </summary>
	private void bubbleSet1On()
	{
		bubbleSet1.SetActive(true);
	}

	private void bubbleSet2On()
	{
		bubbleSet2.SetActive(true);
	}

	private void bubbleSet1Off()
	{
		bubbleSet1.SetActive(false);
	}

	private void bubbleSet2Off()
	{
		bubbleSet2.SetActive(false);
	}

	private void leftLightOff()
	{
		leftLight.SetActive(false);
	}

	private void leftLightOn()
	{
		leftLight.SetActive(true);
	}

	private void rightLightOff()
	{
		rightLight.SetActive(false);
	}

	private void rightLightOn()
	{
		rightLight.SetActive(true);
	}

	/// <summary>
	/// Destroys this object, then asks Unity to unload assets that are no longer referenced.
	/// </summary>
	private void completeCleanup()
	{
		Destroy(gameObject);
		Resources.UnloadUnusedAssets();
	}
}
