/*
 * Talks to a web backend through form POST requests to load the player's profile, set up and play
 * matches, post results and fill the leaderboard grid, writing the parsed JSON into the shared
 * MatchManager's fields and UI texts. The public methods start coroutines. Each coroutine builds a
 * WWWForm, shows the shared loading panel while it waits, hides it, then branches on the JSON
 * "pesan" field; transport errors go to showErrinternet. Start must set id_user first because
 * every request sends it. A match runs API_Match, then StartMatch, then API_PostResultMatch: each
 * step reads fields the previous one stored, above all id_lawan, the scores and the two ratings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using SimpleJSON;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

/// <summary>
/// Has no state of its own beyond the references and endpoint strings below; all results live on
/// MatchManager, leaderboard and page_leaderboard.
/// </summary>
public class APIMatch : MonoBehaviour {
	/// <summary>
	/// matchManager is reassigned in Start, so a value set in the inspector is replaced by the
	/// singleton; page_leaderboard comes only from the inspector.
	/// </summary>
	[SerializeField]MatchManager matchManager;
	[SerializeField]leaderboard leaderboardManager;
	[SerializeField]page_leaderboard pageLeaderboardManager;
	[Header ("API URL")]
	[SerializeField]string URLFriendlyMatch;
	[SerializeField]string URLLeagueMatch;
	[SerializeField]string URLScorakhir;
	[SerializeField]string URLDataUser;
	[SerializeField]string URLDataDetailUser;
	[SerializeField]string URLLeaderboardDetailUser;
	[SerializeField]string URLLeaderboard_ongrade;
	[SerializeField]string URLLeaderboard_upgrade;
	[SerializeField]string URLLeaderboard_downgrade;
	[SerializeField]string URLMatch_Start;

	void Start () {
		// leaderboard must sit on this same GameObject, because GetComponent looks nowhere else
		// and the leaderboard coroutines use the result directly.
		matchManager = MatchManager.Instance ();
		leaderboardManager = gameObject.GetComponent<leaderboard> ();
		// When no id_user is stored, the literal "1" becomes the id, so the requests below always
		// have some value to send.
		if (PlayerPrefs.HasKey ("id_user")) {
			matchManager.id_user = PlayerPrefs.GetString ("id_user");
			print ("ID USER "+matchManager.id_user);
		} else {
			matchManager.id_user = "1";
		}
		StartCoroutine (mulai ());

	}
	/// <summary>
	/// Both fetches start at once and neither is awaited here. Each one waits 0.5 s itself before
	/// sending, so StartMatchScene below runs while they are still in flight. getDataUser calls it
	/// again once its data has arrived.
	/// </summary>
	IEnumerator mulai(){
		DetailDataUser ();
		APIgetData ();
		yield return new WaitForSeconds (.5f);
		matchManager.StartMatchScene ();
	}
//===============================GetDataUser

	public void APIgetData(){
		StartCoroutine (getDataUser ());
	}
	IEnumerator getDataUser(){
		// This delay runs before the form is built, so the request goes out half a second after
		// the call.
		yield return new WaitForSeconds (.5f);
		WWWForm Form = new WWWForm ();
		Form.AddField ("id_user",matchManager.id_user);

		WWW savedata = new WWW (URLDataUser, Form);
		// The panel is shared. getDataUser and getDetailData run together from mulai, so whichever
		// response comes back first hides the panel while the other is still pending.
		matchManager.PanelLoading.SetActive (true);
		yield return savedata;
		matchManager.PanelLoading.SetActive (false);
		if (savedata.error == null) {
			JSONNode N = JSONNode.Parse (savedata.text);
			string pesan = N ["pesan"];
			if (pesan == "sukses") {
				// Indexing a node and assigning it to a string uses SimpleJSON's implicit
				// conversion, while numeric fields such as rate go through AsInt.
				matchManager.urllogoUser = N ["user"] ["pic"];
				matchManager.username = N ["user"] ["username"];
				matchManager.stamina = N ["user"] ["stamina"];
				string coin = N ["user"] ["coin"];
				matchManager.rateUser = N ["user"] ["rate"].AsInt;
				matchManager.GradeLeague = N ["user"] ["grade"];
				matchManager.level = N ["user"] ["level"];

				// The values are shown in the header texts straight away. Stamina and grade are
				// also kept on MatchManager, but coin only reaches the text.
				matchManager.TxtStamina.text = matchManager.stamina;
				matchManager.TxtCoin.text = coin;
				matchManager.TxtGradeLeague.text = matchManager.GradeLeague;
				matchManager.TxtRating.text = "Your Rating "+matchManager.rateUser;
				// After a short pause the match scene setup runs again, this time with the profile
				// values in place.
				yield return new WaitForSeconds (.3f);
				matchManager.StartMatchScene ();
			} else{
				Debug.Log ("pesan error lain");
			}
		}
		else {
			Debug.Log ("internet connection");
			matchManager.showErrinternet ();
		}
	}
//========================================================================
//===============================DetailDataUser

	public void DetailDataUser(){
		StartCoroutine (getDetailData ());
	}
	IEnumerator getDetailData(){
		yield return new WaitForSeconds (.5f);
		WWWForm Form = new WWWForm ();
		Form.AddField ("id_user",matchManager.id_user);

		WWW savedata = new WWW (URLDataDetailUser, Form);
		matchManager.PanelLoading.SetActive (true);
		yield return savedata;
		matchManager.PanelLoading.SetActive (false);
		if (savedata.error == null) {
			JSONNode N = JSONNode.Parse (savedata.text);
			string pesan = N ["pesan"];
			Debug.Log ("pesan:" + pesan);
			if (pesan == "sukses") {
				// Here "user" is an array and only its first element is read, unlike getDataUser
				// where "user" is a single object.
				string grade = N ["user"] [0] ["grade"];
				string rate = N ["user"] [0] ["rate"];
				// Grade and rate are kept in PlayerPrefs as strings, so they outlive the session.
				PlayerPrefs.SetString ("grade", grade);
				PlayerPrefs.SetString ("rate", rate);
				// getDataUser writes these same two texts, so the response that arrives later
				// decides what is shown.
				matchManager.TxtGradeLeague.text = grade;
				matchManager.TxtRating.text = "Your Rating "+rate;
			} else{
				Debug.Log ("pesan error lain");
			}
		}
		else {
			matchManager.showErrinternet ();
		}
	}
//=========================================================================
//===========================API Match

	public void API_Match(){
		StartCoroutine (GoMatch());
	}
	/// <summary>
	/// match_type picks the endpoint. A friendly match also sends the opponent's username, while a
	/// league match sends only the user's id.
	/// </summary>
	IEnumerator GoMatch(){
		WWWForm Form = new WWWForm ();
		WWW wwwMatch=null;
		if (matchManager.match_type=="friendly")
		{
			Form.AddField ("id_user", matchManager.id_user);
			Form.AddField ("user_lawan", matchManager.FriendUsername);
			wwwMatch = new WWW (URLFriendlyMatch, Form);
		}
		else if (matchManager.match_type=="league")
		{
			Form.AddField ("id_user", matchManager.id_user);
			wwwMatch = new WWW (URLLeagueMatch, Form);
		}

		matchManager.PanelLoading.SetActive (true);
		yield return wwwMatch;
		matchManager.PanelLoading.SetActive (false);
		// The ids and ratings stored in this branch are the inputs that GoStartMatch and
		// PostResult send back later.
		if (wwwMatch.error == null) {
			JSONNode N = JSONNode.Parse (wwwMatch.text);
			string pesan = N ["pesan"];
			if (pesan == "sukses") {
				// On success both warning texts and the friend name field are cleared, so a
				// warning from an earlier attempt does not stay on screen.
				matchManager.TxtWarning_FriendlyMatch.text = string.Empty;
				matchManager.TxtWarning_LeagueMatch.text = string.Empty;
				matchManager.IFFriendUsername.text = string.Empty;
				matchManager.urllogoUser = N ["user"] ["pic"];
				matchManager.username = N ["user"] ["username"];
				// These prints only log the stored id and the raw rate; nothing reads them.
				string id_user_mine=PlayerPrefs.GetString("id_user");
				print ("user/id:"+id_user_mine);
				print ("user/rate:"+N ["user"] ["rate"]);
				matchManager.rateUser = N ["user"] ["rate"].AsInt;
				string formationUser = N ["user"] ["formation"];
				string coach_user = N ["coach_user"];
				// ovr_home and ovr_away sit at the root of the response, not under "user" or
				// "lawan".
				matchManager.overall_user = N ["ovr_home"].AsFloat;


				matchManager.urllogoOpponent = N ["lawan"] ["pic"];
				matchManager.opponentName = N ["lawan"] ["username"];
				// id_lawan is the key GoStartMatch and PostResult send as the opponent.
				matchManager.id_lawan = N ["lawan"] ["id_user"];
				matchManager.rateLawan = N ["lawan"] ["rate"].AsInt;
				string formationLawan = N ["lawan"] ["formation"];
				string coach_Lawan = N ["coach_away"];
				matchManager.overall_Opponent = N ["ovr_away"].AsFloat;


				matchManager.TxtUsername.text = matchManager.username;
				matchManager.TxtRateUser.text = matchManager.rateUser.ToString();
				matchManager.TxtFormationUser.text = formationUser;
				matchManager.TxtCoachUser.text = coach_user;

				matchManager.Txtopponentname.text = matchManager.opponentName;
				matchManager.TxtRateOpponent.text = matchManager.rateLawan.ToString();
				matchManager.TxtFormationOpponent.text =formationLawan;
				matchManager.TxtCoachOpponent.text = coach_Lawan;
				// Both image downloads start together. The two yields run in sequence, so the
				// total wait equals the slower download rather than the sum of both.
				WWW wwwTexture_user = new WWW (matchManager.urllogoUser);
				WWW wwwTexture_lawan = new WWW (matchManager.urllogoOpponent);

				matchManager.PanelLoading.SetActive (true);
				yield return wwwTexture_user;
				yield return wwwTexture_lawan;
				matchManager.PanelLoading.SetActive (false);
				// A failed download only skips its own logo. The other one is still applied, and
				// the old sprite stays on the failed side.
				if (wwwTexture_user.error == null) {
					Texture2D textureuser = wwwTexture_user.texture;
					// The sprite covers the whole texture with a centred pivot at 100 pixels per
					// unit, so its size follows the downloaded image.
					Rect rec = new Rect(0, 0, textureuser.width, textureuser.height);
					matchManager.SpriteUserlogo = Sprite.Create (textureuser, rec, new Vector2 (0.5f, 0.5f), 100);
					matchManager.logoUser.GetComponent<Image> ().sprite = matchManager.SpriteUserlogo;
				}
				if (wwwTexture_lawan.error == null) {
					Texture2D textureLawan = wwwTexture_lawan.texture;
					Rect rec = new Rect(0, 0, textureLawan.width, textureLawan.height);
					matchManager.SpriteOpponentlogo = Sprite.Create (textureLawan, rec, new Vector2 (0.5f, 0.5f), 100);
					matchManager.logoOpponent.GetComponent<Image> ().sprite = matchManager.SpriteOpponentlogo;
				}

				yield return new WaitForSeconds (.3f);
				matchManager.ShowDataMatch();
			}
			else if(pesan == "lawan tidak terdaftar"){
				matchManager.TxtWarning_FriendlyMatch.text = "Username Not Found";
				matchManager.IFFriendUsername.text = string.Empty;
			}
			else if(pesan == "tidak bisa tanding, stamina tidak cukup"){
				Debug.Log ("stamina tidak cukup");
				matchManager.TxtWarning_LeagueMatch.text = "Not enough stamina";
			}
			else if(pesan == "lawan tidak ditemukan, anda tak tertandingi"){
				matchManager.TxtWarning_LeagueMatch.text = "Opponent not found in your grade";
			}
			else{
				Debug.Log ("pesan error lain");
			}
		}
		else {
			matchManager.showErrinternet ();
		}
	}
//=============================================================
//==============================StartMatch

	public void StartMatch(){
		StartCoroutine (GoStartMatch());
	}
	/// <summary>
	/// Both branches add the same two ids; only the match_type value sent differs.
	/// </summary>
	IEnumerator GoStartMatch(){

		WWWForm Form = new WWWForm ();
		if (matchManager.match_type=="friendly"){
			Form.AddField ("id_player", matchManager.id_user);
			Form.AddField ("id_lawan", matchManager.id_lawan);
			Form.AddField ("match_type", "friendly");
		}else if (matchManager.match_type=="league"){
			Form.AddField ("id_player", matchManager.id_user);
			Form.AddField ("id_lawan",matchManager.id_lawan);
			Form.AddField ("match_type", "league");
		}

		WWW wwwMatch = new WWW (URLMatch_Start, Form);
		matchManager.PanelLoading.SetActive (true);
		yield return wwwMatch;
		matchManager.PanelLoading.SetActive (false);
		if (wwwMatch.error == null) {
			JSONNode N = JSONNode.Parse (wwwMatch.text);
			string pesan = N ["pesan"];
			if (pesan == "sukses") {
				// g_home and g_away become skorUser and skorOpponent, which PostResult later sends
				// as g_home and g_away.
				matchManager.skorUser=N["respond"]["g_home"].AsInt;
				matchManager.skorOpponent =N["respond"]["g_away"].AsInt;
				// Only a league match replaces the ratings and updates reward, stamina and coin. A
				// friendly match keeps the ratings that GoMatch stored.
				if (matchManager.match_type=="league") {
					matchManager.rateUser=N["respond"]["rate_home"].AsInt;
					matchManager.rateLawan =N["respond"]["rate_away"].AsInt;
					matchManager.TxtRewardCoin.text =N["respond"]["coin_home"];
					matchManager.TxtStamina.text =N["respond"]["current_stamina"];
					matchManager.currentCoin =N["respond"]["current_coin"];
					string keterangan =N["respond"]["keterangan"];
					// "keterangan" equal to "plus" shows "+"; any other value, a missing one
					// included, shows "-".
					if (keterangan=="plus") {
						matchManager.TxtPlusReward.text = "+";
					} else {
						matchManager.TxtPlusReward.text = "-";
					}
				} 
				yield return new WaitForSeconds (.3f);
				// The commentary comes from the local text asset fileComment, not from the
				// network, and is parsed again on every match start.
				JSONNode C = JSONNode.Parse (matchManager.fileComment.text);
				bool hasil = C ["status"].AsBool;
				if (hasil) {
					// The comment array is rebuilt to the exact size of "data" only when "status"
					// is true; otherwise the previous comments stay as they were.
					matchManager.banyakCommment = C ["data"].Count;
					matchManager.comment = new string[matchManager.banyakCommment];
					for (int i = 0; i < matchManager.banyakCommment; i++) {
						matchManager.comment [i] = C ["data"] [i] ["comments"];
					}
				}
				yield return new WaitForSeconds (.3f);
				// Result runs only after both pauses, so the score texts set above are in place
				// first.
				matchManager.Result();
			} else{
				Debug.Log ("error ");
			}
		}
		else {
			matchManager.showErrinternet ();
		}
	}
//=============================================================
//=================POST RESULT================

	public void API_PostResultMatch(){
		StartCoroutine (PostResult());
	}
	/// <summary>
	/// All values go as strings. rate_home and rate_away are whatever GoStartMatch (league) or
	/// GoMatch (friendly) stored last, and time is read from waktuPertandingan as it stands when
	/// this is called.
	/// </summary>
	IEnumerator PostResult(){
		WWWForm Form = new WWWForm ();
		print ("id_userhome:"+matchManager.id_user);
		print ("id_useraway:"+matchManager.id_lawan);
		print ("g_home:"+matchManager.skorUser.ToString());
		print ("g_away:"+matchManager.skorOpponent.ToString());
		print ("time:"+matchManager.waktuPertandingan);
		print ("match_type:"+matchManager.match_type);
		print ("rate_home:"+matchManager.rateUser.ToString());
		print ("rate_away:"+matchManager.rateLawan.ToString());
		Form.AddField ("id_userhome",matchManager.id_user);
		Form.AddField ("id_useraway",matchManager.id_lawan);
		Form.AddField ("g_home", matchManager.skorUser.ToString());
		Form.AddField ("g_away", matchManager.skorOpponent.ToString());
		Form.AddField ("time", matchManager.waktuPertandingan);
		Form.AddField ("match_type", matchManager.match_type);
		Form.AddField ("rate_home", matchManager.rateUser.ToString());
		Form.AddField ("rate_away", matchManager.rateLawan.ToString());

		WWW postData = new WWW (URLScorakhir, Form);
		matchManager.PanelLoading.SetActive (true);
		yield return postData;
		matchManager.PanelLoading.SetActive (false);
		if (postData.error == null) {
			JSONNode N = JSONNode.Parse (postData.text);
			string pesan = N ["pesan"];
			// On success the header texts are updated before the pause, so they are visible for
			// one second before the scene named "5.Match" is loaded again.
			if (pesan == "sukses") {
				string coin = N ["user"] ["coin"];
				matchManager.rateUser = N ["user"] ["rate"].AsInt;
				matchManager.GradeLeague = N ["user"] ["grade"];
				matchManager.TxtCoin.text = coin;
				matchManager.TxtGradeLeague.text = matchManager.GradeLeague;
				matchManager.TxtRating.text = "Your Rating "+matchManager.rateUser.ToString();
				yield return new WaitForSeconds (1.0f);
				SceneManager.LoadScene ("5.Match");
			} else{
				Debug.Log ("pesan error lain");
			}
		}
		else {
			matchManager.showErrinternet ();
		}

	}
//=================================================


	//=================LEADERBOARD DETAIL USER================
	public void leaderboard_getdetail_user(bool showsamegrade, string _id){
		StartCoroutine (_leaderboard_getdetail (showsamegrade,_id));
	}
	/// <summary>
	/// _id is the player being inspected and can differ from the signed-in user; the print below
	/// logs the signed-in id, not _id.
	/// </summary>
	IEnumerator _leaderboard_getdetail(bool showsamegrade,string _id){
		yield return new WaitForSeconds (.5f);
		WWWForm Form = new WWWForm ();
		Form.AddField ("id_user",_id);
		print ("user:"+matchManager.id_user);
		WWW savedata = new WWW (URLLeaderboardDetailUser, Form);
		matchManager.PanelLoading.SetActive (true);
		yield return savedata;
		matchManager.PanelLoading.SetActive (false);
		if (savedata.error == null) {
			JSONNode N = JSONNode.Parse (savedata.text);
			string pesan = N ["pesan"];
			if (pesan == "sukses") {

				// The picture URL is stored on the leaderboard component first, and the image is
				// downloaded from it after a 0.3 s pause.
				leaderboardManager.urlimg_detailuser=N ["detail_player"] ["pic"];
				string username = N ["detail_player"] ["username"];
				string formation = N ["detail_player"] ["formation"];
				string rate = N ["detail_player"] ["rate"];
				string coach = N ["detail_player"] ["name"];

				leaderboardManager.txt_username_detailuser.text=username;
				leaderboardManager.txt_formation_detailuser.text=formation;
				leaderboardManager.txt_coach_detailuser.text=coach;
				leaderboardManager.txt_rate_detailuser.text=rate;

			    yield return new WaitForSeconds (.3f);
				WWW wwwTexture_user = new WWW (leaderboardManager.urlimg_detailuser);

				matchManager.PanelLoading.SetActive (true);
				yield return wwwTexture_user;
				matchManager.PanelLoading.SetActive (false);

				// If the download fails, the previous player's picture stays in img_detailuser
				// while the texts already show the new player.
				if (wwwTexture_user.error == null) {
					Texture2D textureuser = wwwTexture_user.texture;
					Rect rec = new Rect (0, 0, textureuser.width, textureuser.height);
					leaderboardManager.sprite_detailuser = Sprite.Create (textureuser, rec, new Vector2 (0.5f, 0.5f), 100);
					leaderboardManager.img_detailuser.sprite = leaderboardManager.sprite_detailuser;
				}
			yield return new WaitForSeconds (.5f);
			// The panel grows to full scale over 0.5 s with an overshooting ease. The next wait
			// lets it finish before the button is rewired.
			LeanTween.scale(leaderboardManager.panelLeaderboard,new Vector3(1,1,1),.5f).setEase(LeanTweenType.easeOutBack);
				yield return new WaitForSeconds (.5f);
				// Old listeners are removed first, so opening several players does not stack
				// handlers. The lambda captures this player's username for the friendly match.
				leaderboardManager.buttonMatch.GetComponent<Button>().onClick.RemoveAllListeners();
				leaderboardManager.buttonMatch.GetComponent<Button>().onClick.AddListener(()=>{matchManager.friendlyMatch_leaderboard(username);});
				leaderboardManager.buttonMatch.GetComponent<Button>().onClick.AddListener(()=>{matchManager.soundklik.Play();});
                    // When asked, page 1 of the same-grade list is reloaded with AddButtonPage
                    // set.
                    if (showsamegrade){
                        showLeaderboard("on_grade",1,true);
                    }
			} else{
				Debug.Log ("pesan error lain");
			}
		}
		else {
			Debug.Log ("internet connection");
			matchManager.showErrinternet ();
		}
	}
	//=======================================================

	//==============SHOW LEADERBOARD=======
	public void showLeaderboard(string gradelist,int halaman,bool AddButtonPage){

		// The grid is emptied before the request is sent. Unity's Destroy is deferred to the end
		// of the frame, so iterating the children while destroying them is allowed.
		foreach (Transform child in leaderboardManager.gridLeaderboard.transform) {
			if (child != null) {
				Destroy (child.gameObject);
			}
		}
		StartCoroutine (_showLeaderboard(gradelist,halaman,AddButtonPage));
	}
	IEnumerator _showLeaderboard(string gradelist,int halaman,bool AddButtonPage){

		WWWForm Form = new WWWForm ();
		Form.AddField ("id_user",matchManager.id_user);
		// halaman is the page number and is sent as an integer form field.
		Form.AddField ("halaman",halaman);
		WWW savedata = null;
		// gradelist must be "on_grade", "up_grade" or "down_grade", and it is used again below
		// both to pick the branch and as the JSON key.
		if (gradelist == "on_grade") {
			savedata = new WWW (URLLeaderboard_ongrade, Form);
		} else if (gradelist == "up_grade") {
			savedata = new WWW (URLLeaderboard_upgrade, Form);
		} else if (gradelist == "down_grade") {
			savedata = new WWW (URLLeaderboard_downgrade, Form);
		}
		matchManager.PanelLoading.SetActive (true);
		yield return savedata;
		matchManager.PanelLoading.SetActive (false);
		if (savedata.error == null) {
			JSONNode N = JSONNode.Parse (savedata.text);
			string pesan = N ["pesan"];
		    Debug.Log(savedata.text);
			if (pesan == "sukses"){

				// Only the same-grade list fills and shows the user's own ranking panel. The other
				// two lists hide it.
				if (gradelist=="on_grade"){
				
					// The list node is also read as a string, so that "no data" can be recognised
					// when the server sends that text in place of an array.
					string listGrade = N ["on_grade"];
					int Tdata = N ["on_grade"].Count;
					int Tdata_max = 0;
					// At most 20 rows are built per page. For example, 35 entries give Tdata_max
					// 20, and 12 entries give 12.
					if (Tdata > 20) {
						Tdata_max = 20;
					} else {
						Tdata_max = Tdata;
					}
					string rank_user =N ["my_ranking"]["ranking"];
					string username_user =N ["my_ranking"]["username"];
					string rate_user =N ["my_ranking"]["rate"];
					string iduser_user =N ["my_ranking"]["id_user"];
					leaderboardManager.txt_rank_user.text=rank_user;
					leaderboardManager.txt_rate_user.text=rate_user;
					leaderboardManager.txt_username_user.text=username_user;
					// The own-row detail button gets the user's id, so opening it shows the user's
					// own details.
					leaderboardManager.bt_detailUser.GetComponent<id_myteam> ().id = iduser_user;
					leaderboardManager.Paneluser_OnLeaderboard.SetActive (true);

					if (listGrade != "no data") {
						if (Tdata > 0) {

							// Pages are total_row divided by 20, rounded up, and the pager stores
							// the last zero-based index. For example, 45 gives 2.25, then 3 pages,
							// then a maximum index of 2; 0 gives 0 pages and a maximum of 0.
							int Tpage = N ["total_row"].AsInt;
							float banyakpage = Tpage / 20f;
							leaderboardManager.banyaknyaPage = Mathf.CeilToInt(banyakpage);
							if (leaderboardManager.banyaknyaPage != 0)
							{
								pageLeaderboardManager.valueSwipeint_max = leaderboardManager.banyaknyaPage - 1;
								pageLeaderboardManager.banyaknyaPage = leaderboardManager.banyaknyaPage - 1;
							}
							else
							{
								pageLeaderboardManager.valueSwipeint_max = leaderboardManager.banyaknyaPage;
								pageLeaderboardManager.banyaknyaPage = leaderboardManager.banyaknyaPage;
							}

							if (AddButtonPage) {
							}

							string[] id_user = new string[Tdata_max];
							string[] username = new string[Tdata_max];
							string[] rate = new string[Tdata_max];
							string[] coach = new string[Tdata_max];
							string[] rank = new string[Tdata_max];
							leaderboardManager.dataleaderboard = new GameObject[Tdata];

							// The first loop copies the fields out of the JSON, and the second
							// builds the rows from those copies.
							for (int i = 0; i < Tdata_max; i++) {
								username [i] = N [gradelist] [i] ["username"];
								rate [i] = N [gradelist] [i] ["rate"];
								id_user [i] = N [gradelist] [i] ["id_user"];
								rank [i] = N [gradelist] [i] ["ranking"];

							}
						
							for (int i = 0; i < Tdata_max; i++) {
								leaderboardManager.dataleaderboard [i] = Instantiate (leaderboardManager.prefabList)as GameObject;
								// Setting parent keeps the world scale, so localScale is reset to
								// 1 to match the grid.
								leaderboardManager.dataleaderboard [i].transform.parent = leaderboardManager.gridLeaderboard.transform;
								leaderboardManager.dataleaderboard [i].transform.localScale = new Vector3 (1, 1, 1);
								// FindChild looks up children by name, so the prefab must contain
								// children named "rank", "username", "rate" and "Buttondetail".
								leaderboardManager.dataleaderboard [i].transform.FindChild ("rank").GetComponent<Text> ().text = rank [i];
								leaderboardManager.dataleaderboard [i].transform.FindChild ("username").GetComponent<Text> ().text = username [i];
								leaderboardManager.dataleaderboard [i].transform.FindChild ("rate").GetComponent<Text> ().text = rate [i];

								// The user's own row hides and disables its detail button, but
								// that button still receives the id below.
								if (id_user [i] == matchManager.id_user) {
									leaderboardManager.dataleaderboard [i].transform.FindChild ("Buttondetail").GetComponent<Button> ().enabled = false;
									leaderboardManager.dataleaderboard [i].transform.FindChild ("Buttondetail").GetComponent<Image> ().enabled = false;
								}
								leaderboardManager.dataleaderboard [i].transform.FindChild ("Buttondetail").GetComponent<id_myteam> ().id = id_user [i];

							}

						}						
					} else {
						// An empty list resets the page count and shows one placeholder row from
						// prefabNodata in place of the entries.
						leaderboardManager.banyaknyaPage = 0;
						pageLeaderboardManager.valueSwipeint_max = leaderboardManager.banyaknyaPage;
						leaderboardManager.Paneluser_OnLeaderboard.SetActive (false);
						GameObject nodata = Instantiate (leaderboardManager.prefabNodata)as GameObject;
						nodata.transform.parent = leaderboardManager.gridLeaderboard.transform;
						nodata.transform.localScale = new Vector3 (1, 1, 1);
					}
				
				}
				// The upper-grade list builds its rows the same way, but it has no own-row check
				// and sizes dataleaderboard to the rows it builds.
				if (gradelist=="up_grade"){
					leaderboardManager.Paneluser_OnLeaderboard.SetActive (false);
					string listGrade = N ["up_grade"];
					int Tdata = N ["up_grade"].Count;
					int Tdata_max = 0;
					if (Tdata > 20) {
						Tdata_max = 20;
					} else {
						Tdata_max = Tdata;
					}

					if (listGrade != "no data") {
						if (Tdata > 0) {
							int Tpage = N ["total_row"].AsInt;
							float banyakpage = Tpage / 20f;
							leaderboardManager.banyaknyaPage = Mathf.CeilToInt(banyakpage);
							if (leaderboardManager.banyaknyaPage != 0)
							{
								pageLeaderboardManager.valueSwipeint_max = leaderboardManager.banyaknyaPage - 1;
								pageLeaderboardManager.banyaknyaPage = leaderboardManager.banyaknyaPage - 1;
							}
							else
							{
								pageLeaderboardManager.valueSwipeint_max = leaderboardManager.banyaknyaPage;
								pageLeaderboardManager.banyaknyaPage = leaderboardManager.banyaknyaPage;
							}

							if (AddButtonPage) {
							}

							string[] id_user = new string[Tdata_max];
							string[] username = new string[Tdata_max];
							string[] rate = new string[Tdata_max];
							string[] rank = new string[Tdata_max];
							leaderboardManager.dataleaderboard = new GameObject[Tdata_max];

							for (int i = 0; i < Tdata_max; i++) {
								id_user [i] = N [gradelist] [i] ["id_user"];
								username [i] = N [gradelist] [i] ["username"];
								rate [i] = N [gradelist] [i] ["rate"];
								rank [i] = N [gradelist] [i] ["ranking"];


							}

							for (int i = 0; i < Tdata_max; i++) {
								leaderboardManager.dataleaderboard [i] = Instantiate (leaderboardManager.prefabList)as GameObject;
								leaderboardManager.dataleaderboard [i].transform.parent = leaderboardManager.gridLeaderboard.transform;
								leaderboardManager.dataleaderboard [i].transform.localScale = new Vector3 (1, 1, 1);
								leaderboardManager.dataleaderboard [i].transform.FindChild ("rank").GetComponent<Text> ().text = rank [i];
								leaderboardManager.dataleaderboard [i].transform.FindChild ("username").GetComponent<Text> ().text = username [i];
								leaderboardManager.dataleaderboard [i].transform.FindChild ("rate").GetComponent<Text> ().text = rate [i];
								leaderboardManager.dataleaderboard [i].transform.FindChild ("Buttondetail").GetComponent<id_myteam> ().id = id_user [i];


							}

						}						
					} else {
						// As above, an empty list leaves just the placeholder row and a page
						// maximum of 0.
						leaderboardManager.banyaknyaPage = 0;
						pageLeaderboardManager.valueSwipeint_max = leaderboardManager.banyaknyaPage;
						GameObject nodata = Instantiate (leaderboardManager.prefabNodata)as GameObject;
						nodata.transform.parent = leaderboardManager.gridLeaderboard.transform;
						nodata.transform.localScale = new Vector3 (1, 1, 1);
					}

				}
				// The lower-grade list repeats the upper-grade steps with the "down_grade" key.
				if (gradelist=="down_grade"){
					leaderboardManager.Paneluser_OnLeaderboard.SetActive (false);
					string listGrade = N ["down_grade"];
					int Tdata = N ["down_grade"].Count;
					int Tdata_max = 0;
					if (Tdata > 20) {
						Tdata_max = 20;
					} else {
						Tdata_max = Tdata;
					}
					if (listGrade != "no data") {
						if (Tdata > 0) {

							int Tpage = N ["total_row"].AsInt;
							float banyakpage = Tpage / 20f;
							leaderboardManager.banyaknyaPage = Mathf.CeilToInt(banyakpage);
							if (leaderboardManager.banyaknyaPage != 0)
							{
								pageLeaderboardManager.valueSwipeint_max = leaderboardManager.banyaknyaPage - 1;
								pageLeaderboardManager.banyaknyaPage = leaderboardManager.banyaknyaPage - 1;
							}
							else
							{
								pageLeaderboardManager.valueSwipeint_max = leaderboardManager.banyaknyaPage;
								pageLeaderboardManager.banyaknyaPage = leaderboardManager.banyaknyaPage;
							}

							if (AddButtonPage) {
							}
							string[] id_user = new string[Tdata_max];
							string[] username = new string[Tdata_max];
							string[] rate = new string[Tdata_max];
							string[] rank = new string[Tdata_max];
							leaderboardManager.dataleaderboard = new GameObject[Tdata_max];

							for (int i = 0; i < Tdata_max; i++) {
								id_user [i] = N [gradelist] [i] ["id_user"];
								username [i] = N [gradelist] [i] ["username"];
								rate [i] = N [gradelist] [i] ["rate"];
								rank [i] = N [gradelist] [i] ["ranking"];
							}


							for (int i = 0; i < Tdata_max; i++) {
								leaderboardManager.dataleaderboard [i] = Instantiate (leaderboardManager.prefabList)as GameObject;
								leaderboardManager.dataleaderboard [i].transform.parent = leaderboardManager.gridLeaderboard.transform;
								leaderboardManager.dataleaderboard [i].transform.localScale = new Vector3 (1, 1, 1);
								leaderboardManager.dataleaderboard [i].transform.FindChild ("rank").GetComponent<Text> ().text = rank [i];
								leaderboardManager.dataleaderboard [i].transform.FindChild ("username").GetComponent<Text> ().text = username [i];
								leaderboardManager.dataleaderboard [i].transform.FindChild ("rate").GetComponent<Text> ().text = rate [i];
								leaderboardManager.dataleaderboard [i].transform.FindChild ("Buttondetail").GetComponent<id_myteam> ().id = id_user [i];
							}


					}						
					} else {
						// An empty list sets the page count to 0 and adds the placeholder row, as
						// for the other two lists.
						leaderboardManager.banyaknyaPage = 0;
						pageLeaderboardManager.valueSwipeint_max = leaderboardManager.banyaknyaPage;
						GameObject nodata = Instantiate (leaderboardManager.prefabNodata)as GameObject;
						nodata.transform.parent = leaderboardManager.gridLeaderboard.transform;
						nodata.transform.localScale = new Vector3 (1, 1, 1);
					}
				}
			} else{
				// A reply whose "pesan" is not "sukses" is only logged; the grid stays empty
				// because it was cleared before the request.
				Debug.Log ("pesan error lain");
			}
		}
		else {
			// A transport error also leaves the grid empty and shows the shared internet error.
			Debug.Log ("internet connection");
			matchManager.showErrinternet ();
		}
	}

	//=========================================
}
