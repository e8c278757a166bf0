/*
 * Runs the match screen. A friendly or league choice sets match_type and asks APIMatch for the
 * match, and then GoMatch or ResultMatch plays the result out as a chain of timed panel tweens.
 * GoMatch decides win, draw or loss from the two overall values and draws a scoreline to fit.
 * ResultMatch reads skorUser and skorOpponent and keeps a win streak in PlayerPrefs under
 * "win3Times". Update stamps waktuPertandingan and rerolls the two rating gains every frame until
 * a result coroutine freezes them through jalanrandom. The flow ends in
 * APIMatch.API_PostResultMatch or in reloading scene "5.Match".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.Networking;


public class MatchManager : MonoBehaviour {

    public APIMatch APIManager;
    public leaderboard leaderBoardManager;

    public AudioSource soundklik;

    [Header("Data Macth")]
    public string id_user;
    public string id_lawan;
    public string username;
    public string opponentName;
    public string level;
    public string match_type;
    /// <summary>
    /// Local time in yyyy-MM-dd HH:mm:ss form, rewritten every frame by Update.
    /// </summary>
    public string waktuPertandingan;
    public string stamina;

    /// <summary>
    /// GoMatch compares this with overall_Opponent to decide the result; equal values give a draw.
    /// </summary>
    public float overall_user;


    public float overall_Opponent;



    /// <summary>
    /// Count of consecutive wins, loaded from PlayerPrefs in Start and capped at 3 by ResultMatch.
    /// </summary>
    public int win3Times;


    [Header("Texture")]


    public Sprite SpriteUserlogo;
    public Sprite SpriteOpponentlogo;

    public string urllogoUser;
    public string urllogoOpponent;

    [Header("UI Header")]
    public Text TxtStamina;
    public Text TxtCoin;
    /// <summary>
    /// Copied into TxtCoin when a league result is shown.
    /// </summary>
    public string currentCoin;
    public Text TxtJmlNews;

    [Header("UI ALL Panel")]
    public GameObject panelChooseMatch;
    public GameObject panelMatch;
    public GameObject panelPlayMatch;
    public GameObject panelResult;
    public GameObject PanelLoading;
    public GameObject PanelReward;
    public GameObject PanelInternetErr;



 

    [Header("UI Panel Choose Match")]
	public InputField IFFriendUsername;

    public Text TxtGradeLeague;
    public Text TxtRating;

    public Text TxtWarning_FriendlyMatch;
    public Text TxtWarning_LeagueMatch;

    public string FriendUsername;
    public int rateUser;
    public int rateLawan;
    public string GradeLeague;


    /// <summary>
    /// Gains rolled every frame by Update while jalanrandom is true; GoMatch copies them into
    /// rateUser and rateLawan.
    /// </summary>
    public int randomRate_user;
    public int randomRate_Opponent;

    /// <summary>
    /// While true, Update keeps rerolling the gains; GoMatch sets it false to freeze the last roll.
    /// </summary>
    private bool jalanrandom;



    [Header("UI Panel Match")]
    public GameObject logoUser;
    public GameObject logoOpponent;


    public Text TxtUsername;
    public Text Txtopponentname;

    public Text TxtRateUser;
    public Text TxtRateOpponent;

    public Text TxtFormationUser;
    public Text TxtFormationOpponent;

    public Text TxtCoachUser;
    public Text TxtCoachOpponent;

    public Text TxtJudulMatch;

    public GameObject panelTipsMatch;
    public GameObject panelTipsMatch2;
    [Header("UI Panel comment")]
    public Text txtComment;
    public TextAsset fileComment;
    /// <summary>
    /// ResultMatch shows comment[0] up to comment[banyakCommment - 1], one per second, so
    /// banyakCommment must not exceed the array length.
    /// </summary>
    public string[] comment;
    public int banyakCommment;



    [Header("UI Panel Result")]


    string statusMatch;

    /// <summary>
    /// GoMatch rolls this score, while ResultMatch only reads it, so the score must be set before
    /// ResultMatch starts.
    /// </summary>
    public int skorUser;

    public int skorOpponent;



    public GameObject logoUser_result;
    public GameObject logoopponent_result;

	public Text TxtResult;

    public Text TxtSkorUser;
    public Text TxtSkorOpponent;


    public Text TxtUsername_result;
    public Text Txtopponentname_result;



    [Header("UI Panel Reward")]
    public Text TxtRewardCoin;
    public Text TxtRewardRate;


    public Text TxtPlusReward;

    public GameObject FirstMatchWarning;


    [Header("instance")]
    private static MatchManager _instance;

	[Header("UI paging Reward")]
	public GameObject panelpaging;

	public static MatchManager Instance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<MatchManager>();
        }
        return _instance;
    }


    void Update()
    {
        waktuPertandingan = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        

        // Range with ints excludes the upper bound, so a win rolls 15 to 19, a loss 10 to 19, and
        // a draw always 10 because Range(10, 10) returns 10. While statusMatch is empty, no branch
        // runs and the gains keep their old values.
        if (jalanrandom)
        {
            if (statusMatch == "Menang") 
            {
                randomRate_user = UnityEngine.Random.Range(15, 20);
                randomRate_Opponent = UnityEngine.Random.Range(15, 20);
            }

            if (statusMatch == "Kalah")
            {
                randomRate_user = UnityEngine.Random.Range(10, 20);
                randomRate_Opponent = UnityEngine.Random.Range(10, 20);
            }

            if(statusMatch == "Seri")
            {
                randomRate_user = UnityEngine.Random.Range(10, 10);
                randomRate_Opponent = UnityEngine.Random.Range(10, 10);
            }
        }


    }

    void Awake()
    {
        // GetInt returns 0 for a missing key, so the warning stays visible until firstMatch is
        // stored as 1.
        if (PlayerPrefs.GetInt("firstMatch") == 1)
        {
            FirstMatchWarning.SetActive(false);
        }
    }

	// Use this for initialization
	void Start () {

		APIManager = GetComponent<APIMatch>();

        match_type = "Start";
        statusMatch = string.Empty;


        jalanrandom = true;

        // If the key is missing, the streak starts at 0.
        if(!PlayerPrefs.HasKey("win3Times"))
        {
            win3Times = 0;
        }else
        {
            win3Times = PlayerPrefs.GetInt("win3Times");
        }

    }

	public void StartMatchScene()
	{
        LeanTween.scale(panelChooseMatch, new Vector3(1f, 1f, 1f), 0.6f).setEase(LeanTweenType.easeOutBack);
    }

    public void clearWarningfriendUsername()
    {
        TxtWarning_FriendlyMatch.text = string.Empty;
    }

    /// <summary>
    /// match_type and the title are set even when the username is empty and no request is made.
    /// </summary>
    public void FriendlyMatch()
    {
        match_type = "friendly";
        TxtJudulMatch.text = "Friendly";

        FriendUsername = IFFriendUsername.text;

        if(IFFriendUsername.text == string.Empty)
        {
            TxtWarning_FriendlyMatch.text = "Username Cannot Be Empty";
        }else
        {
            APIManager.API_Match();
        }        

 
    }

    /// <summary>
    /// Takes the opponent name from the leaderboard instead of the input field, disables the match
    /// button and collapses the leaderboard panel to zero height before the request.
    /// </summary>
    public void friendlyMatch_leaderboard(string username_lawan)
    {
        match_type = "friendly";
        TxtJudulMatch.text = "Friendly";

        FriendUsername = username_lawan;

        leaderBoardManager.buttonMatch.GetComponent<Button>().interactable = false;
        LeanTween.scale(leaderBoardManager.panelLeaderboard, new Vector3(1f, 0f, 1f), 0.5f).setEase(LeanTweenType.easeOutQuint);

        APIManager.API_Match();

    }

    public void LeagueMatch()
    {
        match_type = "league";
        TxtJudulMatch.text = "League " + GradeLeague;

        APIManager.API_Match();
    }
    

    
    public void ShowDataMatch()
    {
		LeanTween.scale (panelMatch, new Vector3 (1f, 1f, 1f), 0.6f).setEase (LeanTweenType.easeOutBack);
    }

    public void playMatch()
    {
        StartCoroutine("GoMatch");

    }

    /// <summary>
    /// The result comes from the overall values, not from a score; the score is drawn afterwards to
    /// fit the result.
    /// </summary>
    IEnumerator GoMatch()
    {
        jalanrandom = true;

		LeanTween.scale (panelMatch, new Vector3 (0f, 0f, 0f), 0.4f).setEase (LeanTweenType.easeInOutQuint);

		yield return new WaitForSeconds (0.4f);

		LeanTween.scale (panelPlayMatch, new Vector3 (1f, 1f, 1f), 0.6f).setEase (LeanTweenType.easeOutBack);



        // Each branch sets statusMatch first and then waits 1 s, so Update rolls gains for that
        // status before jalanrandom stops it and the roll is copied. For example, a win might
        // freeze randomRate_user at 17, shown as 17 next to a + sign.
        if (overall_user > overall_Opponent)
        {
            statusMatch = "Menang";
			TxtResult.text = "YOU WIN !";
            TxtRewardCoin.text = "50000";

            TxtPlusReward.text = "+";

            yield return new WaitForSeconds(1f);
            jalanrandom = false;
            rateUser = randomRate_user;
            rateLawan = randomRate_Opponent;
            TxtRewardRate.text = rateUser.ToString();
        }

        else if (overall_user == overall_Opponent)
        {
            statusMatch = "Seri";
			TxtResult.text = "DRAW !";
            TxtRewardCoin.text = "20000";

            TxtPlusReward.text = "+";

            yield return new WaitForSeconds(1f);
            jalanrandom = false;
            rateUser = randomRate_user;
            rateLawan = randomRate_Opponent;
            TxtRewardRate.text = rateUser.ToString();
        }


        else if (overall_user < overall_Opponent)
        {
            statusMatch = "Kalah";
			TxtResult.text = "YOU LOSE !";
            TxtRewardCoin.text = "5000";

            TxtPlusReward.text = "-";

            yield return new WaitForSeconds(1f);
            jalanrandom = false;
            rateUser = randomRate_user;
            rateLawan = randomRate_Opponent;
            TxtRewardRate.text = rateUser.ToString();
        }

        // Range(0, 5) yields 0 to 4. For a win these map to 1-0, 2-0, 3-0, 2-1 and 3-1, and a loss
        // mirrors them. For a draw, 0 or 1 gives 1-1, 2 or 3 gives 2-2 and 4 gives 3-3.
        int randomSkor = UnityEngine.Random.Range(0, 5);
        if (statusMatch == "Menang")
        {
            if (randomSkor == 0)
            {
                skorUser = 1;
                skorOpponent = 0;
            }
            if(randomSkor == 1)
            {
                skorUser = 2;
                skorOpponent = 0;
            }
            if (randomSkor == 2)
            {
                skorUser = 3;
                skorOpponent = 0;
            }
            if (randomSkor == 3)
            {
                skorUser = 2;
                skorOpponent = 1;
            }
            if (randomSkor == 4)
            {
                skorUser = 3;
                skorOpponent = 1;
            }
            if (randomSkor == 5)
            {
                skorUser = 3;
                skorOpponent = 2;
            }
        }

        if (statusMatch == "Kalah")
        {
            if (randomSkor == 0)
            {
                skorUser = 0;
                skorOpponent = 1;
            }
            if (randomSkor == 1)
            {
                skorUser = 0;
                skorOpponent = 2;
            }
            if (randomSkor == 2)
            {
                skorUser = 0;
                skorOpponent = 3;
            }
            if (randomSkor == 3)
            {
                skorUser = 1;
                skorOpponent = 2;
            }
            if (randomSkor == 4)
            {
                skorUser = 1;
                skorOpponent = 3;
            }
            if (randomSkor == 5)
            {
                skorUser = 2;
                skorOpponent = 3;
            }
        }

        if (statusMatch == "Seri")
        {
              if (randomSkor == 0 || randomSkor == 1)
            {
                skorUser = 1;
                skorOpponent = 1;
            }
            if (randomSkor == 2 || randomSkor == 3)
            {
                skorUser = 2;
                skorOpponent = 2;
            }
            if (randomSkor == 4 || randomSkor == 5)
            {
                skorUser = 3;
                skorOpponent = 3;
            }
        }


        
        
        yield return new WaitForSeconds(0.2f);
        TxtSkorUser.text = skorUser.ToString();
        TxtSkorOpponent.text = skorOpponent.ToString();

        TxtUsername_result.text = username;
        Txtopponentname_result.text = opponentName;

		logoUser_result.GetComponent<Image>().sprite = SpriteUserlogo;
		logoopponent_result.GetComponent<Image>().sprite = SpriteOpponentlogo;

        yield return new WaitForSeconds(2f);

		LeanTween.scale (panelResult, new Vector3 (1f, 1f, 1f), 0.3f).setEase (LeanTweenType.easeOutBack);

		yield return new WaitForSeconds (0.3f);

          // The tips panel slides in only after a loss, again judged by the overall values.
          if(overall_user < overall_Opponent)
          {
			LeanTween.moveX(panelTipsMatch.GetComponent<RectTransform>(), 152f, 0.3f);
          } 

		
		yield return new WaitForSeconds (0.6f);
		LeanTween.scale (panelPlayMatch, new Vector3 (0f, 0f, 0f), 0.4f).setEase (LeanTweenType.easeInOutQuint);


        


		yield return new WaitForSeconds(2f);

        // Only league matches show the reward panel, and they add a 2.2 s pause before the result
        // is posted.
        if (match_type == "league")
        {
			LeanTween.scale (PanelReward, new Vector3 (1f, 1f, 1f), 0.5f).setEase (LeanTweenType.easeOutBack);
			yield return new WaitForSeconds(2.2f);

        }

        // Posting comes last, after every panel step: about 6.5 s after the call for a friendly
        // match and 8.7 s for a league one.
        APIManager.API_PostResultMatch();

    }

    public void Result()
    {
        StartCoroutine("ResultMatch");
    }

    /// <summary>
    /// Plays the comment feed, then judges the result from skorUser and skorOpponent, which this
    /// coroutine never sets itself.
    /// </summary>
    IEnumerator ResultMatch()
    {

		LeanTween.scale (panelMatch, new Vector3 (0f, 0f, 0f), 0.4f).setEase (LeanTweenType.easeInOutQuint);

		yield return new WaitForSeconds (0.4f);

		LeanTween.scale (panelPlayMatch, new Vector3 (1f, 1f, 1f), 0.5f).setEase (LeanTweenType.easeOutBack);

        for (int i = 0; i < banyakCommment; i++)
        {
            txtComment.text = comment[i];
            yield return new WaitForSeconds(1f);
        }


        if (skorUser > skorOpponent)
        {
            statusMatch = "Menang";
            TxtResult.text = "YOU WIN !";
			TxtPlusReward.text = "+";
            // The streak is read back from PlayerPrefs rather than the field, raised by one and
            // capped at 3; a stored 3 becomes 4 and is saved back as 3. Draws and losses reset
            // only the stored value to 0, not the field.
            if (!PlayerPrefs.HasKey("win3Times"))
            {
                win3Times = 0;
                PlayerPrefs.SetInt("win3Times", win3Times);
            }
            else
            {
                win3Times = PlayerPrefs.GetInt("win3Times");
            }

            win3Times = win3Times + 1;
            PlayerPrefs.SetInt("win3Times", win3Times);

            if (win3Times > 3)
            {
                win3Times = 3;
                PlayerPrefs.SetInt("win3Times", win3Times);
            }
        }
        else if (skorUser == skorOpponent)
        {
            statusMatch = "Seri";
            TxtResult.text = "DRAW !";
			TxtPlusReward.text = "+";
			PlayerPrefs.SetInt("win3Times", 0);
        }
        else if (skorUser < skorOpponent)
        {
            statusMatch = "Kalah";
			TxtResult.text = "YOU LOSE !";
			TxtPlusReward.text = "-";
			PlayerPrefs.SetInt("win3Times", 0);
        }


        yield return new WaitForSeconds(0.5f);
        TxtSkorUser.text = skorUser.ToString();
        TxtSkorOpponent.text = skorOpponent.ToString();


        TxtUsername_result.text = username;
        Txtopponentname_result.text = opponentName;

		logoUser_result.GetComponent<Image>().sprite = SpriteUserlogo;
		logoopponent_result.GetComponent<Image>().sprite = SpriteOpponentlogo;

        yield return new WaitForSeconds(1f);

		LeanTween.scale (panelResult, new Vector3 (1f, 1f, 1f), 0.3f).setEase (LeanTweenType.easeOutBack);


		yield return new WaitForSeconds (0.5f);




		yield return new WaitForSeconds (1f);
		LeanTween.scale (panelPlayMatch, new Vector3 (0f, 0f, 0f), 0.4f).setEase (LeanTweenType.easeInOutQuint);

		yield return new WaitForSeconds (1f);


        // In a league, a loss shows the first tips panel, and a win with a stored streak of 3
        // resets the streak and shows the second one. Both then wait for closeTips to reload the
        // scene; every other case reloads "5.Match" directly.
        if (match_type == "league")
        {
            TxtCoin.text = currentCoin;

			LeanTween.scale (PanelReward, new Vector3 (1f, 1f, 1f), 0.5f).setEase (LeanTweenType.easeOutBack);
            yield return new WaitForSeconds(1f);

            if (skorUser < skorOpponent)
            {
				print ("kalah");
				yield return new WaitForSeconds (1f);
				LeanTween.scale (panelTipsMatch.GetComponent<RectTransform>(), new Vector3 (1f, 1f, 1f), 0.5f).setEase (LeanTweenType.easeOutBack);
            }else if(skorUser > skorOpponent)
            {
                win3Times = PlayerPrefs.GetInt("win3Times");

                if (win3Times == 3)
                {
					print ("win");
					win3Times = 0;
					PlayerPrefs.SetInt("win3Times", 0);

					yield return new WaitForSeconds(1f);
					LeanTween.scale (panelTipsMatch2.GetComponent<RectTransform>(), new Vector3 (1f, 1f, 1f), 0.5f).setEase (LeanTweenType.easeOutBack);
                }
                else
                {
					SceneManager.LoadScene ("5.Match");
                }
            }else
            {
                SceneManager.LoadScene("5.Match");
            }
        }else
        {
            yield return new WaitForSeconds(1f);
            SceneManager.LoadScene("5.Match");
        }

    }

    public void gotolinkShop()
    {
        Application.OpenURL("http://www.gameshop.example/shop");
    }

	/// <summary>
	/// Collapses both tips panels to zero height and reloads "5.Match" after 0.6 s, once the 0.5 s
	/// tween is done.
	/// </summary>
	public void closeTips()
	{
		StartCoroutine (delayloadScene());
	}
	IEnumerator delayloadScene()
	{
		LeanTween.scale (panelTipsMatch.GetComponent<RectTransform>(), new Vector3 (1f, 0f, 1f), 0.5f).setEase (LeanTweenType.easeOutBack);
		LeanTween.scale (panelTipsMatch2.GetComponent<RectTransform>(), new Vector3 (1f, 0f, 1f), 0.5f).setEase (LeanTweenType.easeOutBack);
		yield return new WaitForSeconds(0.6f);
		SceneManager.LoadScene("5.Match");
	}


    public void ChooseMatch()
    {
        StartCoroutine(choose());
    }

    /// <summary>
    /// Brings the choose panel up first and shrinks the result and reward panels 0.4 s later, once
    /// it is in place.
    /// </summary>
    IEnumerator choose()
    {
		LeanTween.scale (panelChooseMatch, new Vector3 (1f, 1f, 1f), 0.2f).setEase (LeanTweenType.easeOutBack);

		yield return new WaitForSeconds(0.4f);

		LeanTween.scale (panelResult, new Vector3 (0f, 0f, 0f), 0.4f).setEase (LeanTweenType.easeInOutQuint);
		LeanTween.scale (PanelReward, new Vector3 (0f, 0f, 0f), 0.4f).setEase (LeanTweenType.easeInOutQuint);
		
    }

    /// <summary>
    /// Pops the error panel in over 0.2 s; HideErrinternet shrinks it back over 0.4 s.
    /// </summary>
    public void showErrinternet()
    {
        LeanTween.scale(PanelInternetErr, new Vector3(1f, 1f, 1f), 0.2f).setEase(LeanTweenType.easeOutBack);
    }

    public void HideErrinternet()
    {
        LeanTween.scale(PanelInternetErr, new Vector3(0f, 0f, 0f), 0.4f).setEase(LeanTweenType.easeInOutQuint);

    }


}
