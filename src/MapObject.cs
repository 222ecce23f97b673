using System;
using GMaps;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Objet de carte d'un noeud (point ou trace), construit depuis la géométrie GeoJSON du noeud (mètres Lambert-93),
/// avec son GameObject dans le monde 3D, masqué à sa création.
/// </summary>
public abstract class MapObject : MapBaseObject
{
    // Distance minimale d'où la caméra regarde un objet, en mètres
    private const float cViewDistance = 500f;

    protected GameObject mGameObject;

    public DataNode Data { get; set; }
    /// <summary>
    /// Le module qui affiche l'objet (les traces), sinon null.
    /// </summary>
    public TrackModule RefModule { get; private set; }

    /// <summary>
    /// Un Point ou une Track selon la géométrie du noeud ; null sans géométrie reconnue.
    /// </summary>
    public static MapObject FromNode(DataNode pNode)
    {
        JSONNode lGeometry = pNode.Behaviour.WorldNode;
        if (lGeometry == null)
        {
            return null;
        }
        JSONNode lCoords = lGeometry["coordinates"];
        if (lGeometry["type"] == "Point")
        {
            Point lPoint = new Point();
            lPoint.Data = pNode;
            lPoint.GPSCoord = new GPSCoords(lCoords[0].AsFloat, lCoords[1].AsFloat);
            lPoint.LoadObject();
            lPoint.CreateGameObject(null);
            return lPoint;
        }
        if (lGeometry["type"] == "LineString")
        {
            Vector3[] lPoints = new Vector3[lCoords.Count];
            for (int i = 0; i < lPoints.Length; i++)
            {
                lPoints[i] = BaseApplication.GetInstance().CoordSystem.GPSToWorld(new GPSCoords(lCoords[i][0].AsFloat, lCoords[i][1].AsFloat));
            }
            Track lTrack = new Track();
            lTrack.Data = pNode;
            lTrack.Points = lPoints;
            lTrack.Simulable = lPoints.Length > 1;
            lTrack.LoadObject();
            TrackModule lModule;
            BaseApplication.GetModule(out lModule);
            lTrack.CreateGameObject(lModule);
            return lTrack;
        }
        return null;
    }

    /// <summary>
    /// Calcule ce qui dépend de la géométrie (positions posées sur le terrain...).
    /// </summary>
    public abstract void LoadObject();

    /// <summary>
    /// Le GameObject de l'objet, cliquable, masqué ; sous le module s'il y en a un.
    /// </summary>
    public virtual GameObject CreateGameObject(TrackModule pModule)
    {
        RefModule = pModule;
        mGameObject = new GameObject(Data != null ? Data.Id : GetType().Name);
        mGameObject.SetActive(false);
        if (pModule != null)
        {
            mGameObject.transform.SetParent(pModule.transform, false);
        }
        mGameObject.AddComponent<PritetroSelectable>().mapObj = this;
        return mGameObject;
    }

    public void Show()
    {
        if (mGameObject != null)
        {
            mGameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        if (mGameObject != null)
        {
            mGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 0 : normal, 1 : sélectionné, 2 : actif (les valeurs de ModuleMode) ; un objet sélectionné ou actif est affiché.
    /// </summary>
    public virtual void SetMode(int pMode)
    {
        if (pMode > 0)
        {
            Show();
        }
    }

    public void SetMode(eMapMode pMode)
    {
        SetMode((int)pMode);
    }

    /// <summary>
    /// Où placer la caméra pour voir l'objet.
    /// </summary>
    public abstract Vector3 GetCamPositionToViewObject();

    // Vue plongeante à 45° depuis le sud, d'assez loin pour voir un rayon pRadius (en unités du monde)
    protected Vector3 ViewFrom(Vector3 pCentre, float pRadius)
    {
        float lDistance = Math.Max(pRadius * 2f, cViewDistance * BaseApplication.GetInstance().CoordSystem.Scale) * 0.70710678f;
        return pCentre + new Vector3(0, lDistance, -lDistance);
    }
}
