using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Affichage 3D des objets de carte des noeuds : tout afficher ou tout masquer.
/// </summary>
public class Display3DManager
{
    public bool Visible { get; private set; }

    public void ShowAll()
    {
        Visible = true;
    }

    public void HideAll()
    {
        Visible = false;
    }
}
