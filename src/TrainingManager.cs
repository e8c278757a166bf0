using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

/// <summary>
/// MonoBehaviour for the training scene: its public fields are wired in the Inspector, and its
/// parameterless public methods are the kind Unity UI buttons can call directly.
/// </summary>
public class TrainingManager : MonoBehaviour {

    /// <summary>
    /// Visible only while there is something to submit. Start shows it when no server map load was
    /// requested, removebuilding shows it on entering remove mode, and SubmitUpdateDataMapBuilding
    /// hides it. removebuilding also uses its visibility as a guard.
    /// </summary>
    public Button SubmitButton;

    /// <summary>
    /// Scene switcher that the selectbuiling methods use to load the collection scene.
    /// </summary>
    public Changescene go;
    /// <summary>
    /// Loading overlay that Start scales in; WaitForRequest3 deactivates it on both its success and
    /// error paths.
    /// </summary>
    public GameObject loading;

    /// <summary>
    /// Number of entries in the last parsed "player" array. WaitForRequest, WaitForRequest2 and
    /// WaitForRequest4 each set it and use it as their loop bound.
    /// </summary>
    public int z;
    /// <summary>
    /// Number of entries in the last parsed "training" array; a value of 0 skips the training loops
    /// and leaves those lists as the handler left them.
    /// </summary>
    public int y;
    /// <summary>
    /// Becomes true once WaitForRequest has parsed the player list; the error path leaves it
    /// unchanged.
    /// </summary>
    public bool statusgetplayer;

    /// <summary>
    /// Count of the "building" array in the last WaitForRequest3 response, used as that handler's
    /// loop bound.
    /// </summary>
    public int jml_building;
    /// <summary>
    /// Set after WaitForRequest3 has refilled the building lists and the PlayerPrefs cache.
    /// </summary>
    public bool statusgetbuilding;

    public GameObject playerlist;
    public GameObject blur;
    public GameObject paneldetail;
    public Text nameval;
    public Text posval;
    public Text attackval;
    public Text speedval;
    public Text skillval;
    public Text defendval;
    public Text strengthval;
    public Text overallval;
    public RawImage img2;

    //create data type list to store data player
    public List<string> id_card_player;
    /// <summary>
    /// Index i in id_card_player, position, name, pic and train describes the same player, in the
    /// order of the response's "player" array.
    /// </summary>
    public List<string> position;
    /// <summary>
    /// This list field is named name, so inside this class it hides the inherited
    /// UnityEngine.Object.name string.
    /// </summary>
    public List<string> name;
    public List<string> pic;
    /// <summary>
    /// Unlike the other player lists, train is also cleared and rebuilt by WaitForRequest2 and
    /// WaitForRequest4.
    /// </summary>
    public List<string> train;
    /// <summary>
    /// Parallel lists from the "training" array: entry i pairs a player card id with a building
    /// card id and a finish time. training1 to training7 scan id_card_building2 to mark their slot
    /// as used.
    /// </summary>
    public List<string> id_card_player2;
    public List<string> id_card_building2;
    public List<string> train_time;
    public List<string> sisa_kapasitas;
    /// <summary>
    /// Card objects of the selected players, kept index-aligned with selectedplayer. chooseplayer
    /// and unchooseplayer add or remove both together, and the loops that walk trainplayer use
    /// selectedplayer.Count as their bound.
    /// </summary>
    public List<GameObject> trainplayer;


    //create data type list to store data building


    public List<string> id_card_building;
    public List<string> bcode;
    public List<string> bid_user;
    /// <summary>
    /// WaitForRequest3 fills these building lists index-aligned with id_card_building. The stat
    /// lists keep the raw strings, and getstatbulding parses them as integers.
    /// </summary>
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

    //Gameobject data set building
    public GameObject buildbutton1;
    /// <summary>
    /// Each slot N has a pair: buildbuttonN is the empty-slot button and buildingN the placed
    /// building image. spritebuilding hides the first and shows the second, and a removal in
    /// trainingN does the reverse.
    /// </summary>
    public GameObject buildbutton2;
    public GameObject buildbutton3;
    public GameObject buildbutton4;
    public GameObject buildbutton5;
    public GameObject buildbutton6;
    public GameObject buildbutton7;
    public GameObject building1;
    public GameObject building2;
    public GameObject building3;
    public GameObject building4;
    public GameObject building5;
    public GameObject building6;
    public GameObject building7;

    public GameObject buildingbut1;
    public GameObject buildingbut2;
    public GameObject buildingbut3;
    public GameObject buildingbut4;
    public GameObject buildingbut5;
    public GameObject buildingbut6;
    public GameObject buildingbut7;

    /// <summary>
    /// Building names read from the PlayerPrefs keys building1 to building7 in Start; an empty
    /// value marks an empty slot.
    /// </summary>
    public string setbuild1;
    public string setbuild2;
    public string setbuild3;
    public string setbuild4;
    public string setbuild5;
    public string setbuild6;
    public string setbuild7;

    /// <summary>
    /// Every Sprite under the Resources folder MyLocation, loaded in Start. spritebuilding matches
    /// building names against their names.
    /// </summary>
    public Sprite[] sprites;

    public static int maxaddplayer = 3;

    //temporary store data
    public List<string> selectedplayer;
    public List<string> selectedplayer2;
    /// <summary>
    /// Name of the building in the last tapped slot, taken from that slot image's sprite name.
    /// getIdBuilding, getStatBuilding and chooseplayer all branch on it.
    /// </summary>
    public string namabangunan;
    /// <summary>
    /// Server card id for namabangunan; getIdBuilding sets it and TrainingPost sends it as
    /// id_card_building.
    /// </summary>
    public string idbangunan;
    public Text namebuilding;

    /// <summary>
    /// Per-slot highlight colours. trainingN copies colN into selectedCol, and chooseplayer paints
    /// chosen cards with it.
    /// </summary>
    public Color col1;
    public Color col2;
    public Color col3;
    public Color col4;
    public Color col5;
    public Color col6;
    public Color col7;
    public Color selectedCol;

    public bool colreset;

    /// <summary>
    /// Per-slot flags set when a training entry references the slot's building; a set flag blocks
    /// removal of that slot. This class only ever sets them to true.
    /// </summary>
    public bool used1;
    public bool used2;
    public bool used3;
    public bool used4;
    public bool used5;
    public bool used6;
    public bool used7;

    /// <summary>
    /// Remove mode: while true, tapping a slot queues it for removal instead of opening the player
    /// panel.
    /// </summary>
    public bool remove;
    /// <summary>
    /// Remove-mode indicator: red while remove is on, black otherwise.
    /// </summary>
    public Image removebut;

    /// <summary>
    /// User id read in Start, with "1" as the fallback when no id_user key exists.
    /// </summary>
    private string id_user_;

    void Update(){

    }



    // Use this for initialization 
    void Start()
    {
        // When a server map load is requested, the fetch starts first and BuildingCollection is
        // cleared right after. StartCoroutine runs getDataMapBuilding only up to its first yield
        // on the web request, so the clear happens before any response entry is added. The list
        // then ends up holding only the server's placements.
        if (DramelioSystemSingleton.Instance.SaveBuildingMap) 
        {
            StartCoroutine(getDataMapBuilding());
            DramelioSystemSingleton.Instance.BuildingCollection.Clear();
            // Hidden because the placements come from the server, so nothing local is waiting to
            // be submitted.
            SubmitButton.gameObject.SetActive(false);
        }
        else if (!DramelioSystemSingleton.Instance.SaveBuildingMap)
        {
            // Shown when no server load was requested, for example after a selectbuiling method
            // cleared SaveBuildingMap, so the newly placed building can be submitted.
            SubmitButton.gameObject.SetActive(true);
        }

        if (PlayerPrefs.HasKey("id_user"))
        {
            id_user_ = PlayerPrefs.GetString("id_user");
        }else
        {
            id_user_ = "1";
        }

        // Pops the loading overlay up to full scale over 0.5 s after a 0.1 s delay. Blur and
        // loading stay up until WaitForRequest3 finishes.
        LeanTween.scale(loading, new Vector3(1.0f, 1.0f, 1.0f), 0.5f).setEase(LeanTweenType.easeOutBack).setDelay(0.1f);
        blur.SetActive(true);

        // Starts the chain SendRequest, WaitForRequest, SendRequest3, WaitForRequest3, which runs
        // alongside the optional map load started above.
        StartCoroutine(SendRequest()); //initilization 

        // Restores each slot's building name saved by SetDataMapBuilding; a missing key leaves the
        // field at its current value.
        if (PlayerPrefs.HasKey("building1"))
        {
            setbuild1 = PlayerPrefs.GetString("building1");
        }
        if (PlayerPrefs.HasKey("building2"))
        {
            setbuild2 = PlayerPrefs.GetString("building2");
        }
        if (PlayerPrefs.HasKey("building3"))
        {
            setbuild3 = PlayerPrefs.GetString("building3");
        }
        if (PlayerPrefs.HasKey("building4"))
        {
            setbuild4 = PlayerPrefs.GetString("building4");
        }
        if (PlayerPrefs.HasKey("building5"))
        {
            setbuild5 = PlayerPrefs.GetString("building5");
        }
        if (PlayerPrefs.HasKey("building6"))
        {
            setbuild6 = PlayerPrefs.GetString("building6");
        }
        if (PlayerPrefs.HasKey("building7"))
        {
            setbuild7 = PlayerPrefs.GetString("building7");
        }

        // The sprites must be loaded before the spritebuilding calls below, which search this
        // array.
        sprites = Resources.LoadAll("MyLocation", typeof(Sprite)).Cast<Sprite>().ToArray();

        // Only slots with a non-empty name get a building image. resetpref writes empty strings to
        // these keys, so after a reset each slot keeps its empty-slot button here.
        if (setbuild1 != string.Empty)
        {
            spritebuilding(setbuild1, buildbutton1, building1);
        }
        if (setbuild2 != string.Empty)
        {
            spritebuilding(setbuild2, buildbutton2, building2);
        }
        if (setbuild3 != string.Empty)
        {
            spritebuilding(setbuild3, buildbutton3, building3);
        }
        if (setbuild4 != string.Empty)
        {
            spritebuilding(setbuild4, buildbutton4, building4);
        }
        if (setbuild5 != string.Empty)
        {
            spritebuilding(setbuild5, buildbutton5, building5);
        }
        if (setbuild6 != string.Empty)
        {
            spritebuilding(setbuild6, buildbutton6, building6);
        }
        if (setbuild7 != string.Empty)
        {
            spritebuilding(setbuild7, buildbutton7, building7);
        }

                
    }

    #region METHODE GET AND SET DATA BUILDING
    /// <summary>
    /// Queues a removal for a slot by adding an entry to RemoveBuilding that has an empty name and
    /// the slot's integer location; values other than LOC1 to LOC7 add nothing. Nothing reaches the
    /// server until SubmitUpdateDataMapBuilding calls removeDataMapBuilding.
    /// </summary>
    private void SetRemoveBuilding(Dramelio.ELocationBuilding i)
    {
        switch (i)
        {
            case Dramelio.ELocationBuilding.LOC1:
                DramelioSystemSingleton.Instance.RemoveBuilding.Add(new DataSystem.buildingCollection(string.Empty, (int)i));
                break;
            case Dramelio.ELocationBuilding.LOC2:
                DramelioSystemSingleton.Instance.RemoveBuilding.Add(new DataSystem.buildingCollection(string.Empty, (int)i));
                break;
            case Dramelio.ELocationBuilding.LOC3:
                DramelioSystemSingleton.Instance.RemoveBuilding.Add(new DataSystem.buildingCollection(string.Empty, (int)i));
                break;
            case Dramelio.ELocationBuilding.LOC4:
                DramelioSystemSingleton.Instance.RemoveBuilding.Add(new DataSystem.buildingCollection(string.Empty, (int)i));
                break;
            case Dramelio.ELocationBuilding.LOC5:
                DramelioSystemSingleton.Instance.RemoveBuilding.Add(new DataSystem.buildingCollection(string.Empty, (int)i));
                break;
            case Dramelio.ELocationBuilding.LOC6:
                DramelioSystemSingleton.Instance.RemoveBuilding.Add(new DataSystem.buildingCollection(string.Empty, (int)i));
                break;
            case Dramelio.ELocationBuilding.LOC7:
                DramelioSystemSingleton.Instance.RemoveBuilding.Add(new DataSystem.buildingCollection(string.Empty, (int)i));
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Submit handler. In remove mode it sends the queued removals and leaves remove mode;
    /// otherwise it posts every entry in BuildingCollection. Either way the button is hidden
    /// afterwards.
    /// </summary>
    public void SubmitUpdateDataMapBuilding()
    {
        print("status remove :: " + remove);
        if (remove)
        {
            removeDataMapBuilding();
            remove = false;
            // Restores the idle indicator colour that removebuilding set to red.
            removebut.color = Color.black;
        }else
        {
            SaveMapDataBuilding();
        }

        SubmitButton.gameObject.SetActive(false);
    }
    /// <summary>
    /// Sends one delete request per queued entry, each in its own coroutine, so the requests run
    /// concurrently and their replies may be reported in any order. RemoveBuilding is not emptied
    /// here; removebuilding clears it when remove mode is entered again.
    /// </summary>
    private void removeDataMapBuilding()
    {
        List<DataSystem.buildingCollection> _buildingCollections = DramelioSystemSingleton.Instance.RemoveBuilding;
        print(_buildingCollections.Count);
        foreach (DataSystem.buildingCollection _buildingCollection in _buildingCollections)
        {
            WWWForm Form = new WWWForm();
            // The form carries the user id and the integer location; the entry's empty name is not
            // sent.
            Form.AddField("id_user", PlayerPrefs.GetString("id_user"));
            Form.AddField("id_lokasi", _buildingCollection._LocationBuilding);
            StartCoroutine(SendRemoveData(Form));
        }
    }
    /// <summary>
    /// Posts one removal form and reports the outcome. A transport error is reported as ERROR;
    /// otherwise the JSON "status" flag picks LOG or WARNING for the server's "message".
    /// </summary>
    IEnumerator SendRemoveData(WWWForm Form)
    {
        WWW url = new WWW("http://game.example/api/post_building_location/delete", Form);
        yield return url;
        if (url.error != null){
            DramelioStaticFunction.MessageReport(url.error, Dramelio.ETypeMessage.ERROR);
        }else{
            var N = JSONNode.Parse(url.text);
            bool stats = N["status"].AsBool;
            string message = N["message"];
            if (stats){
                DramelioStaticFunction.MessageReport(message, Dramelio.ETypeMessage.LOG);
            }else{
                DramelioStaticFunction.MessageReport(message, Dramelio.ETypeMessage.WARNING);
            }
        }
    }
    /// <summary>
    /// Loads the user's saved slot placements from the server. For each data entry whose
    /// "stats_location" is true, SetDataMapBuilding shows the building in its slot and persists the
    /// name. A buildingCollection for that entry is added to the singleton so a later
    /// SaveMapDataBuilding can post it again.
    /// </summary>
    IEnumerator getDataMapBuilding()
    {
        string id_user = PlayerPrefs.GetString("id_user");
        WWWForm Form = new WWWForm();
        Form.AddField("id_user", id_user);

        string url = "http://game.example/api/post_building_location/get";
        WWW getData = new WWW(url, Form);
        yield return getData;
        // The body is parsed and printed before the error check; the success branch parses it a
        // second time.
        var M = JSONNode.Parse(getData.text);
        print(M);
        if (getData.error != null)
        {
            DramelioStaticFunction.MessageReport(getData.error, Dramelio.ETypeMessage.ERROR);
        }
        else
        {
            var N = JSONNode.Parse(getData.text);
            DramelioStaticFunction.MessageReport(id_user + " :: " + N.ToString(), Dramelio.ETypeMessage.LOG);
            bool stats = N["status"].AsBool;            
            if (stats)
            {
                // Entries with a false "stats_location" are skipped entirely: they neither change
                // a slot nor enter BuildingCollection.
                int DataCount = N["data"].Count;
                for (int i = 0; i < DataCount; i++)
                {
                    bool buildingStats = N["data"][i]["stats_location"].AsBool;
                    string NameBuilding = N["data"][i]["name_building"];
                    // The integer id_lokasi is cast directly to ELocationBuilding. A value that
                    // matches no case in SetDataMapBuilding changes no slot, but the entry is
                    // still added to BuildingCollection below.
                    int LocationId = N["data"][i]["id_lokasi"].AsInt;
                    if (buildingStats)
                    {
                        SetDataMapBuilding(NameBuilding, (Dramelio.ELocationBuilding)LocationId);
                        DataSystem.buildingCollection _BuildingCollection = new DataSystem.buildingCollection(NameBuilding, LocationId);
                        DramelioSystemSingleton.Instance.BuildingCollection.Add(_BuildingCollection);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Posts every entry in the singleton's BuildingCollection. One request per entry is started at
    /// the same time, each carrying the user id, building name and location.
    /// </summary>
    private void SaveMapDataBuilding()
    {
        List<DataSystem.buildingCollection> _buildingCollections = DramelioSystemSingleton.Instance.BuildingCollection;
        print("name building :: " + DramelioSystemSingleton.Instance.BuildingCollection.Count);
        foreach (DataSystem.buildingCollection _buildingCollection in _buildingCollections)
        {
            WWWForm Form = new WWWForm();
            Form.AddField("id_user", PlayerPrefs.GetString("id_user"));
            Form.AddField("buildingName", _buildingCollection._NameBuilding);
            Form.AddField("buildingLocation", _buildingCollection._LocationBuilding);
            StartCoroutine(SendDataMapBuilding(Form));
        }
    }
    //metode post data peta building
    IEnumerator SendDataMapBuilding(WWWForm Form)
    {
        // Same reporting as SendRemoveData: transport errors as ERROR, otherwise the JSON status
        // chooses LOG or WARNING for the message.
        WWW url = new WWW("http://game.example/api/post_building_location/post", Form);
        yield return url;
        if (url.error != null){
            DramelioStaticFunction.MessageReport(url.error, Dramelio.ETypeMessage.ERROR);
        }else{
            var N = JSONNode.Parse(url.text);
            bool stats = N["status"].AsBool;
            string message = N["message"];
            if (stats){
                DramelioStaticFunction.MessageReport(message, Dramelio.ETypeMessage.LOG);
            }else{
                DramelioStaticFunction.MessageReport(message, Dramelio.ETypeMessage.WARNING);
            }
        }
    }
    /// <summary>
    /// Puts a building into the slot for i and saves its name under the PlayerPrefs key "building"
    /// plus the enum's integer value, the same key pattern Start reads on the next load. Values
    /// other than LOC1 to LOC7 are ignored.
    /// </summary>
    private void SetDataMapBuilding(string NameBuilding, Dramelio.ELocationBuilding i)
    {
        switch (i)
        {
            case Dramelio.ELocationBuilding.LOC1:
                spritebuilding(NameBuilding, buildbutton1, building1);                
                PlayerPrefs.SetString("building" + (int)i, NameBuilding);
                break;
            case Dramelio.ELocationBuilding.LOC2:
                spritebuilding(NameBuilding, buildbutton2, building2);
                PlayerPrefs.SetString("building" + (int)i, NameBuilding);
                break;
            case Dramelio.ELocationBuilding.LOC3:
                spritebuilding(NameBuilding, buildbutton3, building3);
                PlayerPrefs.SetString("building" + (int)i, NameBuilding);
                break;
            case Dramelio.ELocationBuilding.LOC4:
                spritebuilding(NameBuilding, buildbutton4, building4);
                PlayerPrefs.SetString("building" + (int)i, NameBuilding);
                break;
            case Dramelio.ELocationBuilding.LOC5:
                spritebuilding(NameBuilding, buildbutton5, building5);
                PlayerPrefs.SetString("building" + (int)i, NameBuilding);
                break;
            case Dramelio.ELocationBuilding.LOC6:
                spritebuilding(NameBuilding, buildbutton6, building6);
                PlayerPrefs.SetString("building" + (int)i, NameBuilding);
                break;
            case Dramelio.ELocationBuilding.LOC7:
                spritebuilding(NameBuilding, buildbutton7, building7);
                PlayerPrefs.SetString("building" + (int)i, NameBuilding);
                break;
        }
    }
    #endregion
    /// <summary>
    /// Switches a slot from empty to built: hides its button, shows its building image and assigns
    /// the first sprite whose name equals nama. If no sprite matches, the image is still shown but
    /// keeps its previous sprite. The sprite name matters later, because trainingN reads it back as
    /// the building name.
    /// </summary>
    public void spritebuilding(string nama, GameObject buildbutton, GameObject building)
    {
        buildbutton.SetActive(false);
        building.SetActive(true);
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].name == nama)
            {
                building.GetComponent<Image>().sprite = sprites[i];
                break;
            }
        }
    }

    //co-routine to request the url
    IEnumerator WaitForRequest(WWW www)
    {
        // Waits for the player request from SendRequest. On success it appends to the player lists
        // without clearing them, so they hold a single copy only when this runs once per scene
        // load. Both the success and error paths continue with SendRequest3, so the buildings load
        // and the overlay is dismissed even if the player fetch fails.
        yield return www;

        // check for errors
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
            var N = JSONNode.Parse(www.text.ToString());
            // z and y bound the loops below; a count of 0 leaves the matching lists untouched.
            z = N["player"].Count;
            y = N["training"].Count;

            for (int i = 0; i < z; i++)
            {
                // Index i of every player list must refer to the same player, so these five adds
                // stay together.
                id_card_player.Add(N["player"][i]["id_card_player"]);
                position.Add(N["player"][i]["position"]);
                name.Add(N["player"][i]["name"]);
                pic.Add(N["player"][i]["pic"]);
                train.Add(N["player"][i]["train"]);
            }
            if (y != 0)
            {
                for (int i = 0; i < y; i++)
                {
                    id_card_player2.Add(N["training"][i]["id_card_player"]);
                    id_card_building2.Add(N["training"][i]["id_card_building"]);
                    train_time.Add(N["training"][i]["time_finish"]);
                }
            }

            // Set only on the success path.
            statusgetplayer = true;
            StartCoroutine(SendRequest3());
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
            StartCoroutine(SendRequest3());
        }
    }

    /// <summary>
    /// Bonus summary written by getstatbulding and read right away by WaitForRequest3 when it
    /// stores a building's Status key.
    /// </summary>
    private string buildingstatustemp;
    /// <summary>
    /// Detail texts that getStatBuilding fills from the cached PlayerPrefs values.
    /// </summary>
    public Text Building_stat;
    public Text Building_capacity;

    /// <summary>
    /// Builds the bonus summary for building i from its five stat strings, listing only stats above
    /// zero in the fixed order ATK, SPD, SKL, DEF, STR. For example, attack 2, speed 0, skill 0,
    /// defend 3 and strength 0 give " +2 ATK +3 DEF", and all zeros give an empty string. int.Parse
    /// throws if a stat string is not an integer.
    /// </summary>
    private void getstatbulding(int i)
    {
        int attack = int.Parse(battack[i].ToString());
        int speed = int.Parse(bspeed[i].ToString());
        int skill = int.Parse(bskill[i].ToString());
        int defend = int.Parse(bdefend[i].ToString());
        int strength = int.Parse(bstrength[i].ToString());


        string isi1;
        if (attack > 0)
        {
            isi1 = " +" + attack + " " + "ATK";
        }
        else
        {
            isi1 = string.Empty;
        }

        string isi2;
        if (speed > 0)
        {
            isi2 = " +" + speed + " " + "SPD";
        }
        else
        {
            isi2 = string.Empty;
        }

        string isi3;
        if (skill > 0)
        {
            isi3 = " +" + skill + " " + "SKL";
        }
        else
        {
            isi3 = string.Empty;
        }

        string isi4;
        if (defend > 0)
        {
            isi4 = " +" + defend + " " + "DEF";
        }
        else
        {
            isi4 = string.Empty;
        }

        string isi5;
        if (strength > 0)
        {
            isi5 = " +" + strength + " " + "STR";
        }
        else
        {
            isi5 = string.Empty;
        }

        // The result is stored in a field rather than returned, so the caller must read it before
        // the next getstatbulding call overwrites it.
        buildingstatustemp = isi1 + isi2 + isi3 + isi4 + isi5;
    }

    /// <summary>
    /// Handles the building list requested by SendRequest3 by clearing and refilling the building
    /// lists. For each building whose name appears below, it caches three strings keyed by the name
    /// without spaces: Max for capacity, ID for the card id and Status for the bonus text. It then
    /// refreshes the detail panel and hides the blur and loading overlay; on error it only hides
    /// them.
    /// </summary>
    IEnumerator WaitForRequest3(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);

            var N = JSONNode.Parse(www.text);
            jml_building = N["building"].Count;

            // Cleared before refilling because this handler runs again after each training post
            // and player refresh. The other building lists, such as bcode and bpic, are not
            // touched here.
            id_card_building.Clear();
            capacity.Clear();
            bname.Clear();
            battack.Clear();
            bspeed.Clear();
            bskill.Clear();
            bdefend.Clear();
            bstrength.Clear();

            for (int i = 0; i < jml_building; i++)
            {
                id_card_building.Add(N["building"][i]["id_card_building"]);
                bname.Add(N["building"][i]["name"]);
                battack.Add(N["building"][i]["attack"]);
                bspeed.Add(N["building"][i]["speed"]);
                bskill.Add(N["building"][i]["skill"]);
                bdefend.Add(N["building"][i]["defend"]);
                bstrength.Add(N["building"][i]["strength"]);
                capacity.Add(N["building"][i]["capacity"]);

                // These name checks are independent ifs, and any name matches at most one of them.
                // An unlisted name still fills the lists but gets no PlayerPrefs entries, so
                // chooseplayer, getIdBuilding and getStatBuilding do nothing for it. If two
                // entries share a name, the later one overwrites the cached values.
                if (bname[i] == "Defensive Workshop")
                {
                    getstatbulding(i);


                    // Capacity is stored as the raw string; chooseplayer converts it with
                    // Convert.ToInt32 when it checks the selection limit.
                    PlayerPrefs.SetString("MaxDefensiveWorkshop", N["building"][i]["capacity"]);
                    PlayerPrefs.SetString("IDDefensiveWorkshop", N["building"][i]["id_card_building"]);
                    PlayerPrefs.SetString("StatusDefensiveWorkshop", buildingstatustemp);
                }
                if (bname[i] == "Speed Workshop")
                {
                    getstatbulding(i);

                    PlayerPrefs.SetString("MaxSpeedWorkshop", N["building"][i]["capacity"]);
                    PlayerPrefs.SetString("IDSpeedWorkshop", N["building"][i]["id_card_building"]);
                    PlayerPrefs.SetString("StatusSpeedWorkshop", buildingstatustemp);
                }
                if (bname[i] == "Goalkeeper Park")
                {
                    getstatbulding(i);

                    PlayerPrefs.SetString("MaxGoalkeeperPark", N["building"][i]["capacity"]);
                    PlayerPrefs.SetString("IDGoalkeeperPark", N["building"][i]["id_card_building"]);
                    PlayerPrefs.SetString("StatusGoalkeeperPark", buildingstatustemp);
                }
                if (bname[i] == "Muscle Park")
                {
                    getstatbulding(i);
                    PlayerPrefs.SetString("MaxMusclePark", N["building"][i]["capacity"]);
                    PlayerPrefs.SetString("IDMusclePark", N["building"][i]["id_card_building"]);
                    PlayerPrefs.SetString("StatusMusclePark", buildingstatustemp);
                }
                if (bname[i] == "Offensive Workshop")
                {
                    getstatbulding(i);

                    PlayerPrefs.SetString("MaxOffensiveWorkshop", N["building"][i]["capacity"]);
                    PlayerPrefs.SetString("IDOffensiveWorkshop", N["building"][i]["id_card_building"]);
                    PlayerPrefs.SetString("StatusOffensiveWorkshop", buildingstatustemp);
                }
                if (bname[i] == "Outdoor Gym")
                {
                    getstatbulding(i);

                    PlayerPrefs.SetString("MaxOutdoorGym", N["building"][i]["capacity"]);
                    PlayerPrefs.SetString("IDOutdoorGym", N["building"][i]["id_card_building"]);
                    PlayerPrefs.SetString("StatusOutdoorGym", buildingstatustemp);
                }
                if (bname[i] == "Public Pool")
                {
                    getstatbulding(i);

                    PlayerPrefs.SetString("MaxPublicPool", N["building"][i]["capacity"]);
                    PlayerPrefs.SetString("IDPublicPool", N["building"][i]["id_card_building"]);
                    PlayerPrefs.SetString("StatusPublicPool", buildingstatustemp);
                }
                if (bname[i] == "Shooting Park")
                {
                    getstatbulding(i);

                    PlayerPrefs.SetString("MaxShootingPark", N["building"][i]["capacity"]);
                    PlayerPrefs.SetString("IDShootingPark", N["building"][i]["id_card_building"]);
                    PlayerPrefs.SetString("StatusShootingPark", buildingstatustemp);
                }
                if (bname[i] == "Strength Workshop")
                {
                    getstatbulding(i);

                    PlayerPrefs.SetString("MaxStrengthWorkshop", N["building"][i]["capacity"]);
                    PlayerPrefs.SetString("IDStrengthWorkshop", N["building"][i]["id_card_building"]);
                    PlayerPrefs.SetString("StatusStrengthWorkshop", buildingstatustemp);
                }
                if (bname[i] == "Technical Field")
                {
                    getstatbulding(i);

                    PlayerPrefs.SetString("MaxTechnicalField", N["building"][i]["capacity"]);
                    PlayerPrefs.SetString("IDTechnicalField", N["building"][i]["id_card_building"]);
                    PlayerPrefs.SetString("StatusTechnicalField", buildingstatustemp);
                }
                if (bname[i] == "Allstar Gym")
                {
                    getstatbulding(i);

                    PlayerPrefs.SetString("MaxAllstarGym", N["building"][i]["capacity"]);
                    PlayerPrefs.SetString("IDAllstarGym", N["building"][i]["id_card_building"]);
                    PlayerPrefs.SetString("StatusAllstarGym", buildingstatustemp);
                }
                if (bname[i] == "Attack Workshop")
                {
                    getstatbulding(i);

                    PlayerPrefs.SetString("MaxAttackWorkshop", N["building"][i]["capacity"]);
                    PlayerPrefs.SetString("IDAttackWorkshop", N["building"][i]["id_card_building"]);
                    PlayerPrefs.SetString("StatusAttackWorkshop", buildingstatustemp);
                }
                if (bname[i] == "Blue Stadium")
                {
                    getstatbulding(i);

                    PlayerPrefs.SetString("MaxBlueStadium", N["building"][i]["capacity"]);
                    PlayerPrefs.SetString("IDBlueStadium", N["building"][i]["id_card_building"]);
                    PlayerPrefs.SetString("StatusBlueStadium", buildingstatustemp);
                }
                if (bname[i] == "Cone Ville")
                {
                    getstatbulding(i);

                    PlayerPrefs.SetString("MaxConeVille", N["building"][i]["capacity"]);
                    PlayerPrefs.SetString("IDConeVille", N["building"][i]["id_card_building"]);
                    PlayerPrefs.SetString("StatusConeVille", buildingstatustemp);
                }
                if (bname[i] == "Cone Workshop")
                {
                    getstatbulding(i);

                    PlayerPrefs.SetString("MaxConeWorkshop", N["building"][i]["capacity"]);
                    PlayerPrefs.SetString("IDConeWorkshop", N["building"][i]["id_card_building"]);
                    PlayerPrefs.SetString("StatusConeWorkshop", buildingstatustemp);
                }
                if (bname[i] == "Dribble Center")
                {
                    getstatbulding(i);

                    PlayerPrefs.SetString("MaxDribbleCenter", N["building"][i]["capacity"]);
                    PlayerPrefs.SetString("IDDribbleCenter", N["building"][i]["id_card_building"]);
                    PlayerPrefs.SetString("StatusDribbleCenter", buildingstatustemp);
                }
                if (bname[i] == "Glove House")
                {
                    getstatbulding(i);

                    PlayerPrefs.SetString("MaxGloveHouse", N["building"][i]["capacity"]);
                    PlayerPrefs.SetString("IDGloveHouse", N["building"][i]["id_card_building"]);
                    PlayerPrefs.SetString("StatusGloveHouse", buildingstatustemp);
                }
                if (bname[i] == "Indoor Stadium")
                {
                    getstatbulding(i);

                    PlayerPrefs.SetString("MaxIndoorStadium", N["building"][i]["capacity"]);
                    PlayerPrefs.SetString("IDIndoorStadium", N["building"][i]["id_card_building"]);
                    PlayerPrefs.SetString("StatusIndoorStadium", buildingstatustemp);
                }
                if (bname[i] == "Bolt Tower")
                {
                    getstatbulding(i);

                    PlayerPrefs.SetString("MaxBoltTower", N["building"][i]["capacity"]);
                    PlayerPrefs.SetString("IDBoltTower", N["building"][i]["id_card_building"]);
                    PlayerPrefs.SetString("StatusBoltTower", buildingstatustemp);
                }
                if (bname[i] == "Deluxe Pool")
                {
                    getstatbulding(i);

                    PlayerPrefs.SetString("MaxDeluxePool", N["building"][i]["capacity"]);
                    PlayerPrefs.SetString("IDDeluxePool", N["building"][i]["id_card_building"]);
                    PlayerPrefs.SetString("StatusDeluxePool", buildingstatustemp);
                }

            }
            // Set only after every building has been processed.
            statusgetbuilding = true;

            // Refreshes the detail texts for the currently selected building, so an open panel
            // shows the fresh capacity and bonuses.
            getStatBuilding();

            blur.SetActive(false);
            loading.SetActive(false);

        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
            blur.SetActive(false);
            loading.SetActive(false);
        }
    }

    /// <summary>
    /// Handles the reply to TrainingPost. It updates the stamina text and shows the popup when
    /// "status" equals the fixed message string checked below. It then rebuilds train and the three
    /// training lists, refreshes each selected card and reloads the buildings, and only then
    /// empties the selection. On error it only logs.
    /// </summary>
    IEnumerator WaitForRequest2(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
            var N = JSONNode.Parse(www.text);
            stamina.text = N["stamina"];

            z = N["player"].Count;
            y = N["training"].Count;
            string status = N["status"];
            // This is an exact string match; any other status leaves the popup hidden, and
            // processing continues either way.
            if (status == "stamina tidak cukup untuk training")
            {
                StartCoroutine(msgpopup());
            }

            // Cleared and rebuilt so the training lists describe the state after the post, which
            // training1 to training7 read to mark used slots.
            train.Clear();
            id_card_player2.Clear();
            id_card_building2.Clear();
            train_time.Clear();

            for (int i = 0; i < z; i++)
            {
                train.Add(N["player"][i]["train"]);


            }
            if (y != 0)
            {
                for (int i = 0; i < y; i++)
                {
                    id_card_player2.Add(N["training"][i]["id_card_player"]);
                    id_card_building2.Add(N["training"][i]["id_card_building"]);
                    train_time.Add(N["training"][i]["time_finish"]);
                }
            }
            // trainplayer is indexed up to selectedplayer.Count, which relies on chooseplayer and
            // unchooseplayer keeping both lists the same length. Each card's Item.gettraining is
            // called, and any card whose child text is empty is set back to white.
            for (int i = 0; i < selectedplayer.Count; i++)
            {
                trainplayer[i].GetComponent<Item>().gettraining();

                if (trainplayer[i].GetComponentInChildren<Text>().text == string.Empty)
                {
                    trainplayer[i].GetComponent<RawImage>().color = Color.white;
                }
            }

            StartCoroutine(SendRequest3());

            // The selection is cleared only after the loop above has used it; clearing it earlier
            // would skip the card refresh.
            trainplayer.Clear();
            selectedplayer.Clear();
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
    }

    /// <summary>
    /// Builds the player request and hands the in-flight WWW to WaitForRequest. The request starts
    /// when the WWW is constructed, and this coroutine finishes after yielding one frame.
    /// </summary>
    IEnumerator SendRequest()
    {
        string url = "http://game.example/api/Post_training/get_player";
        WWWForm form = new WWWForm();

        form.AddField("id_user", PlayerPrefs.GetString("id_user"));


        WWW www = new WWW(url, form);
        StartCoroutine(WaitForRequest(www));

        yield return null;
    }

    /// <summary>
    /// Starts the building request. WaitForRequest calls it on both paths, and WaitForRequest2 and
    /// WaitForRequest4 on success, so each refresh ends by reloading the building data.
    /// </summary>
    IEnumerator SendRequest3()
    {
        string url = "http://game.example/api/Get_mybuilding/get";
        WWWForm form = new WWWForm();

        form.AddField("id_user", PlayerPrefs.GetString("id_user"));


        WWW www = new WWW(url, form);
        StartCoroutine(WaitForRequest3(www));

        yield return null;
    }

    /// <summary>
    /// Posts a training start with the user id, the idbangunan set by getIdBuilding, and one
    /// "id_card_player[]" field per selected player in selection order. With two players selected,
    /// the form carries two such fields. If idbangunan was never looked up, its previous value is
    /// sent.
    /// </summary>
    IEnumerator TrainingPost()
    {
        string url = "http://game.example/api/Post_training/post_insertdata";

        WWWForm form = new WWWForm();

        form.AddField("id_user", PlayerPrefs.GetString("id_user"));
        form.AddField("id_card_building", idbangunan);

        for (int x = 0; x < selectedplayer.Count; x += 1)
        {
            form.AddField("id_card_player[]", selectedplayer[x]);

        }
        WWW www = new WWW(url, form);
        StartCoroutine(WaitForRequest2(www));

        yield return null;
    }


    /// <summary>
    /// Sends the same player request as SendRequest, but its reply goes to WaitForRequest4, which
    /// refreshes only the train list.
    /// </summary>
    IEnumerator getplayerreq()
    {
        string url = "http://game.example/api/Post_training/get_player";
        WWWForm form = new WWWForm();

        form.AddField("id_user", PlayerPrefs.GetString("id_user"));

        WWW www = new WWW(url, form);
        StartCoroutine(WaitForRequest4(www));

        yield return null;
    }

    /// <summary>
    /// Refreshes only the per-player train values, leaving ids, names and the training lists as
    /// they were, then reloads the buildings. On error nothing is reloaded.
    /// </summary>
    IEnumerator WaitForRequest4(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
            var N = JSONNode.Parse(www.text);

            z = N["player"].Count;
            y = N["training"].Count;


            train.Clear();


            for (int i = 0; i < z; i++)
            {
                train.Add(N["player"][i]["train"]);
            }
            StartCoroutine(SendRequest3());
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
    }

    /// <summary>
    /// Maps namabangunan to its cached card id from the ID keys written by WaitForRequest3. An
    /// unlisted name leaves idbangunan at its previous value. A listed name whose key was never
    /// written yields the empty string that PlayerPrefs.GetString returns for a missing key.
    /// </summary>
    public void getIdBuilding()
    {
        if (namabangunan == ("Defensive Workshop"))
        {
            idbangunan = PlayerPrefs.GetString("IDDefensiveWorkshop");
        }
        if (namabangunan == ("Speed Workshop"))
        {
            idbangunan = PlayerPrefs.GetString("IDSpeedWorkshop");
        }
        if (namabangunan == ("Goalkeeper Park"))
        {
            idbangunan = PlayerPrefs.GetString("IDGoalkeeperPark");
        }
        if (namabangunan == ("Muscle Park"))
        {
            idbangunan = PlayerPrefs.GetString("IDMusclePark");
        }
        if (namabangunan == ("Offensive Workshop"))
        {
            idbangunan = PlayerPrefs.GetString("IDOffensiveWorkshop");
        }
        if (namabangunan == ("Outdoor Gym"))
        {
            idbangunan = PlayerPrefs.GetString("IDOutdoorGym");
        }
        if (namabangunan == ("Public Pool"))
        {
            idbangunan = PlayerPrefs.GetString("IDPublicPool");
        }
        if (namabangunan == ("Shooting Park"))
        {
            idbangunan = PlayerPrefs.GetString("IDShootingPark");
        }
        if (namabangunan == ("Strength Workshop"))
        {
            idbangunan = PlayerPrefs.GetString("IDStrengthWorkshop");
        }
        if (namabangunan == ("Technical Field"))
        {
            idbangunan = PlayerPrefs.GetString("IDTechnicalField");
        }
        if (namabangunan == ("Allstar Gym"))
        {
            idbangunan = PlayerPrefs.GetString("IDAllstarGym");
        }
        if (namabangunan == ("Attack Workshop"))
        {
            idbangunan = PlayerPrefs.GetString("IDAttackWorkshop");
        }
        if (namabangunan == ("Blue Stadium"))
        {
            idbangunan = PlayerPrefs.GetString("IDBlueStadium");
        }
        if (namabangunan == ("Cone Ville"))
        {
            idbangunan = PlayerPrefs.GetString("IDConeVille");
        }
        if (namabangunan == ("Cone Workshop"))
        {
            idbangunan = PlayerPrefs.GetString("IDConeWorkshop");
        }
        if (namabangunan == ("Dribble Center"))
        {
            idbangunan = PlayerPrefs.GetString("IDDribbleCenter");
        }
        if (namabangunan == ("Glove House"))
        {
            idbangunan = PlayerPrefs.GetString("IDGloveHouse");
        }
        if (namabangunan == ("Indoor Stadium"))
        {
            idbangunan = PlayerPrefs.GetString("IDIndoorStadium");
        }
        if (namabangunan == ("Bolt Tower"))
        {
            idbangunan = PlayerPrefs.GetString("IDBoltTower");
        }
        if (namabangunan == ("Deluxe Pool"))
        {
            idbangunan = PlayerPrefs.GetString("IDDeluxePool");
        }
    }

    /// <summary>
    /// Fills Building_stat and Building_capacity from the cached Status and Max keys for
    /// namabangunan; a cached capacity of "3" shows "Capacity: 3". An unlisted name leaves both
    /// texts as they were. Each trainingN calls it, and so does WaitForRequest3.
    /// </summary>
    public void getStatBuilding()
    {

        if (namabangunan == ("Defensive Workshop"))
        {
            Building_stat.text = PlayerPrefs.GetString("StatusDefensiveWorkshop");
            Building_capacity.text = "Capacity: " + PlayerPrefs.GetString("MaxDefensiveWorkshop");
        }
        if (namabangunan == ("Speed Workshop"))
        {
            Building_stat.text = PlayerPrefs.GetString("StatusSpeedWorkshop");
            Building_capacity.text = "Capacity: " + PlayerPrefs.GetString("MaxSpeedWorkshop");
        }
        if (namabangunan == ("Goalkeeper Park"))
        {
            Building_stat.text = PlayerPrefs.GetString("StatusGoalkeeperPark");
            Building_capacity.text = "Capacity: " + PlayerPrefs.GetString("MaxGoalkeeperPark");
        }
        if (namabangunan == ("Muscle Park"))
        {
            Building_stat.text = PlayerPrefs.GetString("StatusMusclePark");
            Building_capacity.text = "Capacity: " + PlayerPrefs.GetString("MaxMusclePark");
        }
        if (namabangunan == ("Offensive Workshop"))
        {
            Building_stat.text = PlayerPrefs.GetString("StatusOffensiveWorkshop");
            Building_capacity.text = "Capacity: " + PlayerPrefs.GetString("MaxOffensiveWorkshop");
        }
        if (namabangunan == ("Outdoor Gym"))
        {
            Building_stat.text = PlayerPrefs.GetString("StatusOutdoorGym");
            Building_capacity.text = "Capacity: " + PlayerPrefs.GetString("MaxOutdoorGym");
        }
        if (namabangunan == ("Public Pool"))
        {
            Building_stat.text = PlayerPrefs.GetString("StatusPublicPool");
            Building_capacity.text = "Capacity: " + PlayerPrefs.GetString("MaxPublicPool");
        }
        if (namabangunan == ("Shooting Park"))
        {
            Building_stat.text = PlayerPrefs.GetString("StatusShootingPark");
            Building_capacity.text = "Capacity: " + PlayerPrefs.GetString("MaxShootingPark");
        }
        if (namabangunan == ("Strength Workshop"))
        {
            Building_stat.text = PlayerPrefs.GetString("StatusStrengthWorkshop");
            Building_capacity.text = "Capacity: " + PlayerPrefs.GetString("MaxStrengthWorkshop");
        }
        if (namabangunan == ("Technical Field"))
        {
            Building_stat.text = PlayerPrefs.GetString("StatusTechnicalField");
            Building_capacity.text = "Capacity: " + PlayerPrefs.GetString("MaxTechnicalField");
        }
        if (namabangunan == ("Allstar Gym"))
        {
            Building_stat.text = PlayerPrefs.GetString("StatusAllstarGym");
            Building_capacity.text = "Capacity: " + PlayerPrefs.GetString("MaxAllstarGym");
        }
        if (namabangunan == ("Attack Workshop"))
        {
            Building_stat.text = PlayerPrefs.GetString("StatusAttackWorkshop");
            Building_capacity.text = "Capacity: " + PlayerPrefs.GetString("MaxAttackWorkshop");
        }
        if (namabangunan == ("Blue Stadium"))
        {
            Building_stat.text = PlayerPrefs.GetString("StatusBlueStadium");
            Building_capacity.text = "Capacity: " + PlayerPrefs.GetString("MaxBlueStadium");
        }
        if (namabangunan == ("Cone Ville"))
        {
            Building_stat.text = PlayerPrefs.GetString("StatusConeVille");
            Building_capacity.text = "Capacity: " + PlayerPrefs.GetString("MaxConeVille");
        }
        if (namabangunan == ("Cone Workshop"))
        {
            Building_stat.text = PlayerPrefs.GetString("StatusConeWorkshop");
            Building_capacity.text = "Capacity: " + PlayerPrefs.GetString("MaxConeWorkshop");
        }
        if (namabangunan == ("Dribble Center"))
        {
            Building_stat.text = PlayerPrefs.GetString("StatusDribbleCenter");
            Building_capacity.text = "Capacity: " + PlayerPrefs.GetString("MaxDribbleCenter");
        }
        if (namabangunan == ("Glove House"))
        {
            Building_stat.text = PlayerPrefs.GetString("StatusGloveHouse");
            Building_capacity.text = "Capacity: " + PlayerPrefs.GetString("MaxGloveHouse");
        }
        if (namabangunan == ("Indoor Stadium"))
        {
            Building_stat.text = PlayerPrefs.GetString("StatusIndoorStadium");
            Building_capacity.text = "Capacity: " + PlayerPrefs.GetString("MaxIndoorStadium");
        }
        if (namabangunan == ("Bolt Tower"))
        {
            Building_stat.text = PlayerPrefs.GetString("StatusBoltTower");
            Building_capacity.text = "Capacity: " + PlayerPrefs.GetString("MaxBoltTower");
        }
        if (namabangunan == ("Deluxe Pool"))
        {
            Building_stat.text = PlayerPrefs.GetString("StatusDeluxePool");
            Building_capacity.text = "Capacity: " + PlayerPrefs.GetString("MaxDeluxePool");
        }
    }


    //pemicu array
    public void unchooseplayer(int i, RawImage imgColor, GameObject card)
    {
        // Deselects player i by removing the first matching id from selectedplayer and the card
        // from trainplayer together, then painting the card white. If the id is not in the list,
        // List.Remove changes nothing but the colour is still reset. With an empty selection it
        // only logs.
        if (selectedplayer.Count != 0)
        {
            selectedplayer.Remove(id_card_player[i].ToString());
            trainplayer.Remove(card);
            imgColor.color = Color.white;
        }
        else
        {
            Debug.Log("you don't select any player");

        }
    }


    /// <summary>
    /// Selects player i for the current building only while the selection count is below that
    /// building's cached Max capacity. With capacity "3" and two players chosen, the call adds a
    /// third; with three chosen, 3 &lt; 3 fails and nothing happens. The id and card are added as a
    /// pair and the card takes selectedCol. Calling it again for the same player adds the id again
    /// while under capacity. The Max key must already be cached by WaitForRequest3.
    /// </summary>
    public void chooseplayer(int i, RawImage imgColor, GameObject card)
    {
        if (namabangunan == ("Speed Workshop") && (selectedplayer.Count < Convert.ToInt32(PlayerPrefs.GetString("MaxSpeedWorkshop"))))
        {
            selectedplayer.Add(id_card_player[i].ToString());
            trainplayer.Add(card);
            imgColor.color = selectedCol;
        }
        if (namabangunan == ("Defensive Workshop") && (selectedplayer.Count < Convert.ToInt32(PlayerPrefs.GetString("MaxDefensiveWorkshop"))))
        {
            selectedplayer.Add(id_card_player[i].ToString());
            trainplayer.Add(card);
            imgColor.color = selectedCol;
        }
        if (namabangunan == ("Goalkeeper Park") && (selectedplayer.Count < Convert.ToInt32(PlayerPrefs.GetString("MaxGoalkeeperPark"))))
        {
            selectedplayer.Add(id_card_player[i].ToString());
            trainplayer.Add(card);
            imgColor.color = selectedCol;
        }
        if (namabangunan == ("Muscle Park") && (selectedplayer.Count < Convert.ToInt32(PlayerPrefs.GetString("MaxMusclePark"))))
        {
            selectedplayer.Add(id_card_player[i].ToString());
            trainplayer.Add(card);
            imgColor.color = selectedCol;
        }
        if (namabangunan == ("Offensive Workshop") && (selectedplayer.Count < Convert.ToInt32(PlayerPrefs.GetString("MaxOffensiveWorkshop"))))
        {
            selectedplayer.Add(id_card_player[i].ToString());
            trainplayer.Add(card);
            imgColor.color = selectedCol;
        }
        if (namabangunan == ("Outdoor Gym") && (selectedplayer.Count < Convert.ToInt32(PlayerPrefs.GetString("MaxOutdoorGym"))))
        {
            selectedplayer.Add(id_card_player[i].ToString());
            trainplayer.Add(card);
            imgColor.color = selectedCol;
        }
        if (namabangunan == ("Public Pool") && (selectedplayer.Count < Convert.ToInt32(PlayerPrefs.GetString("MaxPublicPool"))))
        {
            selectedplayer.Add(id_card_player[i].ToString());
            trainplayer.Add(card);
            imgColor.color = selectedCol;
        }
        if (namabangunan == ("Shooting Park") && (selectedplayer.Count < Convert.ToInt32(PlayerPrefs.GetString("MaxShootingPark"))))
        {
            selectedplayer.Add(id_card_player[i].ToString());
            trainplayer.Add(card);
            imgColor.color = selectedCol;
        }
        if (namabangunan == ("Strength Workshop") && (selectedplayer.Count < Convert.ToInt32(PlayerPrefs.GetString("MaxStrengthWorkshop"))))
        {
            selectedplayer.Add(id_card_player[i].ToString());
            trainplayer.Add(card);
            imgColor.color = selectedCol;
        }
        if (namabangunan == ("Technical Field") && (selectedplayer.Count < Convert.ToInt32(PlayerPrefs.GetString("MaxTechnicalField"))))
        {
            selectedplayer.Add(id_card_player[i].ToString());
            trainplayer.Add(card);
            imgColor.color = selectedCol;
        }
        if (namabangunan == ("Allstar Gym") && (selectedplayer.Count < Convert.ToInt32(PlayerPrefs.GetString("MaxAllstarGym"))))
        {
            selectedplayer.Add(id_card_player[i].ToString());
            trainplayer.Add(card);
            imgColor.color = selectedCol;
        }
        if (namabangunan == ("Attack Workshop") && (selectedplayer.Count < Convert.ToInt32(PlayerPrefs.GetString("MaxAttackWorkshop"))))
        {
            selectedplayer.Add(id_card_player[i].ToString());
            trainplayer.Add(card);
            imgColor.color = selectedCol;
        }
        if (namabangunan == ("Blue Stadium") && (selectedplayer.Count < Convert.ToInt32(PlayerPrefs.GetString("MaxBlueStadium"))))
        {
            selectedplayer.Add(id_card_player[i].ToString());
            trainplayer.Add(card);
            imgColor.color = selectedCol;
        }
        if (namabangunan == ("Cone Ville") && (selectedplayer.Count < Convert.ToInt32(PlayerPrefs.GetString("MaxConeVille"))))
        {
            selectedplayer.Add(id_card_player[i].ToString());
            trainplayer.Add(card);
            imgColor.color = selectedCol;
        }
        if (namabangunan == ("Cone Workshop") && (selectedplayer.Count < Convert.ToInt32(PlayerPrefs.GetString("MaxConeWorkshop"))))
        {
            selectedplayer.Add(id_card_player[i].ToString());
            trainplayer.Add(card);
            imgColor.color = selectedCol;
        }
        if (namabangunan == ("Dribble Center") && (selectedplayer.Count < Convert.ToInt32(PlayerPrefs.GetString("MaxDribbleCenter"))))
        {
            selectedplayer.Add(id_card_player[i].ToString());
            trainplayer.Add(card);
            imgColor.color = selectedCol;
        }
        if (namabangunan == ("Glove House") && (selectedplayer.Count < Convert.ToInt32(PlayerPrefs.GetString("MaxGloveHouse"))))
        {
            selectedplayer.Add(id_card_player[i].ToString());
            trainplayer.Add(card);
            imgColor.color = selectedCol;
        }
        if (namabangunan == ("Indoor Stadium") && (selectedplayer.Count < Convert.ToInt32(PlayerPrefs.GetString("MaxIndoorStadium"))))
        {
            selectedplayer.Add(id_card_player[i].ToString());
            trainplayer.Add(card);
            imgColor.color = selectedCol;
        }
        if (namabangunan == ("Bolt Tower") && (selectedplayer.Count < Convert.ToInt32(PlayerPrefs.GetString("MaxBoltTower"))))
        {
            selectedplayer.Add(id_card_player[i].ToString());
            trainplayer.Add(card);
            imgColor.color = selectedCol;
        }
        if (namabangunan == ("Deluxe Pool") && (selectedplayer.Count < Convert.ToInt32(PlayerPrefs.GetString("MaxDeluxePool"))))
        {
            selectedplayer.Add(id_card_player[i].ToString());
            trainplayer.Add(card);
            imgColor.color = selectedCol;
        }
    }

    

    /// <summary>
    /// Opens the collection scene to pick a building for slot 1. Clearing SaveBuildingMap makes the
    /// next Start here show the submit button instead of loading from the server. The static
    /// choosebuilding and buildplace fields on CollectionManager keep their values across the scene
    /// load.
    /// </summary>
    public void selectbuiling1()
    {
        DramelioSystemSingleton.Instance.SaveBuildingMap = false;
        CollectionManager.choosebuilding = true;
        CollectionManager.buildplace = 1;
        go.PindahScene("4.MyCollection");
    }
    /// <summary>
    /// Slot 2 version of selectbuiling1; the variants up to selectbuiling7 differ only in the
    /// buildplace number.
    /// </summary>
    public void selectbuiling2()
    {
        DramelioSystemSingleton.Instance.SaveBuildingMap = false;
        CollectionManager.choosebuilding = true;
        CollectionManager.buildplace = 2;
        go.PindahScene("4.MyCollection");
    }
    public void selectbuiling3()
    {
        DramelioSystemSingleton.Instance.SaveBuildingMap = false;
        CollectionManager.choosebuilding = true;
        CollectionManager.buildplace = 3;
        go.PindahScene("4.MyCollection");
    }
    public void selectbuiling4()
    {
        DramelioSystemSingleton.Instance.SaveBuildingMap = false;
        CollectionManager.choosebuilding = true;
        CollectionManager.buildplace = 4;
        go.PindahScene("4.MyCollection");
    }
    public void selectbuiling5()
    {
        DramelioSystemSingleton.Instance.SaveBuildingMap = false;
        CollectionManager.choosebuilding = true;
        CollectionManager.buildplace = 5;
        go.PindahScene("4.MyCollection");
    }
    public void selectbuiling6()
    {
        DramelioSystemSingleton.Instance.SaveBuildingMap = false;
        CollectionManager.choosebuilding = true;
        CollectionManager.buildplace = 6;
        go.PindahScene("4.MyCollection");
    }
    public void selectbuiling7()
    {
        DramelioSystemSingleton.Instance.SaveBuildingMap = false;
        CollectionManager.choosebuilding = true;
        CollectionManager.buildplace = 7;
        go.PindahScene("4.MyCollection");
    }

    /// <summary>
    /// Slides PanelPlayer down to local y -800 over 0.5 s, the reverse of the move in trainingN.
    /// GameObject.Find only returns active objects, so the panel must be active when this runs.
    /// </summary>
    public void trainingclose()
    {
        LeanTween.moveLocalY(GameObject.Find("PanelPlayer"), -800.0f, 0.5f).setEase(LeanTweenType.easeOutBack);
    }

    /// <summary>
    /// Writes empty strings to building0 through building7 rather than deleting the keys; Start
    /// treats an empty name as an empty slot. building0 is written too, although Start reads only
    /// building1 to building7.
    /// </summary>
    public void resetpref()
    {
        for (int i = 0; i < 8; i++)
        {
            PlayerPrefs.SetString("building" + i.ToString(), string.Empty);
        }
    }

    /// <summary>
    /// Tap handler for slot 1. It reads the building name from the sprite on the object named UPL,
    /// which spritebuilding assigned, then shows that name and its cached stats. training2 to
    /// training7 repeat this with their own slot object, used flag, key, buttons, location and
    /// colour.
    /// </summary>
    public void training1()
    {
        namabangunan = GameObject.Find("UPL").GetComponent<Image>().sprite.name;
        namebuilding.text = namabangunan;
        getStatBuilding();

        // Marks the slot as used when any training entry's id_card_building equals this name. The
        // loop does not stop at the first match, and nothing in this class clears the flag
        // afterwards.
        for (int i = 0; i < id_card_building2.Count; i++)
        {
            if (namabangunan == id_card_building2[i])
            {
                used1 = true;
                Debug.Log("ada yang training1");
            }
        }


        // Removal applies only in remove mode to a slot not marked used. The saved name is
        // blanked, the slot returns to its empty button, and the location is queued to be sent on
        // submit.
        if (remove && !used1)
        {
            PlayerPrefs.SetString("building1", string.Empty);
            buildbutton1.SetActive(true);
            building1.SetActive(false);
            SetRemoveBuilding(Dramelio.ELocationBuilding.LOC1);
        }
            
        // Outside remove mode, the tap opens player selection for this building.
        if(remove == false)
        {
            // player selection phase
            selectedCol = col1;
            // Cards left from the previous selection are painted white if their child text is
            // empty; both lists are then cleared so the new building starts with no players
            // chosen.
            for (int k = 0; k < selectedplayer.Count; k++)
            {
                if (trainplayer[k].GetComponentInChildren<Text>().text == string.Empty)
                {
                    trainplayer[k].GetComponent<RawImage>().color = Color.white;
                }
            }
            trainplayer.Clear();
            selectedplayer.Clear();
            // idbangunan is looked up for the new name before the panel opens, so TrainingPost
            // sends the matching building.
            getIdBuilding();

            // Raises PanelPlayer to local y -405 over 0.25 s, the counterpart of trainingclose.
            LeanTween.moveLocalY(GameObject.Find("PanelPlayer"), -405.0f, 0.25f);
        }
    }
    /// <summary>
    /// Slot 2 version of training1; it reads the sprite on UPR and uses used2, building2 and LOC2.
    /// </summary>
    public void training2()
    {
        namabangunan = GameObject.Find("UPR").GetComponent<Image>().sprite.name;
        namebuilding.text = namabangunan;
        getStatBuilding();
        for (int i = 0; i < id_card_building2.Count; i++)
        {
            if (namabangunan == id_card_building2[i])
            {
                used2 = true;
                Debug.Log("ada yang training2");
            }
        }


        if (remove && !used2)
        {
            PlayerPrefs.SetString("building2", string.Empty);
            buildbutton2.SetActive(true);
            building2.SetActive(false);
            SetRemoveBuilding(Dramelio.ELocationBuilding.LOC2);
        }

        if (remove == false )
        {
            // player selection phase
            selectedCol = col2;
            for (int k = 0; k < selectedplayer.Count; k++)
            {
                if (trainplayer[k].GetComponentInChildren<Text>().text == string.Empty)
                {
                    trainplayer[k].GetComponent<RawImage>().color = Color.white;
                }
            }
            trainplayer.Clear();
            selectedplayer.Clear();
            getIdBuilding();

            LeanTween.moveLocalY(GameObject.Find("PanelPlayer"), -405.0f, 0.25f);
        }
    }
    /// <summary>
    /// Slot 3 version of training1; it reads the sprite on MIDL and uses used3, building3 and LOC3.
    /// </summary>
    public void training3()
    {
        namabangunan = GameObject.Find("MIDL").GetComponent<Image>().sprite.name;
        namebuilding.text = namabangunan;
        getStatBuilding();
        for (int i = 0; i < id_card_building2.Count; i++)
        {
            if (namabangunan == id_card_building2[i])
            {
                used3 = true;
                Debug.Log("ada yang training3");
            }
        }


        if (remove && !used3)
        {
            PlayerPrefs.SetString("building3", string.Empty);
            buildbutton3.SetActive(true);
            building3.SetActive(false);
            SetRemoveBuilding(Dramelio.ELocationBuilding.LOC3);
        }

        if (remove == false )
        {
            // player selection phase
            selectedCol = col3;
            for (int k = 0; k < selectedplayer.Count; k++)
            {
                if (trainplayer[k].GetComponentInChildren<Text>().text == string.Empty)
                {
                    trainplayer[k].GetComponent<RawImage>().color = Color.white;
                }
            }
            trainplayer.Clear();
            selectedplayer.Clear();
            getIdBuilding();

            LeanTween.moveLocalY(GameObject.Find("PanelPlayer"), -405.0f, 0.25f);
        }
    }
        
    /// <summary>
    /// Slot 4 version of training1; it reads the sprite on MIDM and uses used4, building4 and LOC4.
    /// </summary>
    public void training4()
    {
        namabangunan = GameObject.Find("MIDM").GetComponent<Image>().sprite.name;
        namebuilding.text = namabangunan;
        getStatBuilding();
        for (int i = 0; i < id_card_building2.Count; i++)
        {
            if (namabangunan == id_card_building2[i])
            {
                used4 = true;
                Debug.Log("ada yang training4");
            }
        }


        if (remove && !used4)
        {
            PlayerPrefs.SetString("building4", string.Empty);
            buildbutton4.SetActive(true);
            building4.SetActive(false);
            SetRemoveBuilding(Dramelio.ELocationBuilding.LOC4);
        }

        if (remove == false )
        {
            // player selection phase
            selectedCol = col4;
            for (int k = 0; k < selectedplayer.Count; k++)
            {
                if (trainplayer[k].GetComponentInChildren<Text>().text == string.Empty)
                {
                    trainplayer[k].GetComponent<RawImage>().color = Color.white;
                }
            }
            trainplayer.Clear();
            selectedplayer.Clear();
            getIdBuilding();

            LeanTween.moveLocalY(GameObject.Find("PanelPlayer"), -405.0f, 0.25f);
        }
    }
    /// <summary>
    /// Slot 5 version of training1; it reads the sprite on MIDR and uses used5, building5 and LOC5.
    /// </summary>
    public void training5()
    {
        namabangunan = GameObject.Find("MIDR").GetComponent<Image>().sprite.name;
        namebuilding.text = namabangunan;
        getStatBuilding();
        for (int i = 0; i < id_card_building2.Count; i++)
        {
            if (namabangunan == id_card_building2[i])
            {
                used5 = true;
                Debug.Log("ada yang training5");
            }
        }


        if (remove && !used5)
        {
            PlayerPrefs.SetString("building5", string.Empty);
            buildbutton5.SetActive(true);
            building5.SetActive(false);
            SetRemoveBuilding(Dramelio.ELocationBuilding.LOC5);
        }

        if (remove == false )
        {
            // player selection phase
            selectedCol = col5;
            for (int k = 0; k < selectedplayer.Count; k++)
            {
                if (trainplayer[k].GetComponentInChildren<Text>().text == string.Empty)
                {
                    trainplayer[k].GetComponent<RawImage>().color = Color.white;
                }
            }
            trainplayer.Clear();
            selectedplayer.Clear();
            getIdBuilding();

            LeanTween.moveLocalY(GameObject.Find("PanelPlayer"), -405.0f, 0.25f);
        }
    }
    /// <summary>
    /// Slot 6 version of training1; it reads the sprite on DOWNL and uses used6, building6 and
    /// LOC6.
    /// </summary>
    public void training6()
    {
        namabangunan = GameObject.Find("DOWNL").GetComponent<Image>().sprite.name;
        namebuilding.text = namabangunan;
        getStatBuilding();
        for (int i = 0; i < id_card_building2.Count; i++)
        {
            if (namabangunan == id_card_building2[i])
            {
                used6 = true;
                Debug.Log("ada yang training6");
            }
        }


        if (remove && !used6)
        {
            PlayerPrefs.SetString("building6", string.Empty);
            buildbutton6.SetActive(true);
            building6.SetActive(false);
            SetRemoveBuilding(Dramelio.ELocationBuilding.LOC6);
        }

        if (remove == false)
        {
            // player selection phase
            selectedCol = col6;
            for (int k = 0; k < selectedplayer.Count; k++)
            {
                if (trainplayer[k].GetComponentInChildren<Text>().text == string.Empty)
                {
                    trainplayer[k].GetComponent<RawImage>().color = Color.white;
                }
            }
            trainplayer.Clear();
            selectedplayer.Clear();
            getIdBuilding();

            LeanTween.moveLocalY(GameObject.Find("PanelPlayer"), -405.0f, 0.25f);
        }
    }
    /// <summary>
    /// Slot 7 version of training1; it reads the sprite on DOWNR and uses used7, building7 and
    /// LOC7.
    /// </summary>
    public void training7()
    {
        namabangunan = GameObject.Find("DOWNR").GetComponent<Image>().sprite.name;
        namebuilding.text = namabangunan;
        getStatBuilding();
        for (int i = 0; i < id_card_building2.Count; i++)
        {
            if (namabangunan == id_card_building2[i])
            {
                used7 = true;
                Debug.Log("ada yang training7");
            }
        }


        if (remove && !used7)
        {
            PlayerPrefs.SetString("building7", string.Empty);
            buildbutton7.SetActive(true);
            building7.SetActive(false);
            SetRemoveBuilding(Dramelio.ELocationBuilding.LOC7);
        }

        if (remove == false)
        {
            // player selection phase
            selectedCol = col7;
            for (int k = 0; k < selectedplayer.Count; k++)
            {
                if (trainplayer[k].GetComponentInChildren<Text>().text == string.Empty)
                {
                    trainplayer[k].GetComponent<RawImage>().color = Color.white;
                }
            }
            trainplayer.Clear();
            selectedplayer.Clear();
            getIdBuilding();

            LeanTween.moveLocalY(GameObject.Find("PanelPlayer"), -405.0f, 0.25f);
        }
    }

    /// <summary>
    /// Toggles remove mode, but returns early while SubmitButton is visible. Because entering
    /// remove mode shows that button, a second press stops at the guard; the toggle-off branch runs
    /// only if the button was hidden while remove stayed true.
    /// </summary>
    public void removebuilding()
    {
        if (SubmitButton.gameObject.activeSelf)
        {
            return;
        }
        if (!remove)
        {
            remove = true;
            removebut.color = Color.red;
            SubmitButton.gameObject.SetActive(true);
            // RemoveBuilding is emptied on entry, so only slots tapped during this remove session
            // are queued.
            DramelioSystemSingleton.Instance.RemoveBuilding.Clear();
        }
        else if (remove)
        {
            remove = false;
            removebut.color = Color.black;
            SubmitButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Stamina display: WaitForRequest2 sets it from the server, and trainingpost parses it as an
    /// integer.
    /// </summary>
    public Text stamina;

    /// <summary>
    /// Popup that msgpopup shows for one second.
    /// </summary>
    public GameObject message;

    /// <summary>
    /// Sends the current selection only when at least one player is chosen. A stamina text of 1 or
    /// more posts it; 0 or less shows the popup, and an empty selection does nothing.
    /// Convert.ToInt32 throws if the stamina text is not an integer.
    /// </summary>
    public void trainingpost()
    {
        if (selectedplayer.Count != 0)
        {
            if (Convert.ToInt32(stamina.text) >= 1)
            {
                StartCoroutine(TrainingPost());
            }
            else
            {
                StartCoroutine(msgpopup());
            }
        }
        
    }

    /// <summary>
    /// Button entry point for the lighter player refresh through getplayerreq and WaitForRequest4.
    /// </summary>
    public void getplayer()
    {
        StartCoroutine(getplayerreq());
    }
    /// <summary>
    /// Shows the message object for one second of scaled game time, then hides it; overlapping
    /// calls each hide it when their own second ends.
    /// </summary>
    IEnumerator msgpopup()
    {

        message.SetActive(true);

        yield return new WaitForSeconds(1.0f);
        message.SetActive(false);
    }

    private Dictionary<int, string> selectedPlayerInBuilding = new Dictionary<int, string>();
}
