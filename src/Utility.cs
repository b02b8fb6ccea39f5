/*
 * Scene navigation and UI helpers: each load method switches scenes by name, the shop opens on top
 * of the current scene, and entering play may show an interstitial ad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Soomla.Store;
using GoogleMobileAds.Api;

public class Utility : MonoBehaviour {

	private InterstitialAd interstitial;

	public void backPressed() {
		this.transform.gameObject.SetActive (false);
	}

	public void showShoppingPanel(_Enums.ShopCategorySelected category) {
		// An additive load keeps the current scene; the category is stored on the GameManager
		// singleton for the shop to read.
		SceneManager.LoadScene ("SHOPPINGSCENE", LoadSceneMode.Additive);
		Singleton<GameManager>.Instance.categorySelected = category;

		Scene shopScene = SceneManager.GetSceneByName("SHOPPINGSCENE");
		// Makes the shop active only when Unity reports it valid and loaded; otherwise the active
		// scene stays the same.
		if (shopScene.IsValid () && shopScene.isLoaded)
		{
			SceneManager.SetActiveScene (shopScene);
		}
	}

	public void loadMainMenu() {
		SceneManager.LoadScene ("MAIN");
	}

	public void loadLevelMap() {
		SceneManager.LoadScene ("LEVELSELECTSCENE");
	}

	public void loadPlayScene() {
		// No ad is shown while launch is set.
		if (!Singleton<GameManager>.Instance.launch) {
			this.displayAd ();
        }  
        
		SceneManager.LoadScene ("PLAYSCENE");
	}

    public void loadMonsterLoader()
    {
        SceneManager.LoadScene("MONSTERLOADERSCENE");
    }

	private void displayAd() {
		int free = StoreInventory.GetItemBalance (RTBAssets.NO_ADS.ItemId);
		// A positive NO_ADS balance means ads are turned off.
		if (free<=0) {  //check if NO_ADS item has been purchased
			Singleton<AdvMgr>.Instance.ShowInterstitialAd ();
		}
	}
}
