/*
 * Shows the full news entry chosen in the list. Init writes the title and text and starts the
 * image download. It runs on enable and again each time ShowNews passes in new fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ItemNewsRead : MonoBehaviour {
	public Text uiJudul, uiInfo;
	public Image IMGnews;

	public string Judul,Info,URLimg;

	void OnEnable () {
		Init ();
	}

	public void Init () {
		uiJudul.text = Judul;
		uiInfo.text = Info;

		// An earlier item's download still running is stopped, so its image can't land here.
		StopAllCoroutines ();
		StartCoroutine (SetImgNews ());
	}

	IEnumerator SetImgNews () {
		WWW wwwIMGnews = new WWW (URLimg);
		yield return wwwIMGnews;

		if (wwwIMGnews.error == null) {
			Texture2D textureNews = wwwIMGnews.texture;
			Rect rec = new Rect (0, 0, textureNews.width, textureNews.height);
			Sprite SpriteNews = Sprite.Create (textureNews, rec, new Vector2 (0.5f, 0.5f), 100);
			IMGnews.sprite = SpriteNews;
		} else {
			print ("IMG URL NEWS ERROR");
		}
	}

	public void CloseNews (){
		// Hides the panel by scaling it to zero while it stays active, so it can still be found by
		// name.
		LeanTween.scale(this.gameObject, Vector3.zero , .3f);
	}
}
