namespace ConfigDefinition
{
    /// <summary>
    /// Fichier de configuration : seulement nommé (alias) par les fichiers ; la lecture est dans ConfigurationManager.
    /// </summary>
    public class ConfigFile
    {
    }
}
