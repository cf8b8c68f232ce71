using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// save game data and run all UI functions
/// </summary>
public class CanvasController : MonoBehaviour
{
	public GameObject canvasPause;

	//panel lose
	public GameObject canvasLose;

	//panel select skin
	public GameObject canvasSelectSkin;
	public Text textCoinGO;

	//load scene
	public Image progressBar;
	public GameObject loadingCanvas;

	void Awake() {
		// Static event subscription; CharacterInteract passes the win flag to GameOver.
		CharacterInteract.gameOver += GameOver;
	}

	/*load panel*/
	void GameOver(bool win)
	{
		// Only a loss is handled here; a win leaves this panel alone.
		if(win==false)
		{	
			StartCoroutine(ShowLoseCanvas());
		}
	}
	/// <summary>
	/// Shows the lose canvas.
	/// </summary>
	/// <returns>The lose canvas.</returns>
	IEnumerator ShowLoseCanvas()
	{
		//play sound lose
		SoundManager.soundManager.MakeLoseSound ();

		//wait for a few sconds and then show the lose canvas
		yield return new WaitForSeconds(2);

		canvasLose.SetActive(true);
		

		// Both waits use scaled time, so they stall while Time.timeScale is 0 after PauseGame.
		yield return new WaitForSeconds (0.5f);

		//show the number of coins earned and total coin
		int coinEarned = GetComponent<GameController>().CoinEarned;
		// iTween calls ShowTextCoinGOValue by name on each update, counting from 0 up to
		// coinEarned over 1 second; renaming that method silently stops the count.
		iTween.ValueTo(this.gameObject,iTween.Hash("from",0,"to",coinEarned,"time",1,"onupdate","ShowTextCoinGOValue"));

		// Strictly more than 10: 11 coins play the extra sound, 10 do not.
		if(coinEarned > 10)
		{
			SoundManager.soundManager.MakeManyCoinSound ();
		}

		AdsManager.adsManager.ShowBottomCenterBanner ();

		AdsManager.adsManager.ShowInterstitialAd ();
	}

	/// <summary>
	/// Display the number of coins earned
	/// </summary>
	/// <param name="coin">Coins counted up so far.</param>
	void ShowTextCoinGOValue(int coin)
	{
		textCoinGO.text = coin.ToStringLookup();
	}

	//panel pause
	public void PauseGame()
	{
		// The level number is the scene index minus 2, e.g. scene 3 reports "Gameplay Level 1".
		SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Gameplay Level " + (Application.loadedLevel - 2).ToString() + " Button","Click", "Pause");

		// Freezes scaled time before the panel shows; ResumeGame, RePlay, Home and SelectLevel set
		// it back to 1.
		Time.timeScale=0;
		canvasPause.SetActive (true);

		SoundManager.soundManager.MakeClickSound ();

	}

	public void ResumeGame()
	{
		SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Gameplay Level " + (Application.loadedLevel - 2).ToString() + " Button","Click", "Resume");

		canvasPause.SetActive (false);

		Time.timeScale = 1;

		SoundManager.soundManager.MakeClickSound ();
	}

	public void RePlay()
	{
		SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Gameplay Level " + (Application.loadedLevel - 2).ToString() + " Button","Click", "Replay");

		// Time.timeScale persists across scene loads, so it is reset before reloading.
		Time.timeScale = 1;

		SoundManager.soundManager.MakeClickSound ();

		Application.LoadLevel (Application.loadedLevel);
	}

	public void Home()
	{
		SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Gameplay Level " + (Application.loadedLevel - 2).ToString() + " Button","Click", "Home");

		Time.timeScale = 1;

		SoundManager.soundManager.MakeClickSound ();

		Application.LoadLevel (0);
	}

	public void NextLevel()
	{
		SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Gameplay Level " + (Application.loadedLevel - 2).ToString() + " Button","Click", "Next level");

		SoundManager.soundManager.MakeClickSound ();

		try
		{
			// Needs at least one pumpkin stored under "Pumpkin" plus the scene index minus 2, the
			// key SaveDataOnGameOver writes on a win; scene 4 reads "Pumpkin2".
			if(ObscuredPrefs.GetInt("Pumpkin"+(Application.loadedLevel-2).ToString())>0)
			{
				// Loads the next build index.
				StartCoroutine(ShowLoadingScreen(Application.loadedLevel+1));
			}
			else
			{
				AndroidMessage.Create("Level Failed","You must have minimum a pumpkin. Play again, please!");
			}
			
		}
		catch
		{
			// Any exception here sends the player to scene 0.
			Application.LoadLevel (0);
		}
	}

	public void SelectLevel()
	{
		SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Gameplay Level " + (Application.loadedLevel - 2).ToString() + " Button","Click", "Select Level");

		Time.timeScale = 1;

		Application.LoadLevel ("SelectLevel");
	}

	//the character skin selection panel
	public void SelectSkin()
	{
		SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Gameplay Level " + (Application.loadedLevel - 2).ToString() + " Button","Click", "Select Character");

		SoundManager.soundManager.MakeClickSound ();

		canvasSelectSkin.SetActive (true);

		// Requires an AdsManager on this same GameObject.
		GetComponent<AdsManager> ().HideBanner ();
	}

    /// <summary>
    /// When activated, the game pauses
    /// </summary>
    /// <param name="pauseStatus">If set to <c>true</c> pause status.</param>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // Keeps the end screens visible: the pause panel only opens when neither the lose nor
            // the win canvas is showing. Requires GameController on this object.
            if (canvasLose.activeSelf || GetComponent<GameController>().canvasWin.activeSelf)
            {
                return;
            }
            else
            {
                PauseGame();
            }
        }
    }

	/// <summary>
	/// Loads new scene
	/// </summary>
	/// <returns>The loading screen.</returns>
	/// <param name="level">level to load</param>
	IEnumerator ShowLoadingScreen(int level)
	{
		loadingCanvas.SetActive (true);

		AsyncOperation async = Application.LoadLevelAsync (level);

		while(!async.isDone)
		{
			// Progress goes straight in as the 0 to 1 fill and is polled every 0.1 seconds until
			// loading is done.
			progressBar.fillAmount = async.progress;
			yield return new WaitForSeconds(0.1f);
		}
	}
}
