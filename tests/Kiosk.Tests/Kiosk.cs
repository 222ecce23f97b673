using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// Starts an app as the host does, on a data folder of the tests, and acts as a finger would.
/// </summary>
public static class Kiosk
{
    public static string Data(string pName)
    {
        return Path.Combine(System.AppContext.BaseDirectory, "Data", pName);
    }

    /// <summary>
    /// pData: a folder name under Data, or a full path; pPersistent: the persistent data of an earlier run, else a new folder.
    /// </summary>
    public static T Start<T>(string pData, string pPersistent = null) where T : BaseApplication
    {
        Engine.Reset();
        Engine.StreamingAssetsPath = Data(pData);
        Engine.PersistentDataPath = pPersistent ?? Directory.CreateTempSubdirectory().FullName;
        // the lists' pools of items are static, as in the program: a new app in this process starts with none
        foreach (System.Type lList in new[] { typeof(EVLAVAN_GridSelectorMenuList), typeof(EVLAVAN_TGVMenu), typeof(Helios.Client.Isochrone.SimpleListMenu) })
        {
            ((IDictionary)lList.GetField("MenuItemStock", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        }
        // nor the paged menu's office of an earlier app
        EVLAVAN_PagedMenu.orderingRef = null;
        T lApp = new GameObject(typeof(T).Name).AddComponent<T>();
        Engine.Run(1f);
        return lApp;
    }

    /// <summary>
    /// A tap on the button at that path, then frames for the given time.
    /// </summary>
    public static void Click(string pPath, float pSeconds = 1f)
    {
        GameObject lTarget = Engine.Find(pPath);
        Assert.True(lTarget != null, "no object at " + pPath);
        Assert.True(Finger.Click(lTarget), "nothing reacts at " + pPath);
        Engine.Run(pSeconds);
    }

    public static string Screen()
    {
        return ScreenText.Print(BaseApplication.GetInstance().MainCanvas.gameObject);
    }

    public static void AssertNoErrors()
    {
        Assert.Empty(Engine.Logs.Where(l => l.StartsWith("Error")));
    }
}
