/*
 * Shows the connection error panel at full scale, or hides it by collapsing its height to zero,
 * each over a 0.5 s tween.
 */
using UnityEngine;

public class erorConnection : MonoBehaviour {
    public GameObject panelErrConnection;

    public void panelConnection(bool show)
    {
        if(show)
        {
            LeanTween.scale(panelErrConnection, new Vector3(1f, 1f, 1f), 0.5f).setEase(LeanTweenType.easeInOutQuint);

        }else
        {
            LeanTween.scale(panelErrConnection, new Vector3(1f, 0f, 1f), 0.5f).setEase(LeanTweenType.easeInOutQuint);

        }
    }
}
