/*
 * Rebuilds a grid of cards whenever the CollectionManager sets statusgetpower. Update clears the
 * flag and starts GenerateItems, which destroys the earlier cards and creates jml_power new ones
 * under the grid. Each card's picture is read from a .jpg in mycollection under
 * persistentDataPath, or downloaded from its ppic entry and then saved there for later rebuilds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

public class DynamicScrollableGrid3 : MonoBehaviour {
	public CollectionManager jumlKartuPlayer;
	
	public GameObject item;
    private List<GameObject> items = new List<GameObject> ();
	
	public GridLayoutGroup grid;
	
	Vector3 autoLocalScale;

	void Start () {
	}
	
	/// <summary>
	/// Clearing the flag first means one raise gives one rebuild.
	/// </summary>
	void Update(){
		if (jumlKartuPlayer.statusgetpower == true) {
			jumlKartuPlayer.statusgetpower = false;
			// The one list keeps the earlier cards for GenerateItems to destroy; a rebuild still
			// downloading is stopped first, so it sets no picture on the new cards.
			StopAllCoroutines ();
			autoLocalScale = new Vector3(1f,1f,1f);
			StartCoroutine(GenerateItems());
		}
	}
	
	public IEnumerator GenerateItems() {
        string directory = Application.persistentDataPath + "/mycollection/";

        try
        {
            // Determine whether the directory exists.
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }
        catch (IOException ioExp)
        {
            Debug.Log(ioExp.Message);
        }

		items.ForEach (go => {
			Destroy(go);
		});
		items.Clear ();
		
		// ppic needs at least jml_power entries, or indexing throws.
		int jml = jumlKartuPlayer.jml_power;
		
		for (int i = 0; i < jml; i++) {
			GameObject localItem = (GameObject) Instantiate(item, Vector3.zero, Quaternion.identity);
			localItem.transform.SetParent(grid.transform);
			// 1-based; Item's PowerClick passes Id - 1 back as the array index.
			localItem.GetComponent<Item>().Id = i+1;
			localItem.transform.localScale = autoLocalScale;	
			localItem.transform.localPosition = Vector3.zero;
			
			items.Add(localItem);

            // For 'cards/p10.png', startIndex 6 and newlength 13 - 6 - 4 = 3 give 'p10', cached as
            // p10.jpg.
            int startIndex = jumlKartuPlayer.ppic[i].LastIndexOf('/') + 1;
            int newlength = jumlKartuPlayer.ppic[i].Length - startIndex - 4;
            if (System.IO.File.Exists(directory + jumlKartuPlayer.ppic[i].Substring(startIndex, newlength) + ".jpg"))
            {
                print("Loading from the device" + directory);
                var bytes = System.IO.File.ReadAllBytes(directory + jumlKartuPlayer.ppic[i].Substring(startIndex, newlength) + ".jpg");
                Texture2D texx = new Texture2D(8, 8);
                texx.LoadImage(bytes);
                // items[i] is the card just made: the list was cleared and gains one card per
                // pass.
                items[i].GetComponent<RawImage>().texture = texx;
            }
            else
            {
                print("Downloading from the web");
                WWW www = new WWW(jumlKartuPlayer.ppic[i]);
                // Each download pauses the loop, so later cards appear only after it ends.
                yield return www;

                if (www.isDone)
                {
                    if (www.error == null)
                    {
                        Texture2D tex = www.texture;
                        items[i].GetComponent<RawImage>().texture = tex;
                        // Re-encoded as JPEG to match the .jpg name the cache check looks for.
                        byte[] bBytes = tex.EncodeToJPG();
                        File.WriteAllBytes(directory + jumlKartuPlayer.ppic[i].Substring(startIndex, newlength) + ".jpg", bBytes);
                    }
                    else
                    {
                        Debug.Log("WWW Error: " + www.error);
                    }
                }
            }
		}

        yield return new WaitForSeconds(0.1f);
	}
}
