using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Save game data, generate positive effects when the character gets the coin, the bag, the pumpkin.
/// Effects when enemies die. Show winning screen. Button notification.
/// </summary>
public class GameController : MonoBehaviour {

	//number of pumpkins earned, the highest pumpkin earned
	ObscuredInt pumpkin=0;
	/// <summary>
	/// Best pumpkin for this scene, read in Awake and compared in GameOver.
	/// </summary>
	ObscuredInt bestPumpkin;

	//number of coins earned
	ObscuredInt coinEarned=0;

	//total coins
	ObscuredInt totalCoin=0;

	//effect coins
	public GameObject effectCoin;
	List<GameObject> listCoinEffect = new List<GameObject>();

	//effect items
	public GameObject effectGetItem;

	//pumpkin effect
	public GameObject effectGetPumpkin;

	//enemy effect (making them to disappear)
	public GameObject effectEnemyDisapear;

	//total coin text
	public Text totalCoinText;

	//win canvas
	public GameObject canvasWin;

	//the content of the Rate
	string rateText = "If you enjoy this game, please take a moment to rate it. Thanks for your support!";
	string rateUrl = "market://details?id=com.pelvetro.game.zombie.HalloweenRunning";

	// Use this for initialization
	void Awake () {

		SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView("Gameplay level " + (Application.loadedLevel - 2).ToString());

		//save the highest pumpkin cell
		if (!ObscuredPrefs.HasKey ("Pumpkin" + Application.loadedLevel)) {
			// Seeded with 0 when missing. This key uses the raw scene index, while
			// SaveDataOnGameOver and NextLevel use the index minus 2: in scene 3 this is Pumpkin3,
			// there Pumpkin1.
			ObscuredPrefs.SetInt("Pumpkin"+Application.loadedLevel,0);
			bestPumpkin = 0;
		} 
		else {
			bestPumpkin = ObscuredPrefs.GetInt("Pumpkin"+Application.loadedLevel);
		}

		//generate coin particle
		GenerateCoinEffect ();

		CharacterInteract.gameOver+=SaveDataOnGameOver;

		// purchaseSuccess is static, and InAppPurcharse.OnDestroy clears it, which drops this
		// handler too.
		InAppPurcharse.purchaseSuccess+=AddPurchasedCoin;

		totalCoin = ObscuredPrefs.GetInt ("TotalCoin");

		totalCoinText.text = totalCoin.ToString ();
	}

	void Start()
	{
		//Play the playMusicSound
		SoundManager.soundManager.LoadedNewScene ();
	}

	#region NumberOfPumpkin and coin
	public ObscuredInt Pumpkin {
		get {
			return this.pumpkin;
		}
		set {
			pumpkin = value;
		}
	}
	public ObscuredInt CoinEarned {
		get {
			return this.coinEarned;
		}
		set {
			coinEarned = value;
		}
	}
	public ObscuredInt TotalCoin {
		get {
			return this.totalCoin;
		}
		set {
			totalCoin = value;
		}
	}
	#endregion

	void GameOver()
	{
		if (pumpkin > bestPumpkin) {
			bestPumpkin=pumpkin;
			ObscuredPrefs.SetInt("Pumpkin"+Application.loadedLevel,bestPumpkin);
		}

	}


	#region Generate Effect
	void GenerateCoinEffect()
	{
		// Fixed pool of five coin effects, filled once per scene.
		for(int i=0;i<5;i++)
		{
			listCoinEffect.Add((GameObject)Instantiate(effectCoin));
		}
	}

	//show the effect of getting the thing
	public void ShowTakeItemEffect(Transform pos)
	{
		// Switching off and then on restarts the effect at the new spot, even while it is still
		// showing.
		effectGetItem.SetActive(false);

		effectGetItem.transform.position=pos.position;

		effectGetItem.SetActive(true);
	}

	//pumpkin effect
	public void ShowGetPumpkinEffect(Transform pos)
	{
		effectGetPumpkin.SetActive(false);

		effectGetPumpkin.transform.position=pos.position;

		effectGetPumpkin.SetActive(true);
	}

	//enemy effect
	public void ShowEnemyDisapearEffect(Transform pos)
	{
		effectEnemyDisapear.SetActive(false);

		effectEnemyDisapear.transform.position=pos.position;

		effectEnemyDisapear.SetActive(true);
	}

	//coin effect
	public void ShowCoinEffect(Transform pos)
	{
		// Coins count toward the shown total at once but are saved only at game over, through
		// coinEarned.
		coinEarned++;

		totalCoin++;

		totalCoinText.text = totalCoin.ToString ();



		// Only inactive entries are reused; with all five active a pickup shows no effect, though
		// the coin still counts.
		for(int i=0;i<listCoinEffect.Count;i++)
		{
			if(listCoinEffect[i].activeSelf==false)
			{
				listCoinEffect[i].transform.position=pos.position;

				listCoinEffect[i].SetActive(true);

				break;
			}
		}
	}

	//show the panel notifying that the player wins when the character finishes the level
	public IEnumerator FinishLevel()
	{
		// Scaled-time wait, so it stalls while Time.timeScale is 0.
		yield return new WaitForSeconds (1);

		canvasWin.SetActive (true);


	}

	#endregion

	//add the bought coins to the saved and the shown total
	void AddPurchasedCoin(int coin)
	{
		// The saved and in-memory totals both get the coins, so the display stays right and the
		// game-over save, which adds only coinEarned, keeps them; stored 300 plus a 1000 pack
		// gives 1300.
		ObscuredPrefs.SetInt ("TotalCoin", ObscuredPrefs.GetInt ("TotalCoin") + coin);
		ObscuredPrefs.Save ();

		totalCoin = totalCoin+coin;

		totalCoinText.text = totalCoin.ToString ();
	}

	//save data (the highest pumpkin cell) to player prefs
	void SaveDataOnGameOver(bool win)
	{
		// Runs on wins and losses alike; each call adds this run's coins again, so gameOver must
		// fire once per run.
		ObscuredPrefs.SetInt ("TotalCoin", ObscuredPrefs.GetInt("TotalCoin") + coinEarned);

		if(win==true)
		{
			// The best is kept only on a win and only when it beats the stored value.
			if(pumpkin > ObscuredPrefs.GetInt("Pumpkin"+(Application.loadedLevel-2)))
			{
				ObscuredPrefs.SetInt("Pumpkin"+(Application.loadedLevel-2),pumpkin);
			}
		}

		ObscuredPrefs.Save ();

		SoundManager.soundManager.SetGamePlayMusic (false);

        ShowRatePopUp();

	}

    /// <summary>
    /// Shows the rate popup: after each 5 times the game is played, there is a prompt to the player asking them to rate or not
    /// </summary>
    void ShowRatePopUp()
    {

        //If after 5 times the game is played, there is a prompt to the player asking them to rate or not
        if (ObscuredPrefs.GetInt("PlayTime") % 5 == 0 && ObscuredPrefs.GetBool("GameRated") == false)
        {
            // Asked when PlayTime is a multiple of 5 (0, 5, 10) and the game is not marked rated;
            // scenes below index 4 never ask.
            if (Application.loadedLevel < 4)
            {
                return;
            }

            // ActionComplete routes the answer to onRatePopUpClose.
            AndroidRateUsPopUp.Create("Rate Us", rateText, rateUrl).ActionComplete += onRatePopUpClose;
        }

    }

    /// <summary>
    /// Check the status when a player responses to the prompt
    /// </summary>
    /// <param name="result">Result.</param>
    void onRatePopUpClose(AndroidDialogResult result)
    {

        // Rating and declining both stop future prompts; REMIND leaves GameRated unset, so the
        // next qualifying game asks again.
        switch (result)
        {
            case AndroidDialogResult.RATED:
                ObscuredPrefs.SetBool("GameRated", true);

                break;
            case AndroidDialogResult.REMIND:
                //remind in the next played time(the next time the game is played)
                break;
            case AndroidDialogResult.DECLINED:
                ObscuredPrefs.SetBool("GameRated", true);
                break;

        }
    }
}
