/// <summary>
/// Courbe d'avancement d'une animation d'interface.
/// </summary>
public enum InterpolationType
{
    Lerp
}
