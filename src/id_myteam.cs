/*
 * Makes a leaderboard row button open that entry's details. On enable, it finds _MatchManager,
 * takes that object's leaderboard and APIMatch components, and binds the click to klik with this
 * row's id.
 */
using UnityEngine;
using UnityEngine.UI;

public class id_myteam : MonoBehaviour {

    public string id;
    public GameObject manager;
    APIMatch apiManager;
    leaderboard leaderboardManager;

    private void OnEnable()
    {
        manager = GameObject.Find("_MatchManager");
        leaderboardManager = manager.GetComponent<leaderboard>();
        apiManager = manager.GetComponent<APIMatch>();

        // The listener of an earlier enable is taken off first, so a re-enabled row fires klik once.
        transform.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        transform.gameObject.GetComponent<Button>().onClick.AddListener(() => { klik(id); });
    }

    /// <summary>
    /// Plays the click sound and disables the match button only for the row named
    /// Buttondetail_user. It then clears the match button's listeners and requests details for _id
    /// with false as the first argument.
    /// </summary>
    void klik(string _id)
    {
        leaderboardManager.soundklik.Play();
        if(transform.gameObject.name == "Buttondetail_user"){
        leaderboardManager.buttonMatch.GetComponent<Button>().interactable = false;
        }else
        {
        leaderboardManager.buttonMatch.GetComponent<Button>().interactable = true;
        }
        leaderboardManager.buttonMatch.GetComponent<Button>().onClick.RemoveAllListeners();
        apiManager.leaderboard_getdetail_user(false, _id);
    }
}
