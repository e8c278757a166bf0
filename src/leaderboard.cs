/*
 * Drives the leaderboard panel's grade tabs and page requests. Start fetches the APIMatch on the
 * same GameObject and stores the user id on the match manager. The public handlers set
 * pagingAktif, which page_leaderboard reads each frame; they highlight the tab for the chosen
 * grade and ask APIMatch for the leaderboard or the user's own entry. gradeStatus remembers the
 * last grade chosen so that later page requests reuse it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class leaderboard : MonoBehaviour
{
    public APIMatch ApiMatchManager;
    public MatchManager matchManager;
    public AudioSource soundklik;

    [Header("detail player")]

    public GameObject panelLeaderboard;
    public string urlimg_detailuser;
    public Sprite sprite_detailuser;
    public Image img_detailuser;
    public Text txt_username_detailuser;
    public Text txt_formation_detailuser;
    public Text txt_coach_detailuser;
    public Text txt_rate_detailuser;

    [Header("list player")]
    public GameObject grid;
    public GameObject prefabList;
    public GameObject prefabNodata;

    [Header("leaderboard")]
    public GameObject gridLeaderboard;
    public GameObject bt_samegrade;
    public GameObject bt_nextgrade;
    public GameObject bt_prevgrade;
    public Sprite sprite_samegrade_enable;
    public Sprite sprite_samegrade_disable;
    public Sprite sprite_next_enable;
    public Sprite sprite_next_disable;
    public Sprite sprite_prev_enable;
    public Sprite sprite_prev_disable;

    [Header("data list user")]

    public GameObject[] dataleaderboard;
    public GameObject Paneluser_OnLeaderboard;
    public Text txt_username_user;
    public Text txt_rank_user;
    public Text txt_rate_user;
    public GameObject bt_detailUser;
    public GameObject buttonMatch;

    [Header("paging")]
    public string gradeStatus;
    public int banyaknyaPage;
    public bool pagingAktif;
    public page_leaderboard pageLeaderboardManager;


    // Start is called before the first frame update
    void Start()
    {
        ApiMatchManager = GetComponent<APIMatch>();
        pagingAktif = false;
        gradeStatus = "on_grade";

        // Without a saved "id_user", the match manager falls back to id "1".
        if(PlayerPrefs.HasKey("id_user"))
        {
            matchManager.id_user = PlayerPrefs.GetString("id_user");
            print("ID USER "+ matchManager.id_user);
        }
        else
        {
            matchManager.id_user = "1";
        }


    }

    #region GetLeaderbord


    /// <summary>
    /// Dims all three tabs, then lights only the same-grade tab, without changing gradeStatus,
    /// before requesting the user's detail.
    /// </summary>
    public void GetdataUser_leaderboard()
    {
        pagingAktif = true;

        bt_samegrade.GetComponent<Image>().sprite = sprite_samegrade_disable;
        bt_nextgrade.GetComponent<Image>().sprite = sprite_next_disable;
        bt_prevgrade.GetComponent<Image>().sprite = sprite_prev_disable;

        bt_samegrade.GetComponent<Image>().sprite = sprite_samegrade_enable;
        ApiMatchManager.leaderboard_getdetail_user(true, matchManager.id_user);
    }

    /// <summary>
    /// Scaling Y to 0 over half a second collapses the panel; clearing pagingAktif stops
    /// page_leaderboard from updating the arrows.
    /// </summary>
    public void closeLeaderboard()
    {
        LeanTween.scale(panelLeaderboard, new Vector3(1,0,1), 0.5f).setEase(LeanTweenType.easeOutQuint);
        pagingAktif = false;
        gradeStatus = "on_grade";
    }

    /// <summary>
    /// Only "on_grade", "up_grade" and "down_grade" update gradeStatus and light a tab. Any other
    /// string leaves every tab dim and gradeStatus unchanged, yet it is still sent to
    /// showLeaderboard; each call here asks for page 1.
    /// </summary>
    public void GetdataLeaderboard(string grade)
    {
        pagingAktif = true;

        bt_samegrade.GetComponent<Image>().sprite = sprite_samegrade_disable;
        bt_nextgrade.GetComponent<Image>().sprite = sprite_next_disable;
        bt_prevgrade.GetComponent<Image>().sprite = sprite_prev_disable;

        if(grade == "on_grade")
        {
            gradeStatus = "on_grade";
            bt_samegrade.GetComponent<Image>().sprite = sprite_samegrade_enable;
        }
        else if(grade == "up_grade")
        {
            gradeStatus = "up_grade";
            bt_nextgrade.GetComponent<Image>().sprite = sprite_next_enable;
        }
        else if(grade == "down_grade")
        {
            gradeStatus = "down_grade";
            bt_prevgrade.GetComponent<Image>().sprite = sprite_prev_enable;
        }


        ApiMatchManager.showLeaderboard(grade, 1, true);
    }

    /// <summary>
    /// halaman is the one-based page number from page_leaderboard; the grade comes from the last
    /// tab chosen, not from a parameter.
    /// </summary>
    public void Getpage_dataleaderboard(int halaman)
    {
        pagingAktif = true;

        bt_samegrade.GetComponent<Image>().sprite = sprite_samegrade_disable;
        bt_nextgrade.GetComponent<Image>().sprite = sprite_next_disable;
        bt_prevgrade.GetComponent<Image>().sprite = sprite_prev_disable;

        if(gradeStatus == "on_grade")
        {
            bt_samegrade.GetComponent<Image>().sprite = sprite_samegrade_enable;
        }
        else if(gradeStatus == "up_grade")
        {
            bt_nextgrade.GetComponent<Image>().sprite = sprite_next_enable;
        }
        else if(gradeStatus == "down_grade")
        {
            bt_prevgrade.GetComponent<Image>().sprite = sprite_prev_enable;
        }
        ApiMatchManager.showLeaderboard(gradeStatus, halaman, false);
    }

    #endregion
}
