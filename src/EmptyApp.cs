/*
 * Sets up a minimal application. InitApp builds one screen-space overlay canvas that also carries
 * the event system, the standalone input module and an EmptyMenuManager. StartApp then shows all
 * 3D content and ends after one frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class EmptyApp : BaseApplication
{
    protected override void InitApp()
    {
        // Initialise la caméra et les Canvas
        GameObject lCanvasObj = new GameObject("Empty");
        MainCanvas = lCanvasObj.AddComponent<Canvas>();
        MainCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
        
        lCanvasObj.AddComponent<EventSystem>();
        lCanvasObj.AddComponent<StandaloneInputModule>();

        MenuMgr = lCanvasObj.AddComponent<EmptyMenuManager>();
        // Both rects start at 0,0 with size 1,1, so the camera covers the whole screen and no area
        // is kept for a menu.
        CameraMgr.SetRectView(new Rect(0.0f, 0.0f, 1.0f, 1.0f), new Rect(0.0f, 0.0f, 1.0f, 1.0f));
    }
    
    protected override IEnumerator StartApp()
    {
        Disp3D.ShowAll();
        yield return null;
    }
}
