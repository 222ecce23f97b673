using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EVLAVAN_App : BaseApplication
{
    protected override void InitApp()
    {
        // The canvas prefab must be under a Resources folder as "EVLAVANCanvas" and contain a
        // MenuManager child, or MenuMgr stays null.
        MainCanvas = GameObject.Instantiate(Resources.Load<GameObject>("EVLAVANCanvas")).GetComponent<Canvas>();
        MenuMgr = MainCanvas.GetComponentInChildren<MenuManager>();
        // The 3D view takes the right 40% of the screen width and the middle 80% of its height,
        // the same rect for both arguments.
        CameraMgr.SetRectView(new Rect(0.55f, 0.1f, 0.4f, 0.8f), new Rect(0.55f, 0.1f, 0.4f, 0.8f));
    }

    protected override IEnumerator StartApp()
    {
        // Shown then immediately hidden, so the 3D display starts hidden.
        Disp3D.ShowAll();
        Disp3D.HideAll();
        MenuMgr.NavigateTo("/");
        yield return null;
    }
}
