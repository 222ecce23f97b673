/// <summary>
/// Modes d'un module et des objets de la carte : 0 normal, 1 sélectionné, 2 actif.
/// </summary>
public enum ModuleMode
{
    Inactive = 0,
    Passive = 1,
    Active = 2
}
