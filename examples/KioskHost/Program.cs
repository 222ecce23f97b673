// The host's part of starting the kiosk, as the Unity engine does it: puts the app class named on the
// command line on a GameObject, runs frames, and takes a finger's actions typed on standard input.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;

string lAppName = "EVLAVAN_App";
for (int i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--app")
        lAppName = args[i + 1];
    else if (args[i] == "--data")
        Engine.StreamingAssetsPath = Path.GetFullPath(args[i + 1]);
    else
    {
        Console.Error.WriteLine("usage: KioskHost [--app EVLAVAN_App|EmptyApp] [--data <StreamingAssets folder>]");
        return 2;
    }
}

Type lAppType = typeof(BaseApplication).Assembly.GetType(lAppName);
if (lAppType == null || !typeof(BaseApplication).IsAssignableFrom(lAppType))
{
    Console.Error.WriteLine("unknown app class: " + lAppName);
    return 2;
}

// Le moteur pose le composant de l'application sur un objet de la scène, puis fait tourner les frames ;
// une erreur au démarrage est écrite dans le journal, comme le fait le moteur
GameObject lAppObject = new GameObject(lAppName);
lAppObject.AddComponent(lAppType);
Engine.Frame();

Console.WriteLine("ready: click|press|release <path>, drag <path> <value>, wait <seconds>, screen, quit");
string lLine;
while ((lLine = Console.ReadLine()) != null)
{
    string[] lWords = lLine.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    if (lWords.Length == 0)
        continue;
    string lArg = lWords.Length > 1 ? lWords[1].Trim() : "";
    try
    {
        switch (lWords[0])
        {
            case "quit":
                return 0;
            case "wait":
                Engine.Run(float.Parse(lArg, System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "screen":
                Canvas lCanvas = BaseApplication.GetInstance().MainCanvas;
                Console.Write(ScreenText.Print(lCanvas.gameObject));
                break;
            case "click":
            case "press":
            case "release":
                GameObject lTarget = Engine.Find(lArg);
                if (lTarget == null)
                {
                    Console.WriteLine("no object at " + lArg);
                    break;
                }
                bool lDone = lWords[0] == "click" ? Finger.Click(lTarget) : lWords[0] == "press" ? Finger.Press(lTarget) : Finger.Release(lTarget);
                if (!lDone)
                    Console.WriteLine("nothing reacts at " + lArg);
                Engine.Frame();
                break;
            case "drag":
                // Comme un doigt : appui, déplacement jusqu'à la valeur, relâchement, une frame entre chaque
                int lSpace = lArg.LastIndexOf(' ');
                GameObject lSlider = lSpace < 0 ? null : Engine.Find(lArg[..lSpace]);
                if (lSlider == null || !Finger.Press(lSlider))
                {
                    Console.WriteLine("no slider at " + lArg);
                    break;
                }
                Engine.Frame();
                if (!Finger.Drag(lSlider, float.Parse(lArg[(lSpace + 1)..], System.Globalization.CultureInfo.InvariantCulture)))
                    Console.WriteLine("nothing reacts at " + lArg);
                Engine.Frame();
                Finger.Release(lSlider);
                Engine.Frame();
                break;
            default:
                Console.WriteLine("unknown action: " + lWords[0]);
                break;
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
    }
}
return 0;
