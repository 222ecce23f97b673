/// <summary>
/// Base des styles de fiche.
/// </summary>
public abstract class FicheBaseStyle : InfosEnum
{
    protected FicheBaseStyle(string name, InfosType type, string desc) : base(name, type, desc) { }
}
