/*
 * Drives a team-lineup screen that fetches the user's eleven players and coach from a server,
 * caches picture paths and card ids in PlayerPrefs, and fills the UI from images stored under the
 * persistent data path. Start either fetches (SendRequest → WaitForRequest → getCoach) or reads
 * the cache straight away through getdatapref. Every fetch path ends in getdatapref, which is also
 * the only place the on-screen pictures are loaded. Saving runs submit or reset → PostPlayer →
 * WaitForRequest2. After a reset, that path fetches the lineup again, and getCoach then reloads
 * the scene once the reset_stat flag is set. PlayerPrefs keys such as getlist, first, coachid and
 * playerid1 to playerid11 are the state that these steps share across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using SimpleJSON;
using UnityEngine.SceneManagement;

public class MyTeamManager : MonoBehaviour {

	public Changescene go;
	public RawImage imgcoach;
	public Text coachname;
	public RawImage imgpower;
	public Text powername;
	public GameObject submits;
	[Header("Set Player")]
	public string playerpic1, playerpic2, playerpic3, playerpic4, playerpic5, playerpic6, playerpic7, playerpic8, playerpic9, playerpic10, playerpic11;
	[Header("Player ID")]
	public string playerid1, playerid2, playerid3, playerid4, playerid5, playerid6, playerid7, playerid8, playerid9, playerid10, playerid11;
	[Header("Player Pic")]
	public RawImage imgplayer1, imgplayer2, imgplayer3, imgplayer4, imgplayer5, imgplayer6, imgplayer7, imgplayer8, imgplayer9, imgplayer10, imgplayer11;
	string id_user_;
	/// <summary>
	/// Number of lineup entries in the last server response; getdatapref uses it to walk the pic
	/// and id_card_player lists.
	/// </summary>
	public int z;
	/// <summary>
	/// Parallel to id_card_player: index i of both lists comes from the same mylineup element.
	/// </summary>
	public List<string> pic = new List<string>();
	public List<string> id_card_player = new List<string>();
	/// <summary>
	/// Rebuilt from playerid1 to playerid11 before each post, so slot order is the order the ids
	/// are sent in.
	/// </summary>
	public List<string> selectedplayer = new List<string>();
	/// <summary>
	/// Set only by submit, from the formation label; any other caller of PostPlayer sends whatever
	/// value it last held.
	/// </summary>
	public string id_m_formation;
	public Text formation;
	public Text _CoachData;

	void Start () {
		DramelioSystemSingleton.Instance.GetDataPlayerCard ();
		if (PlayerPrefs.HasKey ("id_user")) {
			id_user_ = PlayerPrefs.GetString ("id_user");
		} else {
			id_user_ = "1";
		}
		// A missing getlist key and the value "0" both trigger a fetch. When the key is missing,
		// GetString returns an empty string, so at most one of these first two branches runs.
		if (!PlayerPrefs.HasKey ("getlist")) {
			StartCoroutine (this.SendRequest ());
		}
		if (PlayerPrefs.GetString ("getlist") == "0") {
			StartCoroutine (this.SendRequest ());
		}
		// Value "1" means the cached prefs are used without a request. No shown code writes "1",
		// so this branch depends on the key being set elsewhere.
		if (PlayerPrefs.GetString ("getlist") == "1") {
			submits.SetActive (true);
			getdatapref ();
		}
		Debug.Log(PlayerPrefs.HasKey ("getlist"));
	}

	/// <summary>
	/// Parses the lineup response, replaces both cached lists, writes them to prefs through
	/// getdatapref, and then chains into the coach fetch. On a request error nothing is cleared, so
	/// the previous lists remain.
	/// </summary>
	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;

		// check for errors
		if (www.error == null)
		{
			Debug.Log("WWW Ok!: " + www.text);

			JSONNode N = JSON.Parse(www.text);
			// If the response has no mylineup array, the count is 0 and getdatapref writes no
			// player prefs.
			z = N["mylineup"].Count;
			id_card_player.Clear();
			pic.Clear();

			for (int i = 0; i < z; i++) {
				id_card_player.Add(N["mylineup"][i]["id_card_player"]);
				pic.Add(N["mylineup"][i]["pic"]);
			}

			// Must follow the list refill so the prefs and images reflect this response rather
			// than older data.
			getdatapref ();
			DramelioSystemSingleton.Instance.GetDataPlayerCard ();
			StartCoroutine (getCoach ());
		} else {
			Debug.Log("WWW Error: "+ www.error);
		}    
	}

	/// <summary>
	/// Handles the reply to a lineup post. The body is parsed but not read. The only effect is a
	/// single follow-up fetch when the first flag is "0", which reset sets.
	/// </summary>
	IEnumerator WaitForRequest2(WWW www)
	{
		yield return www;

		// check for errors
		if (www.error == null)
		{
			Debug.Log("WWW Ok!: " + www.text);

			JSONNode N = JSON.Parse(www.text);
			if(PlayerPrefs.GetString("first") == "0"){
				StartCoroutine (this.SendRequest ());
				// Setting first to "1" makes the refetch happen once per reset rather than after
				// every later post.
				PlayerPrefs.SetString("first","1");
			}
		} else {
			Debug.Log("WWW Error: "+ www.error);
		}    
	}

	/// <summary>
	/// Starts the request and hands the waiting to WaitForRequest, so this coroutine finishes at
	/// once instead of waiting for the response.
	/// </summary>
	IEnumerator SendRequest() {
		string url = "http://game-server.example/lineup/Post_lineupteam/get_player";

		WWWForm form = new WWWForm();
		form.AddField("id_user", PlayerPrefs.GetString("id_user"));

		WWW www = new WWW (url, form);
		StartCoroutine(WaitForRequest(www));
		yield return null;
	}

	/// <summary>
	/// Starts the singleton's coach coroutine without waiting for it, then fetches the coach from
	/// the server and caches its name, picture path and id.
	/// </summary>
	IEnumerator getCoach(){
		StartCoroutine (DramelioSystemSingleton.Instance.GetDatacoach ());
		string url = "http://game-server.example/lineup/post_lineupteam/get_coach";

		WWWForm form = new WWWForm();
		form.AddField("id_user", PlayerPrefs.GetString("id_user"));

		WWW www = new WWW (url, form);

		yield return www;

		// check for errors
		if (www.error == null)
		{
			Debug.Log("WWW Ok!: " + www.text);

			JSONNode N = JSON.Parse(www.text);
			// The name is stored even when the picture is missing, in which case the rest of the
			// coach data and the display are left as they were.
			PlayerPrefs.SetString("coachname", N["coach"]["name"]);
			string cpic = N["coach"]["pic"];
			if(cpic != null && cpic != string.Empty){
				// Keeps the text after the last slash and drops its last four characters, for
				// example "img/c/ace.png" gives startIndex 6 and length 13-6-4=3, so "ace" becomes
				// "/mycollection/ace.jpg". A remaining name shorter than four characters makes
				// Substring throw.
				int startIndex = cpic.LastIndexOf('/')+1;
				int newlength = cpic.Length-startIndex-4;
				string coachpic = "/mycollection/"+cpic.Substring(startIndex,newlength)+".jpg";
				int _IDCoach = N["coach"]["id_card_coach"].AsInt;
				float _Attack = N["coach"]["attack"].AsFloat;
				float _Deff = N["coach"]["defend"].AsFloat;
				float _Strength = N["coach"]["strength"].AsFloat;
				float _Skill = N["coach"]["skill"].AsFloat;
				float _Speed = N["coach"]["speed"].AsFloat;
				string _NameCoach = N["coach"]["name"];
				int _IDFormation = N["coach"]["id_m_formation"].AsInt;
				string _Formation = N["coach"]["formation"];
				string _dat = string.Empty;

				// The bonus is shown in full when the on-screen formation equals the coach's
				// formation, and at half otherwise; attack 10 with a mismatch gives "ATK +5 ".
				// Stats of zero or below are omitted.
				if (formation.text == _Formation) {
					if (_Attack > 0) {
						_dat += "ATK +" + (_Attack * 1) + " ";
					}

					if (_Deff > 0) {
						_dat += "DEF +" + (_Deff * 1) + " ";
					}

					if (_Skill > 0) {
						_dat += "SKL +" + (_Skill * 1) + " ";
					}

					if (_Strength > 0) {
						_dat += "STR +" + (_Strength * 1) + " ";
					}

					if (_Speed > 0) {
						_dat += "SPD +" + (_Speed * 1) + " ";
					}

					_CoachData.text = _dat;
				} else {
					if (_Attack > 0) {
						_dat += "ATK +" + (_Attack * 0.5f) + " ";
					}

					if (_Deff > 0) {
						_dat += "DEF +" + (_Deff * 0.5f) + " ";
					}

					if (_Skill > 0) {
						_dat += "SKL +" + (_Skill * 0.5f) + " ";
					}

					if (_Strength > 0) {
						_dat += "STR +" + (_Strength * 0.5f) + " ";
					}

					if (_Speed > 0) {
						_dat += "SPD +" + (_Speed * 0.5f) + " ";
					}

					_CoachData.text = _dat;
				}

				PlayerPrefs.SetString("coach",coachpic);
				PlayerPrefs.SetString("coachid",_IDCoach.ToString());
				// getdatapref finds the coach key just set above. If the image loads, it replaces
				// the text built here with the singleton's coach data. If the file read throws,
				// that text stays.
				getdatapref();	
			}
			// Set by reset, so the scene reloads only at the end of the reset chain, after the
			// coach has been fetched again.
			if(reset_stat){
				reset_stat = false;
				SceneManager.LoadScene("11.MyTeam");
			}
		} else {
			Debug.Log("WWW Error: "+ www.error);
		}    
		yield return null;
	}

	/// <summary>
	/// Posts the formation, coach, power-up and eleven player ids, taking the ids from prefs rather
	/// than from the playerid fields. A missing playerid key is sent as an empty string.
	/// </summary>
	IEnumerator PostPlayer(){
		
		string url = "http://game-server.example/lineup/Post_lineupteam/post";

		selectedplayer.Clear();
		for (int q = 1; q <= 11; q++) {
			selectedplayer.Add(PlayerPrefs.GetString("playerid" + q));
		}

		// Taken again from prefs so that the "1" written by reset is what gets sent.
		coachid = PlayerPrefs.GetString("coachid");

		WWWForm form = new WWWForm();
		form.AddField("id_user", PlayerPrefs.GetString("id_user"));
		form.AddField("id_m_formation", id_m_formation);
		form.AddField("id_card_coach", coachid);
		form.AddField("id_card_powerup", powerid);

		// The same field name is repeated eleven times so the server receives the ids as an array
		// in slot order 1 to 11.
		for (int i=0; i<11; i++){
			form.AddField("id_card_player[]", selectedplayer[i]);
		}

		WWW www = new WWW (url, form);
		StartCoroutine(WaitForRequest2(www));
		yield return null;
	}

	/// <summary>
	/// CollectionManager's flags are static, so they stay set after the scene change, where the
	/// collection screen can read which pick was requested.
	/// </summary>
	public void choosecoach(){
		CollectionManager.choosecoach = true;
		go.PindahScene ("4.MyCollection");
	}

	public void choosepweorup(){
		CollectionManager.choosepower = true;
		go.PindahScene ("4.MyCollection");
	}

	/// <summary>
	/// Each chooseplayer method differs only in the slot number, 1 to 11, that is handed to the
	/// collection screen.
	/// </summary>
	public void chooseplayer1(){
		CollectionManager.chooseplayer = true;
		CollectionManager.playerplace = 1;
		go.PindahScene ("4.MyCollection");
	}

	public void chooseplayer2(){
		CollectionManager.chooseplayer = true;
		CollectionManager.playerplace = 2;
		go.PindahScene ("4.MyCollection");
	}

	public void chooseplayer3(){
		CollectionManager.chooseplayer = true;
		CollectionManager.playerplace = 3;
		go.PindahScene ("4.MyCollection");
	}

	public void chooseplayer4(){
		CollectionManager.chooseplayer = true;
		CollectionManager.playerplace = 4;
		go.PindahScene ("4.MyCollection");
	}

	public void chooseplayer5(){
		CollectionManager.chooseplayer = true;
		CollectionManager.playerplace = 5;
		go.PindahScene ("4.MyCollection");
	}

	public void chooseplayer6(){
		CollectionManager.chooseplayer = true;
		CollectionManager.playerplace = 6;
		go.PindahScene ("4.MyCollection");
	}

	public void chooseplayer7(){
		CollectionManager.chooseplayer = true;
		CollectionManager.playerplace = 7;
		go.PindahScene ("4.MyCollection");
	}

	public void chooseplayer8(){
		CollectionManager.chooseplayer = true;
		CollectionManager.playerplace = 8;
		go.PindahScene ("4.MyCollection");
	}

	public void chooseplayer9(){
		CollectionManager.chooseplayer = true;
		CollectionManager.playerplace = 9;
		go.PindahScene ("4.MyCollection");
	}

	public void chooseplayer10(){
		CollectionManager.chooseplayer = true;
		CollectionManager.playerplace = 10;
		go.PindahScene ("4.MyCollection");
	}

	public void chooseplayer11(){
		CollectionManager.chooseplayer = true;
		CollectionManager.playerplace = 11;
		go.PindahScene ("4.MyCollection");
	}

	/// <summary>
	/// Setting getlist to "0" makes the next Start of this screen fetch the lineup from the server
	/// instead of relying on the cached prefs.
	/// </summary>
	public void submit(){
		PlayerPrefs.SetString("getlist","0");
		// Maps the five formation labels to ids "1" to "5". Any other label leaves id_m_formation
		// unchanged from its previous value.
		if(formation.text == "4-4-2"){
			id_m_formation = "1";
		} else if(formation.text == "3-5-2"){
			id_m_formation = "2";
		} else if(formation.text == "4-5-1"){
			id_m_formation = "3";
		} else if(formation.text == "5-3-2"){
			id_m_formation = "4";
		} else if(formation.text == "4-3-3"){
			id_m_formation = "5";
		}
		StartCoroutine (PostPlayer ());
		// Hides the submit button, which Start shows again only on the cached-prefs path.
		submits.SetActive (false);
	}

	/// <summary>
	/// Raised by reset and cleared by getCoach just before it reloads the scene.
	/// </summary>
	public bool reset_stat;

	/// <summary>
	/// Clears the cached coach and power-up, restores default player and coach ids, posts them, and
	/// arms the refetch-and-reload chain through the first and reset_stat flags. The powerid field
	/// itself is not cleared here, so the post still sends its current value.
	/// </summary>
	public void reset(){
		reset_stat = true;
		PlayerPrefs.DeleteKey ("power");
		PlayerPrefs.DeleteKey("powername");
		PlayerPrefs.DeleteKey("powerid");
		PlayerPrefs.DeleteKey("coach");
		PlayerPrefs.DeleteKey("coachname");
		PlayerPrefs.DeleteKey("coachid");
		PlayerPrefs.SetString("getlist","0");
		PlayerPrefs.SetString("first","0");
		PlayerPrefs.SetString("formation","1");
		// String concatenation gives "500001" to "500009" for slots 1 to 9.
		for(int i = 1; i <= 9; i++){
			PlayerPrefs.SetString("playerid"+i,"50000"+i);
		}
		// With two-digit slots the prefix is one zero shorter, giving "500010" and "500011", so
		// all eleven ids have six characters.
		for(int i = 10; i <= 11; i++){
			PlayerPrefs.SetString("playerid"+i,"5000"+i);
		}
		PlayerPrefs.SetString("coachid","1");
		StartCoroutine (PostPlayer ());
	}

	/// <summary>
	/// Filled from prefs by getdatapref. When the key is absent it is set to an empty string, which
	/// PostPlayer then sends.
	/// </summary>
	public string powerid;
	public string coachid;

	/// <summary>
	/// Writes the fetched lineup into prefs, then loads every cached image and label into the UI. A
	/// missing key skips its widget, and a failed file read or decode is printed and skipped, so
	/// one bad picture does not stop the others.
	/// </summary>
	public void getdatapref(){
		// Uses the same slash-and-four-characters trimming as the coach picture, and writes entry
		// a to slot a+1.
		for (int a = 0; a < z; a++) {
			int startIndex = pic [a].LastIndexOf ('/') + 1;
			int newlength = pic [a].Length - startIndex - 4;
			PlayerPrefs.SetString ("playerpic" + (a + 1), "/mycollection/" + pic [a].Substring (startIndex, newlength) + ".jpg");
			PlayerPrefs.SetString ("playerid" + (a + 1), id_card_player [a]);
		}
		if(PlayerPrefs.HasKey("power")){
			try {
				byte[] FileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + PlayerPrefs.GetString("power"));
				Texture2D Tex2D;
				Tex2D = new Texture2D(8, 8);
				Tex2D.LoadImage(FileData);
				imgpower.texture = Tex2D;
			} catch (Exception e) {
				print ("bukan error "+e);
			}
		}

		if (PlayerPrefs.HasKey ("powername")) {
			powername.text = PlayerPrefs.GetString ("powername");
		}
		if (PlayerPrefs.HasKey ("powerid")) {
			powerid = PlayerPrefs.GetString ("powerid");
		} else {
			powerid = string.Empty;
		}
		// When no coach id is cached, the default "1" is stored in prefs, but the coachid field
		// keeps its previous value.
		if (PlayerPrefs.HasKey ("coachid")) {
			coachid = PlayerPrefs.GetString ("coachid");
		} else {
			PlayerPrefs.SetString ("coachid", "1");
		}
		if(PlayerPrefs.HasKey("coach")){
			try {
				byte[] FileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + PlayerPrefs.GetString("coach"));
				Texture2D Tex2D;
				Tex2D = new Texture2D(8, 8);
				Tex2D.LoadImage(FileData);
				imgcoach.texture = Tex2D;
				// The singleton decides whether the coach's formation matches and formats the
				// bonus text. The multipliers 1 and 0.5 are the same as the ones getCoach uses.
				if (DramelioSystemSingleton.Instance.CheckCoachFormation (formation.text)) {
					_CoachData.text = DramelioSystemSingleton.Instance.GetCoachData (1);
				} else {
					_CoachData.text = DramelioSystemSingleton.Instance.GetCoachData (0.5f);
				}
			} catch (Exception e) {
				print ("bukan error "+e);
			}
		}
		if (PlayerPrefs.HasKey ("coachname")) {
			coachname.text = PlayerPrefs.GetString ("coachname");
		}
		// The eleven blocks below are identical apart from the slot number. Each copies the cached
		// path and id into its fields and loads the picture into the matching RawImage.
		if (PlayerPrefs.HasKey ("playerpic1")) {
			playerpic1 = PlayerPrefs.GetString ("playerpic1");
			playerid1 = PlayerPrefs.GetString ("playerid1");
			try {
				byte[] FileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + playerpic1);
				Texture2D Tex2D;
				// LoadImage replaces the 8x8 placeholder size with the decoded image's own size.
				Tex2D = new Texture2D(8, 8);
				Tex2D.LoadImage(FileData);
				imgplayer1.texture = Tex2D;
			} catch (Exception e) {
				print ("error " + e);
			}
		}
		if (PlayerPrefs.HasKey ("playerpic2")) {
			playerpic2 = PlayerPrefs.GetString ("playerpic2");
			playerid2 = PlayerPrefs.GetString ("playerid2");
			try {
				byte[] FileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + playerpic2);
				Texture2D Tex2D;
				Tex2D = new Texture2D(8, 8);
				Tex2D.LoadImage(FileData);
				imgplayer2.texture = Tex2D;
			} catch (Exception e) {
				print ("error " + e);
			}
		}
		if (PlayerPrefs.HasKey ("playerpic3")) {
			playerpic3 = PlayerPrefs.GetString ("playerpic3");
			playerid3 = PlayerPrefs.GetString ("playerid3");
			try {
				byte[] FileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + playerpic3);
				Texture2D Tex2D;
				Tex2D = new Texture2D(8, 8);
				Tex2D.LoadImage(FileData);
				imgplayer3.texture = Tex2D;
			} catch (Exception e) {
				print ("error " + e);
			}
		}
		if (PlayerPrefs.HasKey ("playerpic4")) {
			playerpic4 = PlayerPrefs.GetString ("playerpic4");
			playerid4 = PlayerPrefs.GetString ("playerid4");
			try {
				byte[] FileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + playerpic4);
				Texture2D Tex2D;
				Tex2D = new Texture2D(8, 8);
				Tex2D.LoadImage(FileData);
				imgplayer4.texture = Tex2D;
			} catch (Exception e) {
				print ("error " + e);
			}
		}
		if (PlayerPrefs.HasKey ("playerpic5")) {
			playerpic5 = PlayerPrefs.GetString ("playerpic5");
			playerid5 = PlayerPrefs.GetString ("playerid5");
			try {
				byte[] FileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + playerpic5);
				Texture2D Tex2D;
				Tex2D = new Texture2D(8, 8);
				Tex2D.LoadImage(FileData);
				imgplayer5.texture = Tex2D;
			} catch (Exception e) {
				print ("error " + e);
			}
		}
		if (PlayerPrefs.HasKey ("playerpic6")) {
			playerpic6 = PlayerPrefs.GetString ("playerpic6");
			playerid6 = PlayerPrefs.GetString ("playerid6");
			try {
				byte[] FileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + playerpic6);
				Texture2D Tex2D;
				Tex2D = new Texture2D(8, 8);
				Tex2D.LoadImage(FileData);
				imgplayer6.texture = Tex2D;
			} catch (Exception e) {
				print ("error " + e);
			}
		}
		if (PlayerPrefs.HasKey ("playerpic7")) {
			playerpic7 = PlayerPrefs.GetString ("playerpic7");
			playerid7 = PlayerPrefs.GetString ("playerid7");
			try {
				byte[] FileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + playerpic7);
				Texture2D Tex2D;
				Tex2D = new Texture2D(8, 8);
				Tex2D.LoadImage(FileData);
				imgplayer7.texture = Tex2D;
			} catch (Exception e) {
				print ("error " + e);
			}
		}
		if (PlayerPrefs.HasKey ("playerpic8")) {
			playerpic8 = PlayerPrefs.GetString ("playerpic8");
			playerid8 = PlayerPrefs.GetString ("playerid8");
			try {
				byte[] FileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + playerpic8);
				Texture2D Tex2D;
				Tex2D = new Texture2D(8, 8);
				Tex2D.LoadImage(FileData);
				imgplayer8.texture = Tex2D;
			} catch (Exception e) {
				print ("error " + e);
			}
		}
		if (PlayerPrefs.HasKey ("playerpic9")) {
			playerpic9 = PlayerPrefs.GetString ("playerpic9");
			playerid9 = PlayerPrefs.GetString ("playerid9");
			try {
				byte[] FileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + playerpic9);
				Texture2D Tex2D;
				Tex2D = new Texture2D(8, 8);
				Tex2D.LoadImage(FileData);
				imgplayer9.texture = Tex2D;
			} catch (Exception e) {
				print ("error " + e);
			}
		}
		if (PlayerPrefs.HasKey ("playerpic10")) {
			playerpic10 = PlayerPrefs.GetString ("playerpic10");
			playerid10 = PlayerPrefs.GetString ("playerid10");
			try {
				byte[] FileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + playerpic10);
				Texture2D Tex2D;
				Tex2D = new Texture2D(8, 8);
				Tex2D.LoadImage(FileData);
				imgplayer10.texture = Tex2D;
			} catch (Exception e) {
				print ("error " + e);
			}
		}
		if (PlayerPrefs.HasKey ("playerpic11")) {
			playerpic11 = PlayerPrefs.GetString ("playerpic11");
			playerid11 = PlayerPrefs.GetString ("playerid11");
			try {
				byte[] FileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + playerpic11);
				Texture2D Tex2D;
				Tex2D = new Texture2D(8, 8);
				Tex2D.LoadImage(FileData);
				imgplayer11.texture = Tex2D;
			} catch (Exception e) {
				print ("error " + e);
			}
		}
	}

	/// <summary>
	/// Refreshes the coach bonus text, using the singleton's data, for whatever formation label is
	/// current.
	/// </summary>
	public void ChangeDataCoach(){
		if (DramelioSystemSingleton.Instance.CheckCoachFormation (formation.text)) {
			_CoachData.text = DramelioSystemSingleton.Instance.GetCoachData (1);
		} else {
			_CoachData.text = DramelioSystemSingleton.Instance.GetCoachData (0.5f);
		}
	}

	public GameObject coach;
	public GameObject power;

	/// <summary>
	/// coachbut and powerbut switch between the coach panel and the power-up panel, so that one of
	/// them is visible at a time.
	/// </summary>
	public void coachbut(){
		coach.SetActive (true);
		power.SetActive (false);
	}
	public void powerbut(){
		coach.SetActive (false);
		power.SetActive (true);
	}
}
