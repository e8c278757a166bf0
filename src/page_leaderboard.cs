/*
 * Tracks the current leaderboard page and drives the next and back arrows. swipeInt is a
 * zero-based page index bounded by valueSwipeint_min and valueSwipeint_max, while the page numbers
 * sent to leaderboard.Getpage_dataleaderboard are one-based. Update enables each arrow only while
 * the index is away from that arrow's bound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class page_leaderboard : MonoBehaviour
{
    public leaderboard leaderboardManager;
    public Sprite spritePageAktif;
    public Sprite spritePageNonAktif;
    public GameObject[] menu;
    public int swipeInt;
    public int swipeleft = 1;
    public int swiperight = 1;
    public int nopage;
    public int valueSwipeint_min;
    public int valueSwipeint_max;
    public bool swipeBoolKanan;
    public bool swipeBoolKiri;
    public Sprite nextOff;
    public Sprite nextOn;
    public Sprite backOff;
    public Sprite backOn;
    public GameObject buttonNext;
    public GameObject buttonBack;
    public int banyaknyaPage;

    // Update is called once per frame
    void Update()
    {
        // Arrow states refresh only while the leaderboard has paging enabled.
        if(leaderboardManager.pagingAktif)
        {
            if(swipeInt == valueSwipeint_min)
            {
                swipeBoolKiri = false;
                buttonBack.GetComponent<Image>().sprite = backOff;
                buttonBack.GetComponent<Button>().interactable = false;
            }
            else
            {
                swipeBoolKiri = true;
                buttonBack.GetComponent<Image>().sprite = backOn;
                buttonBack.GetComponent<Button>().interactable = true;
            }

            if(swipeInt == valueSwipeint_max)
            {
                swipeBoolKanan = false;
                buttonNext.GetComponent<Image>().sprite = nextOff;
                buttonNext.GetComponent<Button>().interactable = false;
            }
            else
            {
                swipeBoolKanan = true;
                buttonNext.GetComponent<Image>().sprite = nextOn;
                buttonNext.GetComponent<Button>().interactable = true;
            }
        }
    }

    public void resetPage()
    {
        StartCoroutine(goreset());
    }

    IEnumerator goreset()
    {
        // The minimum resets at once, while the index, page number and arrow flags reset after
        // half a second.
        valueSwipeint_min = 0;
        yield return new WaitForSeconds(0.5f);
        swipeInt = 0;
        nopage = 1;
        swipeBoolKiri = false;
        swipeBoolKanan = false;
    }

    private void GeserKanan(int i)
    {
        // Requests the page after the current one: from swipeInt 2, which is page 3, this asks for
        // page 4.
        nopage = swipeInt + 2;

        leaderboardManager.Getpage_dataleaderboard(nopage);
    }

    private void GeserKiri(int i)
    {
        // i is the index before nextInfo or backInfo changes it, which equals the previous page's
        // one-based number: from swipeInt 2, which is page 3, this asks for page 2.
        nopage = i;
        leaderboardManager.Getpage_dataleaderboard(nopage);
    }

    public void nextInfo()
    {
        

        if(swipeBoolKanan == true)
        {
            GeserKanan(swipeInt);
            swipeInt = swipeInt+1;
        }
    }

    public void backInfo()
    {
        if(swipeBoolKiri == true)
        {
            GeserKiri(swipeInt);
            swipeInt = swipeInt - 1;
        }
    }

    public void firstPage()
    {
        swipeInt = 0;
        nopage = 1;
        leaderboardManager.Getpage_dataleaderboard(1);
    }

    public void lastpage()
    {
        // valueSwipeint_max is the last zero-based index, so the last page number is one higher.
        swipeInt = valueSwipeint_max;
        nopage = valueSwipeint_max+1;
        leaderboardManager.Getpage_dataleaderboard(nopage);
    }

    
}
