/*
 * A panel that offers a coin pack when the player lacks coins: TheStart takes the missing amount,
 * picks the matching pack, asks purchaseMgr for its price and fills the two text fields. buyCoins
 * later hands the stored amount to purchaseMgr and removes the panel, so TheStart has to run first
 * to set coinsToBeBought.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PurchaseRemainingCoinsPanel : MonoBehaviour {

	public Sprite coins200;
	public Sprite coins1000;
	public Sprite coins2000;
	public Sprite coins5000;
	public Sprite coins20000;
	public Sprite coins50000;

	int coinsToBeBought;
	
	public UnityEngine.UI.Text coinsPriceDisplay;
	public UnityEngine.UI.Text coinsRequiredDisplay;


	public PurchasePanelManager purchaseMgr;

	// Use this for initialization
	void TheStart (int coins) 
	{
		// With these defaults, an amount that matches no case, such as 300, shows a blank price
		// but is still stored and later sent to buyCoinsPack.
		Sprite spriteForCoins = coins200;
		coinsToBeBought = coins;
		string targetPrice="";

		switch (coins) {
                case 200:
				spriteForCoins = coins200;
				targetPrice = purchaseMgr.getPriceForItem("com.sybedor.sylalin.currency_pack_200");
				break;
                case 1000:
				spriteForCoins = coins1000;
				targetPrice = purchaseMgr.getPriceForItem("com.sybedor.sylalin.currency_pack_1000");
				break;
                case 2000:
				spriteForCoins = coins2000;
				targetPrice = purchaseMgr.getPriceForItem("com.sybedor.sylalin.currency_pack_2000");
				break;	
                case 5000:
				spriteForCoins = coins5000;
				targetPrice = purchaseMgr.getPriceForItem("com.sybedor.sylalin.currency_pack_5000");
				break;
                case 20000:
				spriteForCoins = coins20000;
				targetPrice = purchaseMgr.getPriceForItem("com.sybedor.sylalin.currency_pack_20000");
				break;
                case 50000:
				spriteForCoins = coins50000;
				targetPrice = purchaseMgr.getPriceForItem("com.sybedor.sylalin.currency_pack_50000");
				break;
			}
			
			Debug.Log("coins = "+coins);
			Debug.Log("spriteForCoins = "+spriteForCoins);
			
			coinsPriceDisplay.text = targetPrice;
			coinsRequiredDisplay.text = "Insufficient coins! Purchase remaining "+coins+"  coins?";
	}

	public void buyCoins()
	{
		purchaseMgr.buyCoinsPack(coinsToBeBought);
		// The panel is removed as soon as the request has been passed on.
		cleanup();
	}

	public void cleanup()
	{
		Destroy (this.gameObject);
		Resources.UnloadUnusedAssets();
	}
}
