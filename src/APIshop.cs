/*
 * Fills the stamina shop buttons from the server and buys the item behind a pressed button.
 * getDataShop fetches the item list and stores each item's id_shop in id_Shop by position.
 * id_button uses that array to turn a button index into the id that postBuyShop posts along with
 * id_user. A successful buy writes the returned coin and stamina into the header texts and opens
 * the info panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using SimpleJSON;

public class APIshop : MonoBehaviour {

	string id_user;
	/// <summary>
	/// Index i holds the id_shop of the item whose stamina and price fill TxtStamina[i] and
	/// TxtPrice[i]. The array is replaced on each successful list load.
	/// </summary>
	public string[] id_Shop;
	public GameObject panelLoading;
	public erorConnection errConnect;

	[Header("Info")]
	public GameObject panelInfo;
	public Text txtinfo;

	[SerializeField]
	string URLDataShop;
	[SerializeField]
	string URLBuy;

	[Header("Texture")]
	public Text[] TxtStamina;
	public Text[] TxtPrice;

	[Header("UI Header")]
	public APIheader APIHeaderManager;

	void Start () {
		if (PlayerPrefs.HasKey ("id_user")) {
			id_user = PlayerPrefs.GetString ("id_user");
		} else {
			id_user = "1";
		}

		APIgetDataShop ();
	}

	public void APIgetDataShop() {
		StartCoroutine (getDataShop ());
	}

	IEnumerator getDataShop () {
		yield return new WaitForSeconds (0.5f);

		WWW savedata = new WWW(URLDataShop);
		panelLoading.SetActive (true);
		yield return savedata;
		panelLoading.SetActive (false);

		if(savedata.error == null)
		{
			var N = JSON.Parse(savedata.text);
			string pesan = N["pesan"];
			Debug.Log (pesan);
			if (pesan == "sukses") {

				// TxtStamina and TxtPrice need at least as many entries as the reply has items; a
				// reply with three items writes slots 0 to 2.
				int jumlahArray = N  ["player"].AsArray.Count;	
				string[] id_shopp = new string[jumlahArray];
				string[] stamina= new string[jumlahArray];
				string[] price= new string[jumlahArray];

				id_Shop  = new string[jumlahArray];

				for (int i = 0; i < jumlahArray; i++) {
					id_shopp [i] = N ["player"] [i] ["id_shop"];
					stamina [i] = N ["player"] [i] ["stamina"];
					price [i] = N ["player"] [i] ["price"];

					id_Shop [i] = id_shopp [i];

					// A stamina value of "50" shows as "50 STAMINA".
					TxtStamina [i].text = stamina [i] + " STAMINA";
					TxtPrice [i].text = price [i];
				}
			} else {
				Debug.Log ("pesan error lain");
			}
		}
		else
		{
			Debug.Log ("internet connection");
			errConnect.panelConnection (true);
		}
	}

	/// <summary>
	/// The index comes from the pressed button, and id_Shop at that index is the id that gets
	/// posted.
	/// </summary>
	public void id_button(int id_button) {
		StartCoroutine (postBuyShop (id_Shop[id_button]));
	}

	IEnumerator postBuyShop (string id_shop) {
		yield return new WaitForSeconds (0.5f);

		WWWForm Form = new WWWForm();
		Form.AddField("id_user",id_user);
		Form.AddField("id_shop",id_shop);

		WWW savedata = new WWW(URLBuy,Form);
		panelLoading.SetActive (true);
		yield return savedata;
		panelLoading.SetActive (false);

		if(savedata.error == null)
		{
			var N = JSON.Parse(savedata.text);
			string pesan = N["pesan"];
			Debug.Log (pesan);
			if (pesan == "sukses") {

				// The new totals are read from the first entry of hasil.
				string coin  = N ["hasil"][0]["coin"];
				string stamina =N ["hasil"][0]["stamina"];

				APIHeaderManager.TxtCoin.text = coin;
				APIHeaderManager.TxtStamina.text =stamina ;

				yield return  new WaitForSeconds (0.3f);
				txtinfo.text = "Pembelian stamina sukses";
				LeanTween.scale(panelInfo, new Vector3(1f,1f,1f), .5f).setEase(LeanTweenType.easeOutBack);
			} else if (pesan == "koin tidak cukup") {
				txtinfo.text = "Koin tidak cukup";
				LeanTween.scale(panelInfo, new Vector3(1f,1f,1f), .5f).setEase(LeanTweenType.easeOutBack);
			} else {
				Debug.Log ("pesan error lain");
			}
		}
		else
		{
			Debug.Log ("internet connection");
			errConnect.panelConnection (true);
		}
	}
}
