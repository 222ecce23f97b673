using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cercle de direction qui fait tourner la caméra, posé sur le canvas principal ; sa taille suit la place
/// que le menu laisse à la vue 3D.
/// </summary>
public class CamRotatorModule : MonoBehaviour
{
    private RectTransform mCircle;

    private void Start()
    {
        GameObject lCircle = new GameObject("DirectionCircle");
        mCircle = lCircle.AddComponent<RectTransform>();
        mCircle.SetParent(BaseApplication.GetInstance().MainCanvas.transform, false);
        mCircle.anchorMin = Vector2.zero;
        mCircle.anchorMax = Vector2.zero;
        mCircle.pivot = Vector2.zero;
        lCircle.AddComponent<Image>();
    }

    /// <summary>
    /// Taille du cercle et sa position depuis le coin bas gauche de l'écran.
    /// </summary>
    public void Resize(Vector2 pSize, Vector2 pPosition)
    {
        mCircle.sizeDelta = pSize;
        mCircle.anchoredPosition = pPosition;
    }
}
