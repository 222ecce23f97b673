using System.Collections;
using UnityEngine;

/// <summary>
/// Menu qui peut se replier en colonne : le gestionnaire de menus réduit sa largeur à WrappedSize.
/// </summary>
public interface IWrappable
{
    bool IsWrap { get; }
    Vector2 WrappedSize { get; }
    IEnumerator Wrap();
    IEnumerator Unwrap();
}
