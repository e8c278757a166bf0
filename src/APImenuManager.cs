/*
 * Loads the signed-in user's profile into the menu UI through two chained server requests. Start
 * takes id_user from PlayerPrefs and starts getDataUser, which posts it, fills the header texts,
 * downloads the avatar into a sprite and then calls DetailDataUser. getDetailData posts the same
 * id_user to a second URL and fills the stat texts and the home and away result texts. Each reply
 * must carry pesan equal to "sukses" before any of its fields are read. A network error on either
 * request shows panelErrConnection.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SimpleJSON;

public class APImenuManager : MonoBehaviour {

	/// <summary>
	/// Sent as the form field id_user in both requests. It is set in Start, or comes from the
	/// inspector if APIgetData is called before Start.
	/// </summary>
	public string id_user;

	[SerializeField]
	string URLDataUser;
	[SerializeField]
	string URLDetailDataUser;
	[Header("Texture")]
	public Sprite SpriteUserlogo;
	public string urllogoUser;
	public GameObject logoUser;

	[Header("txt_header")]
	public Text TxtLevel;
	public Text TxtUsername;
	public Text TxtTotalWin;
	public Text TxtTotalLose;
	public Text TxtTotalDraw;

	[Header("txt_detailUser")]
	public Text txt_overall;
	public Text txt_atk;
	public Text txt_def;
	public Text txt_skl;
	public Text txt_spd;
	public Text txt_str;
	public Text txt_grade;
	public Text txt_rate;
	public Text txt_win_away;
	public Text txt_lose_away;
	public Text txt_draw_away;
	public Text txt_win_home;
	public Text txt_lose_home;
	public Text txt_draw_home;

	[Header("err connection")]
	public GameObject panelErrConnection;

	public GameObject loading;

	/// <summary>
	/// With no stored id_user, the requests go out with "1".
	/// </summary>
	void Start () {
		if (PlayerPrefs.HasKey ("id_user")) {
			id_user = PlayerPrefs.GetString ("id_user");
		} else {
			id_user = "1";
		}

		APIgetData ();
	}

	public void APIgetData() {
		StartCoroutine (getDataUser ());
	}

	IEnumerator getDataUser () {
		// The loading overlay is turned off at the end of a successful detail load or on a
		// non-"sukses" reply; a connection error leaves it showing under the error panel.
		loading.SetActive (true);

		yield return new WaitForSeconds (0.5f);

		WWWForm Form = new WWWForm();
		Form.AddField("id_user",id_user);

		// Passing a WWWForm makes this a POST, and the coroutine resumes only once the reply or an
		// error has arrived.
		WWW savedata = new WWW(URLDataUser,Form);
		yield return savedata;

		if(savedata.error == null)
		{
			var N = JSON.Parse(savedata.text);
			string pesan = N["pesan"];
			Debug.Log (pesan);
			if (pesan == "sukses") {

				// In this reply user is an object and result_all is an array whose first entry
				// holds the totals; the detail reply nests user as an array instead.
				urllogoUser = N  ["user"] ["pic"];
				string username = N["user"] ["username"];
				string level = N ["user"] ["level"];
				string totalwin = N  ["result_all"] [0] ["totalwin"];
				string totallose = N  ["result_all"] [0] ["totallose"];
				string totaldraw = N  ["result_all"] [0] ["totaldraw"];	

				TxtUsername.text = username;
				TxtLevel.text = level;
				TxtTotalWin.text = totalwin;
				TxtTotalLose.text = totallose;
				TxtTotalDraw.text = totaldraw;

				WWW wwwTexture_user = new WWW (urllogoUser);
				yield return wwwTexture_user;

				// A failed avatar download keeps the sprite logoUser already had, and the chain
				// still goes on to the detail request.
				if(wwwTexture_user.error == null)
				{
					Texture2D textureuser = wwwTexture_user.texture;
					Rect rec = new Rect(0,0,textureuser.width,textureuser.height);
					// The sprite covers the whole texture with a centred pivot, at 100 pixels per
					// unit.
					SpriteUserlogo = Sprite.Create(textureuser,rec,new Vector2(0.5f,0.5f),100);
					logoUser.GetComponent<Image>().sprite = SpriteUserlogo;
				} 

				yield return  new WaitForSeconds (0.3f);
				// The detail request starts only after a "sukses" header reply, so the detail
				// texts keep their old values when the header load fails.
				DetailDataUser ();
			} else {
				Debug.Log ("pesan error lain");
				loading.SetActive (false);
			}
		}
		else
		{
			// Grows the error panel to full scale over 0.3 s with an overshoot ease.
			LeanTween.scale(panelErrConnection, new Vector3(1f,1f,1f), .3f).setEase(LeanTweenType.easeOutBack);
		}
	}

	public void DetailDataUser() {
		StartCoroutine (getDetailData ());
	}

	IEnumerator getDetailData () {
		yield return new WaitForSeconds (0.5f);

		WWWForm Form = new WWWForm();
		Form.AddField("id_user",id_user);

		WWW savedata = new WWW(URLDetailDataUser,Form);
		yield return savedata;

		if(savedata.error == null)
		{
			var N = JSON.Parse(savedata.text);
			string pesan = N["pesan"];
			Debug.Log ("pesan:" + pesan);
			if (pesan == "sukses") {
				// Each field comes from the first element of user, result_home or result_away.
				string overall = N ["user" ] [0] ["overall"];
				string grade = N["user" ] [0]["grade"];
				string rate = N["user" ] [0]["rate"];
				string attack = N  ["user" ] [0] ["attack"];
				string speed = N  ["user" ] [0] ["speed"];
				string skill = N ["user" ] [0] ["skill"];
				string defend = N["user" ] [0] ["defend"];
				string strength = N ["user" ] [0] ["strength"];
				string winhome = N  ["result_home" ] [0] ["winhome"];
				string drawhome = N  ["result_home" ] [0] ["drawhome"];
				string losehome = N    ["result_home" ] [0] ["losehome"];
				string winaway = N    ["result_away" ] [0] ["winaway"];
				string loseaway = N  ["result_away" ] [0] ["loseaway"];
				string drawaway = N["result_away" ] [0] ["drawaway"];

				// grade and rate are also written to PlayerPrefs, so they can be read later
				// without a new request.
				PlayerPrefs.SetString ("grade", grade);
				PlayerPrefs.SetString ("rate", rate);

				txt_overall.text = overall;
				txt_grade.text = grade;
				txt_rate.text = rate;
				txt_atk.text = attack;
				txt_skl.text = skill;
				txt_spd.text = speed;
				txt_def.text = defend;
				txt_str.text = strength;

				txt_win_home.text = winhome;
				txt_lose_home.text = losehome;
				txt_draw_home.text = drawhome;

				txt_win_away.text = winaway;
				txt_lose_away.text = loseaway;
				txt_draw_away.text = drawaway;

				loading.SetActive (false);

			} else {
				Debug.Log ("pesan error lain");
				loading.SetActive (false);
			}
		}
		else
		{
			LeanTween.scale(panelErrConnection, new Vector3(1f,1f,1f), .3f).setEase(LeanTweenType.easeOutBack);
		}
	}

}
