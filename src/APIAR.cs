/*
 * Posts Unity WWW forms to a web backend and writes the replies into the shared ARManager
 * singleton's data and UI. On Start it picks the user id and fetches that user's username, stamina
 * and coin, then plays an intro animation. AddCode posts a scanned code to one of four URLs chosen
 * by scan type and shows the result in the warning text. Both requests show the loading panel
 * while waiting, and call showErrinternet when the request reports an error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class APIAR : MonoBehaviour {
	private ARManager _ARManager;
	[SerializeField] private string URLDataUser;
	[SerializeField] private string URLAddPlayer;
	[SerializeField] private string URLAddCoach;
	[SerializeField] private string URLAddBuilding;
	[SerializeField] private string URLAddPower;
	// Use this for initialization
	void Start () {
		// Both coroutines read datauser and UI fields from this instance without null checks, so
		// ARManager must already exist when Start runs.
		_ARManager = ARManager.ARManagerInstance();
		APIgetData ();
	}
	
	public void APIgetData(){
		if (PlayerPrefs.HasKey("id_user")) {
			_ARManager.datauser.id_user = PlayerPrefs.GetString("id_user");
		} else {
			// With no stored "id_user" key, requests are sent as user "1".
			_ARManager.datauser.id_user = "1";
		}
		StartCoroutine (getDataUser ());
	}
	IEnumerator getDataUser(){
		yield return new WaitForSeconds(0.5f);
		WWWForm Form = new WWWForm ();
		Form.AddField ("id_user", _ARManager.datauser.id_user);
		WWW savedata = new WWW (URLDataUser,Form);
		_ARManager.panelLoading.SetActive(true);
		yield return savedata;
		_ARManager.panelLoading.SetActive(false);
		// Only a null error counts as a reply; the body is then parsed as JSON and its "pesan"
		// field decides the branch.
		if (savedata.error == null) {
			var N = JSONNode.Parse (savedata.text);
			string pesan = N ["pesan"];
			Debug.Log (pesan);
			if (pesan == "sukses") {
				_ARManager.datauser.username = N ["user"] ["username"];
				_ARManager.datauser.stamina = N ["user"] ["stamina"];
				_ARManager.datauser.coin = N ["user"] ["coin"];
				_ARManager.Txt_stamina.text = _ARManager.datauser.stamina;
				_ARManager.Txt_coin.text = _ARManager.datauser.coin;
				// The intro runs in stages: a 0.3 s wait, a 0.5 s fade of imgBlack to alpha 0, a
				// 0.6 s pause so the fade can finish, then img_scan scales to full size with an
				// overshoot ease.
				yield return new WaitForSeconds(0.3f);
				LeanTween.alpha(_ARManager.imgBlack.GetComponent<RectTransform>(),0,0.5f);
				yield return new WaitForSeconds(0.6f);
				LeanTween.scale(_ARManager.img_scan,new Vector3(1,1,1),0.5f).setEase (LeanTweenType.easeOutBack);
			} else {
				Debug.Log ("pesan error lain");
			}

		} else {
			Debug.Log ("internet connection");
			_ARManager.showErrinternet ();
		}
	}

	public void AddCode(string Code,string typeScan){
		StartCoroutine(AddPlayer(Code,typeScan));
	}
	/// <summary>
	/// Serves all four scan types, matched by exact, case-sensitive comparison of TypeScan.
	/// </summary>
	IEnumerator AddPlayer(string Code,string TypeScan){
		yield return new WaitForSeconds(0.5f);
		WWWForm Form = new WWWForm ();
		Form.AddField ("id_user", _ARManager.datauser.id_user);
		Form.AddField ("code", Code);
		WWW savedata = null;
		if (TypeScan == "player") {
			print ("ini player");
			savedata = new WWW (URLAddPlayer, Form);
		} else if (TypeScan == "powerup") {
			print ("ini power");
			savedata = new WWW (URLAddPower, Form);
		} else if (TypeScan == "building") {
			print ("ini gedung");
			savedata = new WWW (URLAddBuilding, Form);
		} else if (TypeScan == "coach") {
			print ("ini coach");
			savedata = new WWW (URLAddCoach, Form);
		}
		_ARManager.panelLoading.SetActive(true);
		yield return savedata;
		_ARManager.panelLoading.SetActive(false);
		if (savedata.error == null) {
			var N = JSONNode.Parse (savedata.text);
			string pesan = N ["pesan"];
			Debug.Log (pesan);
			if (pesan == "sukses") {
				Debug.Log ("kode berhasil di masukkan");
				// The replies "sukses", "kode salah" and "sudah terdaftar" each set a message; any
				// other reply is only logged and leaves TxtWarning_code unchanged.
				_ARManager.TxtWarning_code.text = "The code generated successfully\nCheck your collection";
			} 
			else if(pesan == "kode salah"){
				Debug.Log ("kode yang di masukkan salah");
				_ARManager.TxtWarning_code.text = "Sorry the code was incorrect.\nPlease double-check the code";
			}
			else if(pesan == "sudah terdaftar"){
				Debug.Log ("kode yang di masukkan sudah pernah digunakan");
				_ARManager.TxtWarning_code.text = "The code has already been redeemed by someone";
			}
			else{
				Debug.Log ("pesan eror lain");
			}

		} else {
			Debug.Log ("internet connection");
			_ARManager.showErrinternet ();
		}
	}

}
