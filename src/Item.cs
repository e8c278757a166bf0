/*
 * Runs one grid card. Start writes Id into the child named Id, takes the TrainingManager and
 * CollectionManager from the Sceneini object and looks up the card's training. Update counts that
 * timer down, showing the time left and trainbuilding in the Detail and Image children while it is
 * positive. It hides them once the timer reaches zero and calls the manager's getplayer once when
 * the timer runs out. The click methods pass the card's index to the managers.
 */
using UnityEngine;
using UnityEngine.UI;


public class Item : MonoBehaviour {
	
	private string _text;
	
	public double timer;
	public string trainbuilding;
	
	public TrainingManager json;
	public CollectionManager json2;
	
	
	public int Id;
	public string Id_Player;
    public string Id_Building;
	/// <summary>
	/// Whole-second copy of timer; -2 marks a countdown that has already called getplayer.
	/// </summary>
	int timer2 = 1;
	
	public bool timeout = true;
	
	public void Start() {
		foreach (Transform child in transform) {
			if (child.name == "Id") {
				child.GetComponent <Text>().text = Id.ToString ();
			}
		}
		// Either can be null when Sceneini lacks that component; Update and gettraining check each
		// for null before use.
		json = GameObject.Find ("Sceneini").GetComponent<TrainingManager>();
		json2 = GameObject.Find ("Sceneini").GetComponent<CollectionManager>();
		gettraining ();
	}
	
	/// <summary>
	/// The last of the first y entries whose id_card_player2 equals Id_Player sets timer, in
	/// seconds, and trainbuilding; double.Parse throws on a non-numeric train_time.
	/// </summary>
	public void gettraining() {
		if (json != null) {
			for(int a=0; a<json.y;a++){
				if (Id_Player == json.id_card_player2[a]){
					timer = double.Parse(json.train_time[a]);
					trainbuilding = json.id_card_building2[a];
				}
			}
		}
		
		if (json2 != null) {
			for(int a=0; a<json2.y;a++){
				if (Id_Player == json2.id_card_player2[a]){
					timer = double.Parse(json2.train_time[a]);
					trainbuilding = json2.id_card_building2[a];
				}
			}
		}
	}
	
	public void Update() {
		if (json != null) {
			// Counting stops below -1, so the timeout branch runs once: -0.99 minus a 0.02 s frame
			// is -1.01, timer2 truncates to -1, and timer is then pinned at -2.
			if (timer >= -1) {
				timer -= Time.deltaTime;
				timer2 = (int)timer;
			}
			
			if (timer > 0) {
				FormatToTime (timer);
				gameObject.transform.FindChild ("Detail").gameObject.SetActive(true);
				gameObject.transform.FindChild ("Image").gameObject.SetActive(true);
				gameObject.GetComponentInChildren<Text>().text = _text;
				gameObject.transform.FindChild ("Image").GetComponentInChildren<Text>().text = trainbuilding;
			} else if (timer2 == 0) {
				gameObject.transform.FindChild ("Detail").gameObject.SetActive(false);
				gameObject.transform.FindChild ("Image").gameObject.SetActive(false);
				gameObject.GetComponentInChildren<Text>().text = string.Empty;
				gameObject.transform.FindChild ("Image").GetComponentInChildren<Text>().text = string.Empty;
			} else if (timer2 == -1) {
				timeout = true;
				timer = -2;
				timer2 = -2;
				
				if (timeout) {
					json.getplayer();
					timeout = false;
				}
			}
		}
		
		if (json2 != null) {
			if (timer >= -1) {
				timer -= Time.deltaTime;
				timer2 = (int)timer;
			}
			
			if (timer > 0) {
				FormatToTime (timer);
				gameObject.transform.FindChild ("Detail").gameObject.SetActive(true);
				gameObject.transform.FindChild ("Image").gameObject.SetActive(true);
				gameObject.GetComponentInChildren<Text>().text = _text;
				gameObject.transform.FindChild ("Image").GetComponentInChildren<Text>().text = trainbuilding;
				
			} else if (timer2 == 0) {
				if (gameObject.transform.FindChild ("Detail") != null){
					gameObject.transform.FindChild ("Detail").gameObject.SetActive(false);
				}
				if (gameObject.transform.FindChild ("Image") != null){
					gameObject.transform.FindChild ("Image").gameObject.SetActive(false);
				}
				if (gameObject.GetComponentInChildren<Text>() != null){
					gameObject.GetComponentInChildren<Text>().text = string.Empty;
				}
				if (gameObject.transform.FindChild ("Image") != null){
					gameObject.transform.FindChild ("Image").GetComponentInChildren<Text>().text = string.Empty;
				}
			} else if (timer2 == -1) {
				timeout = true;
				timer = -2;
				timer2 = -2;
				
				if (timeout) {
					json2.getplayer();
					timeout = false;
				}
			}
		}
		
	}
	
	/// <summary>
	/// 3725 seconds gives 01:02:05: the Hours, Minutes and Seconds parts, two digits each.
	/// </summary>
	private string FormatToTime(double timeInSeconds) {
		System.TimeSpan timespan = System.TimeSpan.FromSeconds(timeInSeconds);
		_text = timespan.Hours.ToString("00") + ":" + timespan.Minutes.ToString("00") + ":" + timespan.Seconds.ToString("00"); 
		return _text;
	}
	
	/// <summary>
	/// Grids number cards from 1, so Id - 1 is the manager's array index.
	/// </summary>
	public void OnClick() {
		GameObject.Find ("Sceneini").GetComponent<CollectionManager>().detailbut1(Id-1);
	}
	
	public void CoachClick() {
		GameObject.Find ("Sceneini").GetComponent<CollectionManager>().detailcoachbut1(Id-1);
	}
	
	public void BuildingClick() {
		GameObject.Find ("Sceneini").GetComponent<CollectionManager>().detailbuildingbut(Id-1);
	}
	
	public void PowerClick() {
		GameObject.Find ("Sceneini").GetComponent<CollectionManager>().detailpowerbut(Id-1);
	}
	
	/// <summary>
	/// Only cards whose train entry is "no" respond; a white tint means not chosen, so the click
	/// chooses, and any other tint unchooses.
	/// </summary>
	public void ChoosePlayer() {
		if (json.train[Id-1] == "no") {
			if ( gameObject.GetComponent<RawImage>().color == Color.white) {
				GameObject.Find ("Sceneini").GetComponent<TrainingManager>().chooseplayer(Id-1, gameObject.GetComponent<RawImage>(), gameObject );	
			} else {
				GameObject.Find ("Sceneini").GetComponent<TrainingManager>().unchooseplayer(Id-1, gameObject.GetComponent<RawImage>(), gameObject );	
			}
		}
	}
	
}
