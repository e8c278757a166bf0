/*
 * Loads the user's card collection (players, coaches, buildings and power-ups) from four web
 * endpoints, keeps each card kind as a set of parallel string lists, and runs the collection
 * screen: switching tabs, showing detail panels, deleting cards and placing a chosen card into a
 * team slot. The four fetches run as a chain. Each SendRequest method posts the user id and hands
 * the WWW to a matching WaitForRequest coroutine, which parses the JSON and then starts the next
 * SendRequest whether or not its own request failed. The last one hides the loading overlay. A
 * detail method must run before the add or delete methods, because it stores the selected card's
 * id, picture path and name in private fields that those methods read. Adding a card writes
 * PlayerPrefs keys and then asks `go` to change scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using System.IO;
using UnityEngine.SceneManagement;

public class CollectionManager : MonoBehaviour {

	//cek player,building dan coach udah ada di team atau belum
	public bool buildcekstat;
	/// <summary>
	/// Filled by addbuilding with building names read from PlayerPrefs keys building1 to building7.
	/// buildcekstat holds the result of the duplicate check against them.
	/// </summary>
	public List<string> buildcek;
	/// <summary>
	/// Filled by addplayer with ids read from PlayerPrefs keys playerid1 to playerid11.
	/// playercekstat becomes true when the selected player passed the check and may be moved.
	/// </summary>
	public bool playercekstat;
	public List<string> playercek;

	public Changescene go;
	public GameObject loading;

	/// <summary>
	/// Static so they can be set before this scene loads. Start reads each true flag once and
	/// resets it to false, so it affects only that one load. buildplace and playerplace are the
	/// slot numbers appended to the PlayerPrefs keys that addbuilding and pindahplayer write.
	/// </summary>
	public static bool choosebuilding;
	public static int buildplace;
	public static bool chooseplayer;
	public static int playerplace;
	public static bool choosecoach;
	public static bool choosepower;

	/// <summary>
	/// Counts of the "player" and "training" arrays in the last player response.
	/// WaitForRequestplayer overwrites them too.
	/// </summary>
	public int z;
	public bool statusgetplayer ;
	/// <summary>
	/// Entry counts and success flags for the other three fetches. A flag is set only when its
	/// request returned without error.
	/// </summary>
	public int jml_coach ;
	public bool statusgetcoach ;
	public int jml_building ;
	public bool statusgetbuilding;
	public int jml_power ;
	public bool statusgetpower;
	public GameObject playerlist,coachlist,buildinglist,powerlist;
	public Button playerbutton,coachbutton,buildingbutton,powerbutton;
	public Text menu1,menu2,menu3,menu4;
	public Image icon1,icon2,icon3,icon4;
	/// <summary>
	/// Colour for the inactive tabs, parsed from a hex string in Start.
	/// </summary>
	Color mycolor;
	public Sprite bg1,bg2;

	public GameObject blur;
	public GameObject paneldetail;
	public GameObject panelcoachdetail;
	public GameObject panelbuildingdetail;
	public GameObject panelpowerdetail;
	public Text nameval;
	public Text posval;
	public Text attackval;
	public Text speedval;
	public Text skillval;
	public Text defendval;
	public Text strengthval;
	public Text overallval;

	public Text cnameval;
	public Text cval;
	public Text cformation;

	public Text bnameval;
	public Text bval;
	public Text capacityval;
	public Text bduration;

	public Text pnameval;
	public Text pval;
	public Text pused;

	//detail card
	public RawImage img2 ;
	public RawImage imgcoach;
	public RawImage imgbuilding;
	public RawImage imgpower;

	/// <summary>
	/// Parallel lists: index a in every list comes from entry a of the "player" array, appended in
	/// response order. The detail methods read all of them with one index i, so the lists must stay
	/// the same length.
	/// </summary>
	public List<string> id_card_player;
	public List<string> code;
	public List<string> id_user;
	public List<string> id_m_position;
	public List<string> name;
	public List<string> number;
	public List<string> pic ;
	public List<string> attack;
	public List<string> speed;
	public List<string> skill;
	public List<string> defend;
	public List<string> strength;
	public List<string> type;
	public List<string> status;
	public List<string> blocked;
	public List<string> position;
	public List<string> overall;
	public List<string> train;
	/// <summary>
	/// Copied from train[i] by detailbut1. addplayer allows adding only when it equals "no".
	/// </summary>
	public string trainstat ;

	/// <summary>
	/// Coach lists, index-aligned the same way and filled by WaitForRequest2.
	/// </summary>
	public List<string> id_card_coach;
	public List<string> ccode;
	public List<string> cid_user;
	public List<string> id_m_formation;
	public List<string> cname;
	public List<string> cpic ;
	public List<string> cattack;
	public List<string> cspeed;
	public List<string> cskill;
	public List<string> cdefend;
	public List<string> cstrength;
	public List<string> cstatus;
	public List<string> ctype;
	public List<string> formation;
	
	/// <summary>
	/// Building lists, filled by WaitForRequest3.
	/// </summary>
	public List<string> id_card_building;
	public List<string> bcode;
	public List<string> bid_user;
	public List<string> bname;
	public List<string> bpic;
	public List<string> battack;
	public List<string> bspeed;
	public List<string> bskill;
	public List<string> bdefend;
	public List<string> bstrength;
	public List<string> capacity;
	public List<string> duration;
	public List<string> btype;
	public List<string> bstatus;

	/// <summary>
	/// Power-up lists, filled by WaitForRequest4.
	/// </summary>
	public List<string> id_powerup_card ;
	public List<string> pcode ;
	public List<string> pid_user ;
	public List<string> pname ;
	public List<string> ppic ;
	public List<string> pattack ;
	public List<string> pspeed ;
	public List<string> pskill ;
	public List<string> pdefend ;
	public List<string> pstrength ;

	public GameObject add;
	/// <summary>
	/// Set by detailbuildingbut and posted by DelBuilding.
	/// </summary>
	private string buildingid;

	public GameObject addbutcoach;
	/// <summary>
	/// Set by detailcoachbut1 and read by DelCoach and pindahcoach.
	/// </summary>
	private string coachpic;
	private string coachname;
	private string coachid;

	public GameObject addbutpower;
	/// <summary>
	/// Set by detailpowerbut and read by DelPower and pindahpower.
	/// </summary>
	private string powerpic;
	private string powername;
	private string powerid;

	public GameObject addbutplayer;
	/// <summary>
	/// Set by detailbut1 and read by DelPlayer, addplayer and pindahplayer.
	/// </summary>
	private string playerpic;
	private string playerid;

	public GameObject msg;
	public Text msgtxt;
	private string id_user_;

	public GameObject delbut ;
	public GameObject delbut_coach ;
	public int y;
	/// <summary>
	/// Filled from the "training" array. Index a of these three lists describes one training entry:
	/// a player card id, a building card id and a finish time.
	/// </summary>
	public List<string> id_card_player2 ;
	public List<string> id_card_building2 ;
	public List<string> train_time ;

	
	/// <summary>
	/// Starts the collection fetch chain and applies any pending "choose" flag, so the screen opens
	/// on the right tab with the right add button shown.
	/// </summary>
	void Start () {
		if (PlayerPrefs.HasKey("id_user"))
		{
			id_user_=PlayerPrefs.GetString("id_user");
		}
		else{
			// When no id is stored, the fallback is "1". The request methods still read id_user
			// straight from PlayerPrefs.
			id_user_="1";
		}
		mycolor = new Color();
		// If parsing fails, mycolor is left as the default colour.
		ColorUtility.TryParseHtmlString("#44454CFF", out mycolor );


		loading.SetActive(true);
		LeanTween.scale(loading,new Vector3(1f,1f,1f),0.5f).setEase(LeanTweenType.easeOutElastic).setDelay(0.1f);

		// Starts in the background, so the flag handling below runs before any data arrives.
		StartCoroutine (SendRequest());

		// A building slot was picked elsewhere: open the building tab and show the add button that
		// calls addbuilding.
		if (choosebuilding) {
			choosebuilding = false;
			buildingbut ();
			add.SetActive (true);
			print ("" + buildplace + "");
		}

		// Only the add button changes here. The player tab stays whatever the scene shows by
		// default.
		if (chooseplayer) {
			chooseplayer = false;
			addbutplayer.SetActive (true);
		}

		if (choosecoach) {
			choosecoach = false;
			addbutcoach.SetActive (true);
			coachbut ();
		}

		if (choosepower) {
			choosepower = false;
			addbutpower.SetActive (true);
			powerbut ();
		}
	}
	/// <summary>
	/// Waits for the player request to finish. On success it fills the player and training lists.
	/// Either way it then starts the coach request, so a failed player fetch does not stop the rest
	/// of the chain.
	/// </summary>
	IEnumerator WaitForRequest (WWW www)
	{
		// check for errors
		yield return www;
		
		if (www.error == null)
		{
			Debug.Log ("WWW Ok!: " + www.text);

			var N = JSON.Parse (www.text);

			// If a key is absent from the response, its loop simply adds nothing once the count
			// comes back as zero.
			z=N["player"].Count;
			y=N["training"].Count;
			Debug.Log("y= "+y);

			for (int a = 0; a < z; a++) {
				id_card_player.Add (N ["player"] [a] ["id_card_player"]);
				code.Add(N ["player"] [a] ["code"]);
				id_user.Add(N ["player"] [a] ["id_user"]);
				id_m_position.Add(N ["player"] [a] ["id_m_position"]);
				name.Add(N ["player"] [a] ["name"]);
				number.Add(N ["player"] [a] ["number"]);
				pic.Add(N ["player"] [a] ["pic"]);
				attack.Add(N ["player"] [a] ["attack"]);
				speed.Add(N ["player"] [a] ["speed"]);
				skill.Add(N ["player"] [a] ["skill"]);
				defend.Add(N ["player"] [a] ["defend"]);
				strength.Add(N ["player"] [a] ["strength"]);
				type.Add(N ["player"] [a] ["type"]);
				status.Add(N ["player"] [a] ["status"]);
				blocked.Add(N ["player"] [a] ["blocked"]);
				position.Add(N ["player"] [a] ["position"]);
				overall.Add(N ["player"] [a] ["overall"]);
				train.Add(N ["player"] [a] ["train"]);
			}

			// train_time[0] is logged only inside this check, because the list has an element only
			// when y is above zero.
			if (y != 0) {
				for (int a = 0; a < y; a++) {
					id_card_player2.Add (N ["training"] [a] ["id_card_player"]);
					id_card_building2.Add (N ["training"] [a] ["id_card_building"]);
					train_time.Add (N ["training"] [a] ["time_finish"]);
				}

				Debug.Log("data training: "+train_time[0]);
			}

			// Set only on the success path, so callers can tell a failed fetch from an empty one.
			statusgetplayer = true;
			StartCoroutine (SendRequest2());
		}
		else {
			Debug.Log("WWW Error: "+ www.error);        
			StartCoroutine (SendRequest2());
		} 
	}
	/// <summary>
	/// Second link in the chain: fills the coach lists from the "coach" array, then starts the
	/// building request on either outcome.
	/// </summary>
	IEnumerator WaitForRequest2 (WWW www)
	{
		// check for errors
		yield return www;
		
		if (www.error == null)
		{
			Debug.Log ("WWW Ok!: " + www.text);

			var N = JSON.Parse (www.text);

			jml_coach=N["coach"].Count;
			for (int a = 0; a < jml_coach; a++) {
				id_card_coach.Add (N ["coach"] [a] ["id_card_coach"]);
				ccode.Add(N ["coach"] [a] ["code"]);
				cid_user.Add(N ["coach"] [a] ["id_user"]);
				id_m_formation.Add(N ["coach"] [a] ["id_m_formation"]);
				cname.Add(N ["coach"] [a] ["name"]);
				cpic.Add(N ["coach"] [a] ["pic"]);
				cattack.Add(N ["coach"] [a] ["attack"]);
				cspeed.Add(N ["coach"] [a] ["speed"]);
				cskill.Add(N ["coach"] [a] ["skill"]);
				cdefend.Add(N ["coach"] [a] ["defend"]);
				cstrength.Add(N ["coach"] [a] ["strength"]);
				cstatus.Add(N ["coach"] [a] ["status"]);
				ctype.Add(N ["coach"] [a] ["type"]);
				formation.Add(N ["coach"] [a] ["formation"]);
			}

			statusgetcoach = true;
			StartCoroutine (SendRequest3());
		}
		else {
			Debug.Log("WWW Error: "+ www.error);        
			StartCoroutine (SendRequest3());
		} 
	}
	/// <summary>
	/// Third link: fills the building lists, including capacity and duration, then starts the
	/// power-up request on either outcome.
	/// </summary>
	IEnumerator WaitForRequest3 (WWW www)
	{
		// check for errors
		yield return www;
		
		if (www.error == null)
		{
			Debug.Log ("WWW Ok!: " + www.text);

			var N = JSON.Parse (www.text);

			jml_building=N["building"].Count;
			for (int a = 0; a < jml_building; a++) {
				id_card_building.Add (N ["building"] [a] ["id_card_building"]);
				bcode.Add(N ["building"] [a] ["code"]);
				bid_user.Add(N ["building"] [a] ["id_user"]);
				bname.Add(N ["building"] [a] ["name"]);
				bpic.Add(N ["building"] [a] ["pic"]);
				battack.Add(N ["building"] [a] ["attack"]);
				bspeed.Add(N ["building"] [a] ["speed"]);
				bskill.Add(N ["building"] [a] ["skill"]);
				bdefend.Add(N ["building"] [a] ["defend"]);
				bstrength.Add(N ["building"] [a] ["strength"]);
				bstatus.Add(N ["building"] [a] ["status"]);
				btype.Add(N ["building"] [a] ["type"]);
				capacity.Add(N ["building"] [a] ["capacity"]);
				duration.Add(N ["building"] [a] ["duration"]);
			}

			statusgetbuilding = true;
			StartCoroutine (SendRequest4());
		}
		else {
			Debug.Log("WWW Error: "+ www.error);        
			StartCoroutine (SendRequest4());
		} 
	}

	/// <summary>
	/// Last link: fills the power-up lists. On both success and error it hides the blur and loading
	/// overlay shown since Start.
	/// </summary>
	IEnumerator WaitForRequest4 (WWW www)
	{
		// check for errors
		yield return www;
		
		if (www.error == null)
		{
			Debug.Log ("WWW Ok!: " + www.text);

			var N = JSON.Parse (www.text);

			jml_power=N["powerup"].Count;
			for (int a = 0; a < jml_power; a++) {
				id_powerup_card.Add (N ["powerup"] [a] ["id_powerup_card"]);
				pcode.Add(N ["powerup"] [a] ["code"]);
				pid_user.Add(N ["powerup"] [a] ["id_user"]);
				pname.Add(N ["powerup"] [a] ["name"]);
				ppic.Add(N ["powerup"] [a] ["pic"]);
				pattack.Add(N ["powerup"] [a] ["attack"]);
				pspeed.Add(N ["powerup"] [a] ["speed"]);
				pskill.Add(N ["powerup"] [a] ["skill"]);
				pdefend.Add(N ["powerup"] [a] ["defend"]);
				pstrength.Add(N ["powerup"] [a] ["strength"]);

			}

			statusgetpower = true;
			blur.SetActive (false);
			loading.SetActive (false);
		}
		else {
			Debug.Log("WWW Error: "+ www.error);        
			blur.SetActive (false);
			loading.SetActive (false);
		} 
	}
	/// <summary>
	/// Posts the stored user id and passes the pending WWW to WaitForRequest without waiting. The
	/// final yield only makes this method a coroutine; the waiting happens in WaitForRequest.
	/// </summary>
	IEnumerator SendRequest()
	{
		string url = "http://cards.example/dramelio/Get_myplayer/get";
		WWWForm form = new WWWForm ();
		form.AddField ("id_user" ,PlayerPrefs.GetString("id_user"));
		WWW www = new WWW(url,form);
		StartCoroutine(WaitForRequest(www));   

		yield return null;
	}
	IEnumerator SendRequest2()
	{
		string url = "http://cards.example/dramelio/Get_mycoach/get";
		WWWForm form = new WWWForm ();
		form.AddField ("id_user" ,PlayerPrefs.GetString("id_user"));
		WWW www = new WWW(url,form);
		StartCoroutine(WaitForRequest2(www));   
		
		yield return null;
	}
	IEnumerator SendRequest3()
	{
		string url = "http://cards.example/dramelio/Get_mybuilding/get";
		WWWForm form = new WWWForm ();
		form.AddField ("id_user" ,PlayerPrefs.GetString("id_user"));
		WWW www = new WWW(url,form);
		StartCoroutine(WaitForRequest3(www));   
		
		yield return null;
	}

	IEnumerator SendRequest4()
	{
		string url = "http://cards.example/dramelio/Get_mypowerup/get";
		WWWForm form = new WWWForm ();
		form.AddField ("id_user" ,PlayerPrefs.GetString("id_user"));
		WWW www = new WWW(url,form);
		StartCoroutine(WaitForRequest4(www));   
		
		yield return null;
	}

	/// <summary>
	/// Deletes the card whose id detailbut1 stored in playerid. On success it reloads the
	/// collection scene, so every list is fetched again from scratch instead of being edited in
	/// place. On error it only hides the overlay.
	/// </summary>
	IEnumerator DelPlayer()
	{
		blur.SetActive (true);
		loading.SetActive (true);

		string url = "http://cards.example/dramelio/post_del_mycard/player/";
		WWWForm form = new WWWForm ();
		form.AddField ("id_card_player" ,playerid);
		WWW www = new WWW(url,form);
		yield return www;

		if (www.error == null)
		{
			Debug.Log ("WWW Ok!: " + www.text);
			
			var N = JSON.Parse (www.text);

			blur.SetActive (false);
			loading.SetActive (false);

			SceneManager.LoadScene ("4.MyCollection");

		}
		else {
			Debug.Log("WWW Error: "+ www.error);        
			blur.SetActive (false);
			loading.SetActive (false);
		} 
	}

	/// <summary>
	/// Same flow as DelPlayer, using buildingid from detailbuildingbut.
	/// </summary>
	IEnumerator DelBuilding()
	{
		blur.SetActive (true);
		loading.SetActive (true);
		
		string url = "http://cards.example/dramelio/post_del_mycard/building/";
		WWWForm form = new WWWForm ();
		form.AddField ("id_card_building" ,buildingid);
		WWW www = new WWW(url,form);
		yield return www;

		if (www.error == null)
		{
			Debug.Log ("WWW Ok!: " + www.text);
			
			var N = JSON.Parse (www.text);

			blur.SetActive (false);
			loading.SetActive (false);

			SceneManager.LoadScene ("4.MyCollection");
			
		}
		else {
			Debug.Log("WWW Error: "+ www.error);        
			blur.SetActive (false);
			loading.SetActive (false);
		} 
	}

	/// <summary>
	/// Same flow, using coachid from detailcoachbut1.
	/// </summary>
	IEnumerator DelCoach()
	{
		blur.SetActive (true);
		loading.SetActive (true);
		
		string url = "http://cards.example/dramelio/post_del_mycard/coach/";
		WWWForm form = new WWWForm ();
		form.AddField ("id_card_coach" ,coachid);
		WWW www = new WWW(url,form);
		yield return www;
		
		if (www.error == null)
		{
			Debug.Log ("WWW Ok!: " + www.text);
			
			var N = JSON.Parse (www.text);

			blur.SetActive (false);
			loading.SetActive (false);

			SceneManager.LoadScene ("4.MyCollection");
			
		}
		else {
			Debug.Log("WWW Error: "+ www.error);        
			blur.SetActive (false);
			loading.SetActive (false);
		} 
	}

	/// <summary>
	/// Same flow, using powerid from detailpowerbut.
	/// </summary>
	IEnumerator DelPower()
	{
		blur.SetActive (true);
		loading.SetActive (true);
		
		string url = "http://cards.example/dramelio/post_del_mycard/powerup/";
		WWWForm form = new WWWForm ();
		form.AddField ("id_card_powerup" ,powerid);
		WWW www = new WWW(url,form);
		yield return www;
		
		if (www.error == null)
		{
			Debug.Log ("WWW Ok!: " + www.text);
			
			var N = JSON.Parse (www.text);

			blur.SetActive (false);
			loading.SetActive (false);

			SceneManager.LoadScene ("4.MyCollection");
			
		}
		else {
			Debug.Log("WWW Error: "+ www.error);        
			blur.SetActive (false);
			loading.SetActive (false);
		} 
	}

	/// <summary>
	/// Entry point for the delete button. playerid must already be set by detailbut1.
	/// </summary>
	public void delplayer () {
		StartCoroutine (DelPlayer ());
	}

	public void delbuilding () {
		StartCoroutine (DelBuilding ());
	}

	public void delcoach () {
		StartCoroutine (DelCoach ());
	}

	public void delpower () {
		StartCoroutine (DelPower ());
	}

	//button
	public void detailbut1(int i){
		int startIndex = pic[i].LastIndexOf ('/')+1;
		int newlength = pic[i].Length -startIndex-4;

		blur.SetActive (true);
		LeanTween.scale(paneldetail,new Vector3(1f,1f,1f),0.5f).setEase(LeanTweenType.easeOutElastic).setDelay(0.1f);

		// File.ReadAllBytes throws if that jpg is not present in persistentDataPath.
		byte[] fileData = File.ReadAllBytes(Application.persistentDataPath+"/mycollection/" +pic[i].Substring(startIndex,newlength)+".jpg");
		playerpic = "/mycollection/"+pic[i].Substring(startIndex,newlength)+".jpg";
		playerid = id_card_player[i].ToString();
		Debug.Log(""+playerid+"");

		// The delete button is hidden for player ids from 500001 to 500011 inclusive. int.Parse
		// throws if the id is not numeric.
		if (int.Parse(playerid)>= 500001 && int.Parse(playerid)<= 500011){
			delbut.SetActive(false);
		} else {
			delbut.SetActive(true);
		}

		// The 8x8 size is only a starting size; LoadImage replaces it with the decoded image's
		// dimensions.
		Texture2D tex = new Texture2D(8, 8);
		tex.LoadImage(fileData);
		img2.texture = tex;

		nameval.text = name [i].ToString();
		posval.text = position [i].ToString();
		attackval.text = attack[i].ToString();
		speedval.text = speed[i].ToString();
		skillval.text = skill[i].ToString();
		defendval.text = defend[i].ToString();
		strengthval.text = strength[i].ToString();
		overallval.text = overall[i].ToString();
		// Stored for addplayer's training check.
		trainstat = train[i].ToString ();
	}

	/// <summary>
	/// Coach version of detailbut1. It also keeps the name, id and picture path for pindahcoach and
	/// DelCoach.
	/// </summary>
	public void detailcoachbut1(int i){
		int startIndex = cpic[i].LastIndexOf ('/')+1;
		int newlength = cpic[i].Length -startIndex-4;

		blur.SetActive (true);
		LeanTween.scale(panelcoachdetail,new Vector3(1f,1f,1f),0.5f).setEase(LeanTweenType.easeOutElastic).setDelay(0.1f);

		byte[] fileData = File.ReadAllBytes(Application.persistentDataPath+"/mycollection/" +cpic[i].Substring(startIndex,newlength)+".jpg");
		coachpic = "/mycollection/"+cpic[i].Substring(startIndex,newlength)+".jpg";
		Texture2D tex = new Texture2D(8, 8);
		tex.LoadImage(fileData);
		imgcoach.texture = tex;

		cnameval.text = cname [i].ToString();
		coachname = cname [i].ToString();
		cformation.text = formation [i].ToString();
		coachid = id_card_coach [i].ToString();
		// The delete button is hidden only for coach id 1.
		if (int.Parse(coachid) == 1 ){
			delbut_coach.SetActive(false);
		} else {
			delbut_coach.SetActive(true);
		}

		// Builds the bonus line. Each stat above zero adds " +N TAG", and zero or negative stats
		// are left out. For example, attack 3, speed 0 and skill 2 give " +3 ATK +2 SKL".
		// int.Parse throws on non-numeric values.
		int attack = int.Parse(cattack[i].ToString());
		int speed = int.Parse(cspeed[i].ToString());
		int skill = int.Parse(cskill[i].ToString());
		int defend = int.Parse(cdefend[i].ToString());
		int strength = int.Parse(cstrength[i].ToString());
		
		string isi1;
		if (attack > 0){
			isi1 = " +"+attack+" ATK" ;
		} else {
			isi1 = "" ;
		}
		string isi2;
		if (speed > 0){
			isi2 = " +"+speed+" SPD" ;
		} else {
			isi2 = "" ;
		}
		string isi3;
		if (skill > 0){
			isi3 = " +"+skill+" SKL" ;
		} else {
			isi3 = "" ;
		}
		string isi4;
		if (defend > 0){
			isi4 = " +"+defend+" DEF" ;
		} else {
			isi4 = "" ;
		}
		string isi5;
		if (strength > 0){
			isi5 = " +"+strength+" STR" ;
		} else {
			isi5 = "" ;
		}

		// pindahcoach later copies this text into the shared singleton.
		cval.text = isi1 + isi2 + isi3 + isi4 + isi5;
	}

	/// <summary>
	/// Building version of the detail view. It stores only buildingid; addbuilding works from the
	/// displayed name in bnameval instead.
	/// </summary>
	public void detailbuildingbut(int i){
		int startIndex = bpic[i].LastIndexOf ('/')+1;
		int newlength = bpic[i].Length -startIndex-4;

		blur.SetActive (true);
		LeanTween.scale(panelbuildingdetail,new Vector3(1f,1f,1f),0.5f).setEase(LeanTweenType.easeOutElastic).setDelay(0.1f);

		byte[] fileData = File.ReadAllBytes(Application.persistentDataPath+"/mycollection/" +bpic[i].Substring(startIndex,newlength)+".jpg");
		Texture2D tex = new Texture2D(8, 8);
		tex.LoadImage(fileData);
		imgbuilding.texture = tex;

		bnameval.text = bname [i].ToString();
		buildingid = id_card_building [i].ToString();
		bduration.text = duration [i].ToString();
		capacityval.text = capacity [i].ToString();

		int attack = int.Parse(battack[i].ToString());
		int speed = int.Parse(bspeed[i].ToString());
		int skill = int.Parse(bskill[i].ToString());
		int defend = int.Parse(bdefend[i].ToString());
		int strength = int.Parse(bstrength[i].ToString());
		
		string isi1;
		if (attack > 0){
			isi1 = " +"+attack+" ATK" ;
		} else {
			isi1 = "" ;
		}
		string isi2;
		if (speed > 0){
			isi2 = " +"+speed+" SPD" ;
		} else {
			isi2 = "" ;
		}
		string isi3;
		if (skill > 0){
			isi3 = " +"+skill+" SKL" ;
		} else {
			isi3 = "" ;
		}
		string isi4;
		if (defend > 0){
			isi4 = " +"+defend+" DEF" ;
		} else {
			isi4 = "" ;
		}
		string isi5;
		if (strength > 0){
			isi5 = " +"+strength+" STR" ;
		} else {
			isi5 = "" ;
		}

		bval.text = isi1 + isi2 + isi3 + isi4 + isi5;
	}

	/// <summary>
	/// Power-up version of the detail view. The name is taken back from the label, and the used
	/// label is cleared every time.
	/// </summary>
	public void detailpowerbut(int i){
		int startIndex = ppic[i].LastIndexOf ('/')+1;
		int newlength = ppic[i].Length -startIndex-4;

		blur.SetActive (true);
		LeanTween.scale(panelpowerdetail,new Vector3(1f,1f,1f),0.5f).setEase(LeanTweenType.easeOutElastic).setDelay(0.1f);

		byte[] fileData = File.ReadAllBytes(Application.persistentDataPath+"/mycollection/" +ppic[i].Substring(startIndex,newlength)+".jpg");
		powerpic = "/mycollection/"+ppic[i].Substring(startIndex,newlength)+".jpg";
		Texture2D tex = new Texture2D(8, 8);
		tex.LoadImage(fileData);
		imgpower.texture = tex;

		pnameval.text = pname [i].ToString();
		powername = pnameval.text;
		powerid = id_powerup_card [i].ToString();
		pused.text = "" ;

		int attack = int.Parse(pattack[i].ToString());
		int speed = int.Parse(pspeed[i].ToString());
		int skill = int.Parse(pskill[i].ToString());
		int defend = int.Parse(pdefend[i].ToString());
		int strength = int.Parse(pstrength[i].ToString());
		
		string isi1;
		if (attack > 0){
			isi1 = " +"+attack+" ATK" ;
		} else {
			isi1 = "" ;
		}
		string isi2;
		if (speed > 0){
			isi2 = " +"+speed+" SPD" ;
		} else {
			isi2 = "" ;
		}
		string isi3;
		if (skill > 0){
			isi3 = " +"+skill+" SKL" ;
		} else {
			isi3 = "" ;
		}
		string isi4;
		if (defend > 0){
			isi4 = " +"+defend+" DEF" ;
		} else {
			isi4 = "" ;
		}
		string isi5;
		if (strength > 0){
			isi5 = " +"+strength+" STR" ;
		} else {
			isi5 = "" ;
		}

		pval.text = isi1 + isi2 + isi3 + isi4 + isi5;
	}

	//closebut
	public void detailclose(){
		blur.SetActive (false);
		LeanTween.scale(paneldetail,new Vector3(0f,0f,0f),0.25f);
	}
	public void detailcoachclose(){
		blur.SetActive (false);
		LeanTween.scale(panelcoachdetail,new Vector3(0f,0f,0f),0.25f);
	}
	public void detailbuildingclose(){
		blur.SetActive (false);
		LeanTween.scale(panelbuildingdetail,new Vector3(0f,0f,0f),0.25f);
	}
	public void detailpowerclose(){
		blur.SetActive (false);
		LeanTween.scale(panelpowerdetail,new Vector3(0f,0f,0f),0.25f);
	}

	//topbar
	public void playerbut(){

		menu1.color = Color.white;
		menu2.color = mycolor;
		menu3.color = mycolor;
		menu4.color = mycolor;

		icon1.color = Color.white;
		icon2.color = mycolor;
		icon3.color = mycolor;
		icon4.color = mycolor;

		playerbutton.image.sprite = bg1;
		coachbutton.image.sprite = bg2;
		buildingbutton.image.sprite = bg2;
		powerbutton.image.sprite = bg2;

		playerlist.SetActive (true);
		coachlist.SetActive (false);
		buildinglist.SetActive (false);
		powerlist.SetActive (false);
	}
	public void coachbut(){

		menu1.color = mycolor;
		menu2.color = Color.white;
		menu3.color = mycolor;
		menu4.color = mycolor;
		
		icon1.color = mycolor;
		icon2.color = Color.white;
		icon3.color = mycolor;
		icon4.color = mycolor;
		
		coachbutton.image.sprite = bg1;
		playerbutton.image.sprite = bg2;
		buildingbutton.image.sprite = bg2;
		powerbutton.image.sprite = bg2;
		
		playerlist.SetActive (false);
		coachlist.SetActive (true);
		buildinglist.SetActive (false);
		powerlist.SetActive (false);
	}
	public void buildingbut(){

		menu1.color = mycolor;
		menu2.color = mycolor;
		menu3.color = Color.white;
		menu4.color = mycolor;
		
		icon1.color = mycolor;
		icon2.color = mycolor;
		icon3.color = Color.white;
		icon4.color = mycolor;

		buildingbutton.image.sprite = bg1;
		coachbutton.image.sprite = bg2;
		playerbutton.image.sprite = bg2;
		powerbutton.image.sprite = bg2;
		
		playerlist.SetActive (false);
		coachlist.SetActive (false);
		buildinglist.SetActive (true);
		powerlist.SetActive (false);
	}
	public void powerbut(){
		
		menu1.color = mycolor;
		menu2.color = mycolor;
		menu3.color = mycolor;
		menu4.color = Color.white;
		
		icon1.color = mycolor;
		icon2.color = mycolor;
		icon3.color = mycolor;
		icon4.color = Color.white;

		powerbutton.image.sprite = bg1;
		coachbutton.image.sprite = bg2;
		buildingbutton.image.sprite = bg2;
		playerbutton.image.sprite = bg2;

		playerlist.SetActive (false);
		coachlist.SetActive (false);
		buildinglist.SetActive (false);
		powerlist.SetActive (true);
	}


	/// <summary>
	/// Places the displayed building into slot buildplace. First it gathers the building names
	/// already saved in slots 1 to 7, then rejects the building if its name matches one of them.
	/// Buildings are compared by name, not by card id.
	/// </summary>
	public void addbuilding(){


		//cek udah ada apa belum di dalem
		if (PlayerPrefs.HasKey("building1")){
			buildcek.Add(PlayerPrefs.GetString("building1"));
		}
		if (PlayerPrefs.HasKey("building2")){
			buildcek.Add(PlayerPrefs.GetString("building2"));
		}
		if (PlayerPrefs.HasKey("building3")){
			buildcek.Add(PlayerPrefs.GetString("building3"));
		}
		if (PlayerPrefs.HasKey("building4")){
			buildcek.Add(PlayerPrefs.GetString("building4"));
		}
		if (PlayerPrefs.HasKey("building5")){
			buildcek.Add(PlayerPrefs.GetString("building5"));
		}
		if (PlayerPrefs.HasKey("building6")){
			buildcek.Add(PlayerPrefs.GetString("building6"));
		}
		if (PlayerPrefs.HasKey("building7")){
			buildcek.Add(PlayerPrefs.GetString("building7"));
		}


		// The loop breaks on the first match with buildcekstat false. If nothing matches, the last
		// comparison leaves it true. An empty list goes straight to true.
		if (buildcek.Count != 0){
			for (int e = 0; e<buildcek.Count;e++){
				if (buildcek[e]==bnameval.text){
				print ("bangunan sudah ada");
				msgtxt.text = "Building Already Used";
				buildcekstat = false;
				StartCoroutine (msgpopup());
				break;
				} else {
					buildcekstat = true;
				}
			}
		} else {
			buildcekstat = true;
		}

		// The flag is reset before saving, so the next call starts from false.
		if (buildcekstat == true) {
			buildcekstat =false;
			PlayerPrefs.SetString ("building" + buildplace+"",bnameval.text);


			// Records the building and its slot in the shared singleton's BuildingCollection, then
			// moves on to the training scene.
			DramelioSystemSingleton.Instance.BuildingCollection.Add(new DataSystem.buildingCollection(bnameval.text, buildplace));
			go.PindahScene("8.Training");
		}
	}

	/// <summary>
	/// Button entry. detailcoachbut1 must have run first so the coach fields are set.
	/// </summary>
	public void addcoach(){

		StartCoroutine (pindahcoach());

	}
	public void addpower(){

		StartCoroutine (pindahpower());
		
	}
	//add player to team
	public void addplayer(){
		
		
		//cek udah ada apa belum di dalem
		if (PlayerPrefs.HasKey("playerid1")){
			playercek.Add(PlayerPrefs.GetString("playerid1"));
		}
		if (PlayerPrefs.HasKey("playerid2")){
			playercek.Add(PlayerPrefs.GetString("playerid2"));
		}
		if (PlayerPrefs.HasKey("playerid3")){
			playercek.Add(PlayerPrefs.GetString("playerid3"));
		}
		if (PlayerPrefs.HasKey("playerid4")){
			playercek.Add(PlayerPrefs.GetString("playerid4"));
		}
		if (PlayerPrefs.HasKey("playerid5")){
			playercek.Add(PlayerPrefs.GetString("playerid5"));
		}
		if (PlayerPrefs.HasKey("playerid6")){
			playercek.Add(PlayerPrefs.GetString("playerid6"));
		}
		if (PlayerPrefs.HasKey("playerid7")){
			playercek.Add(PlayerPrefs.GetString("playerid7"));
		}
		if (PlayerPrefs.HasKey("playerid8")){
			playercek.Add(PlayerPrefs.GetString("playerid8"));
		}
		if (PlayerPrefs.HasKey("playerid9")){
			playercek.Add(PlayerPrefs.GetString("playerid9"));
		}
		if (PlayerPrefs.HasKey("playerid10")){
			playercek.Add(PlayerPrefs.GetString("playerid10"));
		}
		if (PlayerPrefs.HasKey("playerid11")){
			playercek.Add(PlayerPrefs.GetString("playerid11"));
		}
		Debug.Log("ga jalan");
		if (trainstat == "no") {
			if (playercek.Count != 0) {
				for (int e = 0; e<playercek.Count;e++){
					if (playercek[e]==playerid){
						print ("player sudah ada");
						msgtxt.text = "Player Already Used";
						playercekstat = false;
						StartCoroutine (msgpopup());
						break;
					} else {
						playercekstat = true;
					}
				}
			} else {
				playercekstat = true;
			}
		}
		else {
			msgtxt.text = "Player In Training";
			StartCoroutine (msgpopup());
		}

		if (playercekstat == true) {
			StartCoroutine (pindahplayer());
		}
	}

	/// <summary>
	/// Shows the message panel for one second, then hides it.
	/// </summary>
	IEnumerator msgpopup(){
		msg.SetActive (true);
		yield return new WaitForSeconds(1f);
		msg.SetActive (false);
	}

	/// <summary>
	/// Saves the picture path and id under the slot-numbered keys and sets getlist to "1". It waits
	/// one frame, clears playercekstat so a later addplayer starts fresh, then asks go to switch to
	/// the team scene.
	/// </summary>
	IEnumerator pindahplayer(){
		
		PlayerPrefs.SetString ("playerpic" + playerplace,playerpic);
		PlayerPrefs.SetString ("playerid" + playerplace,playerid);
		PlayerPrefs.SetString ("getlist","1");
		yield return null;
		playercekstat = false;
		go.PindahScene ("11.MyTeam");
	}

	/// <summary>
	/// Saves the coach picture, name and id under fixed keys, since there is a single coach slot.
	/// The bonus text is written to the singleton only after the PindahScene call returns.
	/// </summary>
	IEnumerator pindahcoach(){

		PlayerPrefs.SetString ("coach" ,coachpic);
		PlayerPrefs.SetString ("coachname" ,coachname);
		PlayerPrefs.SetString ("coachid" ,coachid);
		PlayerPrefs.SetString ("getlist","1");

		yield return null;

		go.PindahScene ("11.MyTeam");

		DramelioSystemSingleton.Instance._dataCoach = cval.text;
	}

	/// <summary>
	/// Same as pindahcoach for the single power-up slot, without the singleton update.
	/// </summary>
	IEnumerator pindahpower(){
		
		PlayerPrefs.SetString ("power" ,powerpic);
		PlayerPrefs.SetString ("powername" ,powername);
		PlayerPrefs.SetString ("powerid" ,powerid);
		PlayerPrefs.SetString ("getlist","1");
		
		yield return null;
		
		go.PindahScene ("11.MyTeam");
	}

	/// <summary>
	/// Fetches the player list again, but the response is used only to refresh the train list,
	/// through WaitForRequestplayer.
	/// </summary>
	IEnumerator getplayerreq(){
		string url = "http://cards.example/dramelio/Post_training/get_player";
		WWWForm form = new WWWForm ();
		form.AddField ("id_user", PlayerPrefs.GetString("id_user"));
		WWW www = new WWW(url,form);
		StartCoroutine(WaitForRequestplayer(www));   
		
		yield return null;
	}



	IEnumerator WaitForRequestplayer (WWW www)
	{
		// check for errors
		yield return www;
		
		if (www.error == null)
		{
			Debug.Log ("WWW Ok!: " + www.text);
			
			var N = JSON.Parse (www.text);
			
			z=N["player"].Count;
			y=N["training"].Count;
			// Cleared before refilling, so train[i] again matches entry i of the new response. The
			// other player lists are not touched, and they line up with it only if the server
			// returns players in the same order.
			train.Clear();
			for (int a = 0; a < z; a++) {
				train.Add(N ["player"] [a] ["train"]);
			}
		}
		else {
			Debug.Log("WWW Error: "+ www.error);        
		} 
	}

	/// <summary>
	/// Public entry that starts the training-state refresh.
	/// </summary>
	public void getplayer(){
		StartCoroutine (getplayerreq());	
	}
}
