using UnityEngine;

/// <summary>
/// Partie d'un menu placé sur une grille : sa taille en cases, qu'on peut réduire pour que tout tienne.
/// </summary>
public interface IAutoMenuPart
{
    RectTransform RectTr { get; }
    int realWidth { get; }
    int realHeight { get; }
    void ResetSize();
    void ReduceSize();
}
