using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base des gestionnaires de menus : construit les menus des noeuds et gère la navigation par Url.
/// </summary>
public abstract class MenuManager : MonoBehaviour
{
    public string CurrentUrl { get; set; }

    public abstract void Setup();
    public abstract void UpdateLanguage();
    public abstract void NavigateTo(string url);

    /// <summary>
    /// Navigue vers l'Url du noeud, pour que la logique du gestionnaire s'applique.
    /// </summary>
    public void NavigateTo(DataNode node)
    {
        NavigateTo(node.Url);
    }

    protected void Update()
    {
    }
}
