/*
 * Runs the AR scan screen. On start it picks "player" as the scan type, gets the APIAR component
 * on the same object and plays an intro fade. The type buttons call SetTypeScan, which highlights
 * one button and the header sprite and stores the type in typeScan. The code panel opens and
 * closes through Panel_inputCode, and sumbitCode sends the typed code with that stored type to
 * APIAR. ARManagerInstance gives other scripts an instance found on first use, showErrinternet and
 * HideErrinternet pop the connection error panel in and out, and the flash button toggles the
 * Vuforia camera torch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Vuforia;

/// <summary>
/// Holds the user's fields, each kept as a string, stamina and coin included.
/// </summary>
public class DataUSer {
	public string id_user { get; set; }
	public string username { get; set; }
	public string stamina { get; set; }
	public string coin { get; set; }
}

public class ARManager : MonoBehaviour {

    /// <summary>
    /// Set in Start from the APIAR component on this same GameObject; sumbitCode needs it for every
    /// code it sends.
    /// </summary>
    APIAR APIAR_Manager;
    private static ARManager _instance;


	[Header("User")]
	public Text Txt_stamina;
	public Text Txt_coin;




	public DataUSer datauser = new DataUSer();
	/// <summary>
	/// Scan kind sent with every submitted code; it starts as "player" and changes only through
	/// SetTypeScan.
	/// </summary>
	string typeScan;


	public GameObject buttonAddPlayer;
	public GameObject buttonAddCoach;
	public GameObject buttonAddBuilding;
	public GameObject buttonAddPower;

	public Sprite sprite_BtPlayer_Aktif;
	public Sprite sprite_BtPlayer_NonAktif;
	
	public Sprite sprite_BtCoach_Aktif;
	public Sprite sprite_BtCoach_NonAktif;
	
	public Sprite sprite_BtBuilding_Aktif;
	public Sprite sprite_Btbuilding_NonAktif;

	public Sprite sprite_BtPower_Aktif;
	public Sprite sprite_BtPower_NonAktif;

	public GameObject ImgHeadertypeScan;
	public Sprite sprite_headerPlayer;
	public Sprite sprite_headerCoach;
	public Sprite sprite_headerBuilding;
	public Sprite sprite_headerPower;

	[Header("laoding_err")]
	public GameObject imgBlack;
	public GameObject img_scan;
	public GameObject panelLoading;
	public GameObject PanelInternetErr;


	[Header("Add karakter")]
	public GameObject panelInput;
	public GameObject panelInputCode;
	public InputField inputCode;
	public Text TxtWarning_code;


	[Header("particle")]
	public GameObject particlePower;
	public GameObject particlePlayer;
	public GameObject particleGedung;


	[Header("obj3D Powerup")]
	public GameObject obj3D_powerup;
	public Material materialpowerup;
	public Texture[] texturePowerUp;
	[Header("obj3D building")]
	public GameObject obj3D_building;
	public Material materialbuilding;
	public Texture[] texturebuilding;

	[Header("flash")]
	public GameObject Bt_flash;
	public Sprite  sprite_Flash_on;
	public Sprite  sprite_Flash_off;
	/// <summary>
	/// Torch state that is pushed to the camera; it starts false, so the first tap turns the torch
	/// on.
	/// </summary>
	private bool flashOn;

    void Start () {
        
		flashOn = false;
		typeScan = "player";
        APIAR_Manager = GetComponent<APIAR>();
		StartCoroutine (mulai());
    }

	/// <summary>
	/// Flips the torch and shows the off sprite while the torch is lit, so the button always
	/// pictures the next action.
	/// </summary>
	public void flash()
	{
		flashOn = !flashOn;
		if(flashOn){
			Bt_flash.GetComponent<Image> ().sprite = sprite_Flash_off;
			CameraDevice.Instance.SetFlashTorchMode(flashOn);			
		}else{
			Bt_flash.GetComponent<Image> ().sprite = sprite_Flash_on;
			CameraDevice.Instance.SetFlashTorchMode(flashOn);		
		}

	}


	/// <summary>
	/// After 0.3 s the black cover fades over 0.5 s, ending at 0.8 s; the further 0.6 s wait starts
	/// the scan image's grow tween at 0.9 s, after the fade is done.
	/// </summary>
	IEnumerator mulai()
	{
		yield return new WaitForSeconds (0.3f);
		LeanTween.alpha (imgBlack.GetComponent<RectTransform>(), 0f, 0.5f);
		yield return new WaitForSeconds (0.6f);
		LeanTween.scale (img_scan, new Vector3 (1f, 1f, 1f), 0.5f).setEase (LeanTweenType.easeOutBack);


	}

	public void showErrinternet()
	{
		LeanTween.scale (PanelInternetErr, new Vector3 (1f, 1f, 1f), 0.2f).setEase(LeanTweenType.easeOutBack);

	}

	public void HideErrinternet()
	{
		LeanTween.scale (PanelInternetErr, new Vector3 (0f, 0f, 0f), 0.4f).setEase(LeanTweenType.easeInOutQuint);

	}

    /// <summary>
    /// Returns the cached instance and searches the scene only while the cache is null.
    /// </summary>
    public static ARManager ARManagerInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<ARManager>();
        }
        return _instance;
    }
		

	public void Panel_inputCode(bool show)
	{
		if (show) 
		{

			StartCoroutine (_GOtoPanel_inputCode ());
		} 
		else 
		{

			StartCoroutine (_ClosePanel_inputCode ());
		}
	}

	/// <summary>
	/// The old code and warning are cleared and the panel is activated before the 0.3 s delay, so
	/// the input panel grows in already empty.
	/// </summary>
	IEnumerator _GOtoPanel_inputCode()
	{
		panelInput.SetActive (true);
		inputCode.text = string.Empty;
		TxtWarning_code.text = string.Empty;
		yield return new WaitForSeconds (0.3f);
		LeanTween.scale (panelInputCode, new Vector3 (1f, 1f, 1f), 0.6f).setEase (LeanTweenType.easeOutBack);

	}

	/// <summary>
	/// panelInput is deactivated only after 0.6 s, once the 0.5 s shrink has had time to finish.
	/// </summary>
	IEnumerator _ClosePanel_inputCode()
	{
		TxtWarning_code.text = string.Empty;
		LeanTween.scale (panelInputCode, new Vector3 (0f, 0f, 0f), 0.5f).setEase (LeanTweenType.easeInOutQuint);
		
		yield return new WaitForSeconds (0.6f);
		panelInput.SetActive (false);
	}

	/// <summary>
	/// Any string is stored, but only the four known kinds change the sprites; an unknown kind
	/// leaves the previous highlight on screen.
	/// </summary>
	public void SetTypeScan(string _typeScan)
	{
		typeScan = _typeScan;
		TxtWarning_code.text = string.Empty;
		inputCode.text = string.Empty;


		if (typeScan == "player") {
			NonAktifALLButtonTypeScan ();
			buttonAddPlayer.GetComponent<Image> ().sprite = sprite_BtPlayer_Aktif;
			ImgHeadertypeScan.GetComponent<Image> ().sprite = sprite_headerPlayer;
		} else if (typeScan == "powerup") {
			NonAktifALLButtonTypeScan ();
			buttonAddPower.GetComponent<Image> ().sprite = sprite_BtPower_Aktif;
			ImgHeadertypeScan.GetComponent<Image> ().sprite = sprite_headerPower;
		} else if (typeScan == "building") {
			NonAktifALLButtonTypeScan ();
			buttonAddBuilding.GetComponent<Image> ().sprite = sprite_BtBuilding_Aktif;
			ImgHeadertypeScan.GetComponent<Image> ().sprite = sprite_headerBuilding;
		} else if (typeScan == "coach") {
			NonAktifALLButtonTypeScan ();
			buttonAddCoach.GetComponent<Image> ().sprite = sprite_BtCoach_Aktif;
			ImgHeadertypeScan.GetComponent<Image> ().sprite = sprite_headerCoach;
		}


	}

	/// <summary>
	/// Sets all four type buttons to their inactive sprites so SetTypeScan can then light exactly
	/// one.
	/// </summary>
	void NonAktifALLButtonTypeScan()
	{
		buttonAddPlayer.GetComponent<Image> ().sprite = sprite_BtPlayer_NonAktif;
		buttonAddBuilding.GetComponent<Image> ().sprite = sprite_Btbuilding_NonAktif;
		buttonAddCoach.GetComponent<Image> ().sprite = sprite_BtCoach_NonAktif;
		buttonAddPower.GetComponent<Image> ().sprite = sprite_BtPower_NonAktif;
	}





	/// <summary>
	/// Only an exactly empty field is rejected; a code made of spaces still goes to APIAR.AddCode
	/// with the current typeScan.
	/// </summary>
	public void sumbitCode()
	{
		TxtWarning_code.text = string.Empty;
		string code = inputCode.text;
		if(code == string.Empty)
		{
			TxtWarning_code.text = "Code Cannot Be Empty !";
		}else
		{
			TxtWarning_code.text = string.Empty;
			APIAR_Manager.AddCode (code , typeScan);
		}
	}

	/// <summary>
	/// Waits 1 s, then shrinks the code panel without deactivating panelInput.
	/// </summary>
	IEnumerator closepanelCode()
	{
		
		yield return new WaitForSeconds (1f);
		LeanTween.scale (panelInputCode, new Vector3 (0f, 0f, 0f), 0.5f).setEase (LeanTweenType.easeInOutQuint);
	}



}
