/*
 * Shows one news entry in a list and can open it in the shared reading panel. Start looks up the
 * child objects judul, info and Image, so Judul, Info and URLimg must be set before the first
 * frame. The image is then downloaded into a sprite. ShowNews copies the three fields into the
 * reading panel and reloads it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class ItemNews : MonoBehaviour {

	Text uiJudul, uiInfo;
	Image IMGnews;

	public string Judul,Info,URLimg;

	void Start () {
		uiJudul = transform.FindChild ("judul").GetComponent<Text> ();
		uiInfo = transform.FindChild ("info").GetComponent<Text> ();
		IMGnews = transform.FindChild ("Image").GetComponent<Image> ();
		Init ();
	}
	void Init () {
		uiJudul.text = Judul;
		uiInfo.text = Info;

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

	public void ShowNews () {
		// GameObject.Find returns only active objects, so the reading panel must stay active; it
		// is hidden by scale, not by deactivation.
		GameObject PanelNewsRead = GameObject.Find ("PanelNewsRead");
		LeanTween.scale(PanelNewsRead, Vector3.one , .5f).setEase(LeanTweenType.easeOutBack);

		PanelNewsRead.GetComponent<ItemNewsRead> ().Judul = Judul;
		PanelNewsRead.GetComponent<ItemNewsRead> ().Info = Info;
		PanelNewsRead.GetComponent<ItemNewsRead> ().URLimg = URLimg;
		PanelNewsRead.GetComponent<ItemNewsRead> ().Init ();
	}
}
