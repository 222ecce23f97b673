/// <summary>
/// Base des objets de carte, sous le nom qu'emploient les fiches pour ses modes ; tout est dans MapObject.
/// </summary>
public abstract class MapBaseObject
{
    /// <summary>
    /// Hybrid : état normal (mode 0) ; AR : objet mis en avant (mode 1).
    /// </summary>
    public enum eMapMode { Hybrid = 0, AR = 1 }
}
