using SimpleJSON;

namespace ConfigDefinition
{
    /// <summary>
    /// Comportement d'un noeud, lu dans son objet "behaviour" :
    /// { "main": {"template", "style"}, "menuitem": {...}, "breadcrumb": {...}, "world": { géométrie GeoJSON, "style" } }.
    /// Un modèle absent vaut "" ; un style absent ou inconnu vaut null.
    /// </summary>
    public class Behaviour
    {
        public string MainTemplate { get; private set; }
        public Style MainStyle { get; private set; }
        public string MenuItemTemplate { get; private set; }
        public Style MenuItemStyle { get; private set; }
        public string BreadcrumbTemplate { get; private set; }
        public Style BreadcrumbStyle { get; private set; }
        /// <summary>
        /// Géométrie GeoJSON en Lambert-93 ; un objet vide si le noeud n'en a pas.
        /// </summary>
        public JSONNode WorldNode { get; private set; }
        public Style WorldStyle { get; set; }

        public Behaviour(JSONNode pNode)
        {
            MainTemplate = pNode["main"]["template"].Value;
            MainStyle = Style.GetStyle(pNode["main"]["style"]);
            MenuItemTemplate = pNode["menuitem"]["template"].Value;
            MenuItemStyle = Style.GetStyle(pNode["menuitem"]["style"]);
            BreadcrumbTemplate = pNode["breadcrumb"]["template"].Value;
            BreadcrumbStyle = Style.GetStyle(pNode["breadcrumb"]["style"]);
            WorldNode = pNode["world"] == null ? JSON.Parse("{}") : pNode["world"];
            WorldStyle = Style.GetStyle(pNode["world"]["style"]);
        }
    }
}
