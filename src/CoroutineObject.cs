using UnityEngine;

/// <summary>
/// Objet partagé qui porte les coroutines qui doivent continuer quand leur demandeur est désactivé.
/// </summary>
public class CoroutineObject : MonoBehaviour
{
    private static CoroutineObject mInstance;

    public static CoroutineObject GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new GameObject("CoroutineObject").AddComponent<CoroutineObject>();
        }
        return mInstance;
    }
}
