using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Module démarré par l'application (configuration "modules") avec son style.
/// </summary>
public interface IModule
{
    /// <summary>
    /// Coroutine de mise en place, avec le style du module et éventuellement les noeuds qu'il gère.
    /// </summary>
    IEnumerator Setup(Style pStyle, List<DataNode> pNode = null);
    /// <summary>
    /// Change de mode (un ModuleMode) ; vrai si le mode est pris en compte.
    /// </summary>
    bool SetMode(int pMode);
    void UpdateModule();
    void UpdateLanguage();
}
