using System.Collections;
using System.Collections.Generic;
using MapboxAugmentedManager;
using UnityEngine;

/// <summary>
/// Application de base (singleton) : crée la caméra et l'affichage 3D, laisse l'application créer son canvas
/// et son gestionnaire de menus, puis lance l'application.
/// </summary>
public abstract class BaseApplication : MonoBehaviour
{
    private static BaseApplication mInstance;

    public Canvas MainCanvas { get; protected set; }
    public MenuManager MenuMgr { get; protected set; }
    public CameraManager CameraMgr { get; private set; }
    public Display3DManager Disp3D { get; private set; }
    public ICoordinatesSystem CoordSystem { get; private set; }
    public WorldManager WorldMng { get; private set; }

    public static BaseApplication GetInstance()
    {
        return mInstance;
    }

    /// <summary>
    /// Renvoie le module de type T s'il a été démarré ; sinon false et null.
    /// </summary>
    public static bool GetModule<T>(out T module) where T : class
    {
        module = mInstance == null ? null : mInstance.GetComponentInChildren<T>();
        return module != null;
    }

    protected abstract void InitApp();
    protected abstract IEnumerator StartApp();

    private void Awake()
    {
        mInstance = this;
    }

    private void Start()
    {
        // Le monde : centré sur la borne, une unité par mètre
        CoordSystem = new LambertCoordinatesSystem(ConfigurationManager.TabCoord, 1f);
        WorldMng = new WorldManager(CoordSystem);
        CameraMgr = new GameObject("CameraManager").AddComponent<CameraManager>();
        CameraMgr.transform.SetParent(transform, false);
        Disp3D = new Display3DManager();

        InitApp();
        MenuMgr.Setup();
        StartCoroutine(StartApp());
    }
}
