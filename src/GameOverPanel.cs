/*
 * Runs the game-over panel's revive, replay and main-menu buttons. reborn spends one of four free
 * revives, hides mainCam, and puts the player back at a random map point with a full slider.
 * FixedUpdate keeps the button label showing the count that remains.
 */
using UnityEngine;
using TMPro;
using Together;

public class GameOverPanel : MonoBehaviour
{
	public GameObject Player;
	public GameObject mainCam;
	public int freeRebornCount;
	public TextMeshProUGUI rebornText;
    // Start is called before the first frame update
    void Start()
    {
		freeRebornCount = 4;
    }
	
	void FixedUpdate() {
		rebornText.text = "复活 (" + freeRebornCount.ToString() + ")";
	}

	public void reborn() {
		freeRebornCount -= 1;
		// When the count drops below zero, an ad is shown if one is ready and the count is clamped
		// to 0, so every later revive takes this branch. The revive below happens either way.
		if(freeRebornCount < 0) {
			Time.timeScale = 0;
			if (TGSDK.CouldShowAd("YOUR_AD_SCENE_ID")) 
      {
          TGSDK.ShowAd("YOUR_AD_SCENE_ID");
      } 
      else 
      {
          Debug.Log("not ready");
      }
			freeRebornCount = 0;
			Time.timeScale = 1;

			
		}
		mainCam.SetActive(false);
		Player.SetActive(true);
		Player.transform.position = new Vector3(Random.Range(singleMapManager.Xmin, singleMapManager.Xmax),
		 Random.Range(singleMapManager.Ymin, singleMapManager.Ymax), 0);
		singlePlayerColliderManager scm = Player.transform.GetComponent<singlePlayerColliderManager>();
        scm.slider.value = scm.slider.maxValue;
        scm.updateFoodCollection();
	}

	public void rePlayGame() {
		// Time.timeScale is global and survives a scene load, so it is set back to 1 before
		// loading.
		Time.timeScale = 1;
		UnityEngine.SceneManagement.SceneManager.LoadScene("singlePlayer");
	}

	public void backToMainMenu() {
		Time.timeScale = 1;
		UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
	}

	}
