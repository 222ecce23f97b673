using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MapboxAugmentedManager;
using UnityEngine;

/// <summary>
/// Application de base (singleton) : crée la caméra et l'affichage 3D, laisse l'application créer son canvas
/// et son gestionnaire de menus, puis lance l'application.
/// </summary>
public abstract class BaseApplication : MonoBehaviour
{
    private static BaseApplication mInstance;
    // Les modules démarrés, trouvés même quand leur objet est désactivé
    private readonly List<MonoBehaviour> mModules = new List<MonoBehaviour>();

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
        module = mInstance == null ? null : mInstance.mModules.OfType<T>().FirstOrDefault();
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
        // Configuration, styles, traductions puis l'arbre des données
        ConfigurationManager.Load();
        Style.Load();
        LanguageManager.Load();
        DataManager.GetInstance().Load();

        // Le monde : centré sur la borne, une unité par mètre
        CoordSystem = new LambertCoordinatesSystem(ConfigurationManager.TabCoord, 1f);
        WorldMng = new WorldManager(CoordSystem);
        CameraMgr = new GameObject("CameraManager").AddComponent<CameraManager>();
        CameraMgr.transform.SetParent(transform, false);
        Disp3D = new Display3DManager();

        InitApp();
        StartModules();
        MenuMgr.Setup();
        StartCoroutine(StartApp());
    }

    /// <summary>
    /// Crée chaque module de la configuration sur son propre objet et lance sa mise en place avec son style.
    /// </summary>
    private void StartModules()
    {
        foreach ((string lClass, string lStyle) in ConfigurationManager.Modules)
        {
            GameObject lObject = new GameObject(lClass);
            lObject.transform.SetParent(transform, false);
            MonoBehaviour lModule = (MonoBehaviour)lObject.AddComponent(typeof(BaseApplication).Assembly.GetType(lClass));
            mModules.Add(lModule);
            if (lModule is IModule lIModule)
            {
                StartCoroutine(lIModule.Setup(Style.GetStyle(lStyle)));
            }
        }
    }
}
