/*
 * Runs a single-player round: it gives each name label a random, distinct name, keeps a score per
 * name and a kill count per object instance id, and ends the round with a ranking panel. Start
 * first clears the static state left from an earlier round. It then names the labels, seeds zero
 * scores from those names and fills the score board, and finally gathers the AI players by tag
 * plus the one object tagged singlePlayer. A check every quarter second ends the game once the
 * final fight has begun and PlayerCount is at most one. Kills and the player list are static so
 * other scripts can reach them without an instance.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Together;
using TMPro;

public class SingleGameState : MonoBehaviour
{

    /// <summary>
    /// Filled from the enemyPlayer tag in Start, so any value set in the Inspector is replaced.
    /// </summary>
    public GameObject[] AIPlayers;
    /// <summary>
    /// Static count of players in play, read by the game-over check; pcount holds the same starting
    /// value on the instance.
    /// </summary>
    public static int PlayerCount;
    public int pcount;

    public GameObject GameOverPanel;
    public GameObject Player;
    
    public TextMeshProUGUI GameOverText;
    public TextMeshProUGUI ScoreRankText;
    public List<string> randomNames;
    public Text playerNameText;
    /// <summary>
    /// Kill counts keyed by each player object's GetInstanceID, as a string.
    /// </summary>
    public static Dictionary<string, int> Id_kill = new Dictionary<string, int>();
    /// <summary>
    /// Every player object of the round, with the AI players first and the human player last, in
    /// the order Start adds them.
    /// </summary>
    public static List<GameObject> playersObj = new List<GameObject>();

    /// <summary>
    /// Score per displayed name, so two labels with the same text would share one entry.
    /// </summary>
    Dictionary<string, int> name_Score = new Dictionary<string, int>();
    public List<Text> playersNameText = new List<Text>();

    public void PreloadAd()
    {
        TGSDK.PreloadAd();
    }

    void Awake()
    {

        TGSDK.Initialize("YOUR_TGSDK_APP_ID");
        PreloadAd();

        // The name pool is rebuilt on every Awake, so names removed by initPlayersNames are
        // available again in the next round.
        randomNames = new List<string> {"凉凉","helloking","lastwinner" ,"爱神" ,"甜小仙","元素心" ,"奶呦小仙女","摆渡人" ,"Marbid.病态" ,"闫.心"
            ,"9点21","枕边人","少女情绪","づ前ㄝ、","君の名は","借囗","（隐痛）","Angst.","爱♡农","妖の叶子" ,"冷心" ,"贩卖可爱" ,"旧。。。"
            ,"Killer.杀手","孤――独" ,"灵~夏" ,"折耳猫","Crave." ,"迷人小祖宗" ,"英梦-" ,"柠凉","仙女味软糖","小软糖","猫猫猫妖","Hoooooo."
            ,"NeverSayL" ,"元素神" ,"几勺奶酪"  ,"孤人眠" ,"C甜Y" , "宿醉","心 软","旧巷","焚心劫","野心家" ,"软三岁","小小猫","NightKing"
            ,"Angel.神" ,"梦心"};
    }
    // Start is called before the first frame update
    void Start()
    {
        // Static fields outlive a scene reload, so the previous round's counts, timers and player
        // list are cleared before anything new is added.
        resetStatics();

        initPlayersNames();
        // Must come after initPlayersNames, because scores are keyed by the label text it sets.
        initScore();
        updateScoreRankPanel();

        AIPlayers = GameObject.FindGameObjectsWithTag("enemyPlayer");
        for (int i = 0; i < AIPlayers.Length; i++)
        {
            playersObj.Add(AIPlayers[i]);
        }
        playersObj.Add(GameObject.FindGameObjectWithTag("singlePlayer"));
        PlayerCount = playersObj.Count;
        pcount = playersObj.Count;
        // Polls every 0.25 seconds, starting at once.
        InvokeRepeating("detectGameState", 0, 0.25f);


    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void detectGameState()
    {
        // Ends the round only when the final-fight phase is on and one player or none remains.
        if(singleMapManager.finalFightTime && PlayerCount<=1)
        {
            GameOverPanel.SetActive(true);
            // Rank 1 gets the winner line and any other rank gets a position line; for example,
            // third place shows rank 3.
            int score_rank = getScoreRank(playerNameText.text);
            if(score_rank == 1)
            {
                GameOverText.text = "恭喜 ! 您成为了元素之神 ! \n";
            }
            else
            {
                GameOverText.text = "您的排名是第 " + score_rank.ToString() + " 名\n";
            }
            GameOverText.text += "得分  " + name_Score[playerNameText.text].ToString() + "\n";
            // Appends the player's place in the kill ranking, looked up by the human player's
            // instance id; 0 means no kills were recorded.
            GameOverText.text += "击杀  " + getKillRank(Player.gameObject.GetInstanceID().ToString());
            // Freezes scaled time so movement and physics stop behind the panel.
            Time.timeScale = 0f;

            // The first entry still in the list is treated as the survivor. An AI survivor has its
            // movement component disabled and its food search stopped, and then any survivor is
            // moved to a fixed point.
            if (playersObj[0].transform.tag == "enemyPlayer")
            {
                playersObj[0].GetComponent<AIColliderController>().ail.enabled = false;
                playersObj[0].transform.GetChild(2).GetComponent<Pathfinding.searchFood>().stopAllAction = true;
            }
            playersObj[0].transform.position = new Vector3(50.5f, 27.2f, 0);

        }

    }

    /// <summary>
    /// Shows the same result text as the game-over check, but without the winner line or the time
    /// freeze, and does nothing while exactly one player remains.
    /// </summary>
    public void ShowFinalGameOverPanel()
    {
        if(PlayerCount == 1)
        {
            return;
        }
        GameOverPanel.SetActive(true);
        int score_rank = getScoreRank(playerNameText.text);
        GameOverText.text =  "您的排名是第 " + score_rank.ToString() + " 名\n";
        GameOverText.text += "得分  " + name_Score[playerNameText.text].ToString() + "\n";
        GameOverText.text += "击杀  " + getKillRank(Player.gameObject.GetInstanceID().ToString());
    }

    public void initPlayersNames()
    {
        foreach(Text textobj in playersNameText)
        {
            
            // Random.Range with int bounds excludes the upper bound, so every index in the list
            // can be picked. Removing the picked name keeps the labels distinct, which needs at
            // least as many names as labels.
            int rand = UnityEngine.Random.Range(0, randomNames.Count);
            textobj.text = randomNames[rand];
            randomNames.Remove(textobj.text);
        }
    }

    public void initScore()
    {
        foreach(Text textobj in playersNameText)
        {
            name_Score[textobj.text] = 0;
        }
    }

    /// <summary>
    /// Adds to the name's total, and creates the entry for names that initScore did not set up.
    /// </summary>
    public void addScore(string name, int score)
    {
        if (!name_Score.ContainsKey(name))
        {
            name_Score[name] = score;
        }
        else
        {
            name_Score[name] += score;
        }
    }

    public void updateScoreRankPanel()
    {
        ScoreRankText.text = string.Empty;

        // Sort score_rank Dict by their values and descending
        Dictionary<string, int> score_SortByValues = (from entry in name_Score orderby entry.Value descending select entry).ToDictionary(x => x.Key, x => x.Value);

        // Rows are numbered from 1 in descending score order. Each name is padded with spaces up
        // to 12 characters before a tab; for example, a 6-character name gets 6 spaces.
        int playerIndex = 1;
        foreach (KeyValuePair<string, int> item in score_SortByValues)
        {
            ScoreRankText.text += playerIndex.ToString() + ". " + item.Key + new string(' ', 12 - item.Key.Length) + "\t" + item.Value.ToString() + "\n";
            playerIndex++;
        }
    }

    public static void resetStatics()
    {
        PlayerCount = playersObj.Count; 
        singleMapManager.finalFightTime = false;
        singleMapManager.healthFoodMoreTime = false;
        singleMapManager.levelUpgradeTime = false;
        singleMapManager.warningTime = false;
        bulletControler.bulletDamage = -10;
        singleFoodManager.food_count = 0;
        Id_kill.Clear();
        playersObj.Clear();
        
    }

    /// <summary>
    /// Position of the name in descending score order, with 1 the highest; a name with no score
    /// entry gets 9.
    /// </summary>
    public int getScoreRank(string name)
    {
        // Sort score_rank Dict by their values and descending
        Dictionary<string, int> score_SortByValues = (from entry in name_Score orderby entry.Value descending select entry).ToDictionary(x => x.Key, x => x.Value);

        int scoreRank = 1;
        foreach (KeyValuePair<string, int> item in score_SortByValues)
        {
            if (item.Key == name)
            {
                return scoreRank;
            }
            scoreRank++;
        }
        return 9;
    }

    /// <summary>
    /// Same ranking as getScoreRank, but over kill counts for an instance-id string. An id with no
    /// kills returns 0, and each entry checked is printed to the console.
    /// </summary>
    public static int getKillRank(string id)
    {
        print(" player id " + id);
        Dictionary<string, int> score_SortByValues = (from entry in Id_kill orderby entry.Value descending select entry).ToDictionary(x => x.Key, x => x.Value);

        int scoreRank = 1;
        foreach (KeyValuePair<string, int> item in score_SortByValues)
        {
            print("===="+item.Key +"  " + item.Value);
            if (item.Key == id)
            {
                return scoreRank;
            }
            scoreRank++;
        }

        return 0;
    }

    /// <summary>
    /// The first kill creates the entry with 1, and each later kill adds 1.
    /// </summary>
    public static void addKill(string id)
    {
        if(Id_kill.ContainsKey(id))
        {
            Id_kill[id] += 1;
        }
        else
        {
            Id_kill[id] = 1;
        }
    }

    /// <summary>
    /// Returns 0 for ids never passed to addKill.
    /// </summary>
    public static int getKill(string id)
    {
        
        if (Id_kill.ContainsKey(id))
        {
            return Id_kill[id];
        }
        else
        {
            return 0;
        }
    }

    private void printKillStats()
    {
        foreach(KeyValuePair<string, int> item in Id_kill)
        {
            print(item.Key + item.Value);
        }
    }

    /// <summary>
    /// Finds the player object whose instance id matches and passes its current kill count to
    /// whichever collider script it has, checking the human one first and then the AI one. The id
    /// must already be in Id_kill.
    /// </summary>
    public static void updateLevelWing(int playerID)
    {
        foreach(GameObject player in playersObj)
        {
            if(player.GetInstanceID() == playerID)
            {
                if(player.GetComponent<singlePlayerColliderManager>() != null)
                {
                    player.GetComponent<singlePlayerColliderManager>().updateLevelWing(Id_kill[playerID.ToString()]);
                }
                else
                {
                    player.GetComponent<AIColliderController>().updateLevelWing(Id_kill[playerID.ToString()]);
                }

            }
        }

    }

}
