/*
 * On each tap or click while fokustap is true, asks the Vuforia camera for one triggered
 * autofocus.
 */
using UnityEngine;
using Vuforia;

public class autofocus : MonoBehaviour {

    public static bool fokus = true;
	public static bool fokustap = true;

	
	// Update is called once per frame
	void Update () {

		if (fokustap)
		{
			if (Input.GetMouseButtonDown(0))
			{
				CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
			}

		}
		


	}
}
