/*
 * Runs a modal alert: an alert type is stored once, then Update shows the matching set of panels
 * every frame, and the button handlers act on the player's answer. The handlers read and write
 * shared state on the GameManager singleton, such as snailEnabled, selectShield, maxLevelAchieved
 * and skipDone. The skip handler spends a "skips" item through Soomla's StoreInventory. A
 * collision flagged on the GameManager closes any alert except the skip alert, and each close sets
 * Time.timeScale back to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;

/// <summary>
/// Shows one alert at a time, chosen by currentAlert, and handles the player's answer. Every handler
/// ends in cleanup, which destroys this object.
/// </summary>
public class AlertManager : MonoBehaviour {

	/// <summary>
	/// Holds an _Enums.AlertType cast to int. It picks both the panels Update shows and the branch
	/// taken in onAbortGameOk.
	/// </summary>
	int currentAlert;
	public GameObject snailPanel;
	public GameObject msgPanel;
	public GameObject yesPanel;
	public GameObject okPanel;
	public GameObject shieldPanel;
	public GameObject shieldOkPanel;
	public GameObject abortGamePanel;
	public GameObject abortOkPanel;
	public GameObject skipPanel;
	public GameObject skipOkPanel;
	public Text skipText;
	public GameObject mainPanel1;
	public GameObject mainPanel2;
	public Utility util;

  // Update is called once per frame
  void Update () {

		// Panel visibility is set again every frame from currentAlert. Nothing is shown until all
		// these panels are assigned.
		if (msgPanel != null && yesPanel != null && okPanel != null
			&& skipOkPanel != null 
			&& snailPanel != null 
		  && shieldPanel != null && shieldOkPanel != null
			&& skipPanel != null
			&& abortGamePanel != null
			&& abortOkPanel != null) {
			// Values with no case here, such as 0 before TheStart runs, leave every panel in
			// whatever state it already had.
			switch (currentAlert) {
			// Both abort types share one layout on mainPanel2. They differ only in what
			// onAbortGameOk loads.
			case (int) _Enums.AlertType.ABORT_GAME_FOR_MAP: 
			case (int) _Enums.AlertType.ABORT_GAME_FOR_HOME: 
				mainPanel1.SetActive (false);
				mainPanel2.SetActive (true);
				msgPanel.SetActive (false);
				yesPanel.SetActive (false);
				okPanel.SetActive (false);
				snailPanel.SetActive (false);
				shieldPanel.SetActive (false);
				shieldOkPanel.SetActive (false);
				skipPanel.SetActive (false);
				skipOkPanel.SetActive (false);
				abortGamePanel.SetActive (true);
				abortOkPanel.SetActive (true);
				break;
			case (int) _Enums.AlertType.SNAIL: 
				mainPanel1.SetActive (true);
				mainPanel2.SetActive (false);
				msgPanel.SetActive (false);
				yesPanel.SetActive (true);
				okPanel.SetActive (false);
				snailPanel.SetActive (true);
				shieldPanel.SetActive (false);
				shieldOkPanel.SetActive (false);
				abortGamePanel.SetActive (false);
				abortOkPanel.SetActive (false);
				skipPanel.SetActive (false);
				skipOkPanel.SetActive (false);
				break;
			case (int) _Enums.AlertType.SKIP: 
				mainPanel1.SetActive (true);
				mainPanel2.SetActive (false);
				skipPanel.SetActive (true);
				skipOkPanel.SetActive (true);
				// The text names the first unbeaten level. With maxLevelAchieved at 9 it asks
				// about level 10, the same level onSkipYes will mark as achieved.
				int level = Singleton<GameManager>.Instance.maxLevelAchieved + 1;
				skipText.text = "A skip may be used to skip the last unbeaten level. "
					+ "Would you like to skip level " + level + "?";
				msgPanel.SetActive (false);
				yesPanel.SetActive (false);
				okPanel.SetActive (false);
				snailPanel.SetActive (false);
				shieldPanel.SetActive (false);
				shieldOkPanel.SetActive (false);
				abortGamePanel.SetActive (false);
				abortOkPanel.SetActive (false);
				break;
			case (int) _Enums.AlertType.SNAIL_DISABLED: 
				mainPanel1.SetActive (true);
				mainPanel2.SetActive (false);
				snailPanel.SetActive (false);
				msgPanel.SetActive (true);
				yesPanel.SetActive (false);
				okPanel.SetActive (true);
				shieldPanel.SetActive (false);
				shieldOkPanel.SetActive (false);
				abortGamePanel.SetActive (false);
				abortOkPanel.SetActive (false);
				skipPanel.SetActive (false);
				skipOkPanel.SetActive (false);
				break;
			case (int) _Enums.AlertType.SHIELD_ENABLED: 
				mainPanel1.SetActive (true);
				mainPanel2.SetActive (false);
				snailPanel.SetActive (false);
				msgPanel.SetActive (false);
				yesPanel.SetActive (false);
				okPanel.SetActive (false);
				shieldPanel.SetActive (true);
				shieldOkPanel.SetActive (true);
				abortGamePanel.SetActive (false);
				abortOkPanel.SetActive (false);
				skipPanel.SetActive (false);
				skipOkPanel.SetActive (false);
				break;
			}
		}

		// This runs every frame, so a collision closes an open alert at once. The skip alert is
		// exempt and stays until it is answered.
		if (Singleton<GameManager>.Instance.collisionOccurred) {
      if (currentAlert != (int) _Enums.AlertType.SKIP) {
        Debug.Log ("Went into cleanup alert = " + currentAlert);
        cleanup ();
      }
		}

	}

	/// <summary>
	/// Until this runs, currentAlert stays 0 and util is null.
	/// </summary>
	void TheStart(_Enums.AlertType alertType) {
		currentAlert = (int) alertType;
		util = new Utility ();
	}

	public void onShieldPanelOk() {
		Singleton<GameManager>.Instance.playButtonClick ();
		Singleton<GameManager>.Instance.selectShield = true;
		cleanup ();
	}

	public void onAbortGameOk() {
		Singleton<GameManager>.Instance.playButtonClick ();
		switch (currentAlert) {
		case (int) _Enums.AlertType.ABORT_GAME_FOR_HOME: // cancel and return to main menu
			util.loadMainMenu ();
			break;
		case (int) _Enums.AlertType.ABORT_GAME_FOR_MAP:
			// Game time is set running again before the map loads. The home branch gets the same
			// reset later, from cleanup.
			Time.timeScale = 1;
			util.loadLevelMap ();
			Singleton<GameManager>.Instance.detachLevelPanel ();
			break;
		}

		cleanup ();
	}

	public void onOk() {
		Singleton<GameManager>.Instance.playButtonClick ();
		cleanup ();
	}

	public void onYes() {
		Singleton<GameManager>.Instance.playButtonClick ();
		// In Update's layouts the snail panel shows only for the SNAIL alert, so only that alert
		// sets snailEnabled. Any other alert just closes.
		if (snailPanel.activeInHierarchy) {
			 Singleton<GameManager>.Instance.snailEnabled = true;
		}
		cleanup ();
	}

	/// <summary>
	/// Opens a small-star or large-star entry when the level is one of the twelve listed cases. Any
	/// other level changes nothing.
	/// </summary>
	private void manageLevelLocks(int level) {
		int _smallStarCount = 25;

		// Maps a level to its 25-level block, counting from 1. Level 25 gives 24/25+1 = 1 and
		// level 26 gives 25/25+1 = 2. Because one case of each pair adds -1 and the other does
		// not, both cases of a pair set the same index: 25 and 26 both set smallStarsOpened[1],
		// and 35 and 36 both set largeStarsOpened[1].
		int _smallStarLock = (level - 1)/_smallStarCount + 1;

		switch (level) {

		case 26:
			Singleton<GameManager>.Instance.smallStarsOpened [_smallStarLock - 1] = true;
			break;
		case 25:
			Singleton<GameManager>.Instance.smallStarsOpened [_smallStarLock] = true;
			break;
		case 36:
			Singleton<GameManager>.Instance.largeStarsOpened [_smallStarLock - 1] = true;
			break;
		case 35:
			Singleton<GameManager>.Instance.largeStarsOpened [_smallStarLock - 1] = true;
			break;

		// Same pattern one block on: 50 and 51 set smallStarsOpened[2], and 60 and 61 set
		// largeStarsOpened[2].
		case 51:
			Singleton<GameManager>.Instance.smallStarsOpened [_smallStarLock - 1] = true;
			break;
		case 50:
			Singleton<GameManager>.Instance.smallStarsOpened [_smallStarLock] = true;
			break;
		case 61:
			Singleton<GameManager>.Instance.largeStarsOpened [_smallStarLock - 1] = true;
			break;
		case 60:
			Singleton<GameManager>.Instance.largeStarsOpened [_smallStarLock - 1] = true;
			break;

		// 75 and 76 set smallStarsOpened[3], and 85 and 86 set largeStarsOpened[3].
		case 76:
			Singleton<GameManager>.Instance.smallStarsOpened [_smallStarLock - 1] = true;
			break;
		case 75:
			Singleton<GameManager>.Instance.smallStarsOpened [_smallStarLock] = true;
			break;
		case 86:
			Singleton<GameManager>.Instance.largeStarsOpened [_smallStarLock - 1] = true;
			break;
		case 85:
			Singleton<GameManager>.Instance.largeStarsOpened [_smallStarLock - 1] = true;
			break;

		}
	}

	public void onSkipYes() {

		Singleton<GameManager>.Instance.playButtonClick ();

		if (skipPanel.activeInHierarchy) {

			// A skip is spent only if the player owns at least one. With none, the shop opens on
			// the skips category and the alert still closes.
			if (StoreInventory.GetItemBalance ("skips") > 0) {

				StoreInventory.TakeItem ("skips", 1);

				// maxLevelAchieved is raised before the locks are checked. The skipped level is
				// scored, then the game moves to the level after it.
				Singleton<GameManager>.Instance.maxLevelAchieved++;
				// For example, 9 becomes 10, level 10 goes through the lock check, updateScore
				// receives 2000, and level 11 is set.
				var level = Singleton<GameManager>.Instance.maxLevelAchieved;
				manageLevelLocks (level);

				Singleton<GameManager>.Instance.updateScore (2000, 0);
				// level is a local int copy, so the pre-increment passes level + 1 without
				// changing maxLevelAchieved a second time.
				Singleton<GameManager>.Instance.setLevel (++level);
				Singleton<GameManager>.Instance.skipDone = true;

			} else {
				util.showShoppingPanel (_Enums.ShopCategorySelected.SKIPS);
			}
		}

		cleanup ();
	}

  public void onCancel() {
    Singleton<GameManager>.Instance.playButtonClick ();
    cleanup ();
  }

  /// <summary>
  /// Sets game time back to normal speed on every path that closes the alert, including the
  /// collision path in Update.
  /// </summary>
  private void cleanup () {
		Time.timeScale = 1;
	  Destroy (this.gameObject);
  }
}
