/// <summary>
/// Noeud de l'arbre des données.
/// </summary>
public class DataNode
{
    public string Url { get; private set; }
}
