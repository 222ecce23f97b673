using UnityEngine;

/// <summary>
/// Caméra 3D : la zone de l'écran où elle s'affiche.
/// </summary>
public class CameraManager : MonoBehaviour
{
    /// <summary>
    /// Zone actuelle de la vue, en fractions de l'écran.
    /// </summary>
    public Rect RectView { get; private set; }
    /// <summary>
    /// Zone de référence, à laquelle la vue revient.
    /// </summary>
    public Rect BaseRect { get; private set; }

    public void SetRectView(Rect pRect, Rect pBaseRect)
    {
        RectView = pRect;
        BaseRect = pBaseRect;
    }
}
