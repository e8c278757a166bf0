/*
 * Tweens players to local X -182 on next or 182 on previous, over 0.25 seconds with quad easing.
 */
using UnityEngine;

public class ButtonNextPrev : MonoBehaviour {
    public GameObject players;

    public void BtnNext()
    {
        LeanTween.moveLocalX(players, -182f, 0.25f).setEase(LeanTweenType.easeInOutQuad);
    }
    public void BtnPrev()
    {
        LeanTween.moveLocalX(players, 182f, 0.25f).setEase(LeanTweenType.easeInOutQuad);
    }
}
