using System.Collections.Generic;

namespace ConfigDefinition
{
    /// <summary>
    /// Clé d'une donnée ou d'un style : son nom (la clé lue dans le JSON ou le style), son type, sa description
    /// et, pour une clé relative à un noeud, son parent. Chaque classe *Data / *Style en déclare des instances statiques.
    /// </summary>
    public abstract class InfosEnum
    {
        public enum InfosType { String, Image, Color, Integer, Float, Boolean, Node, StringArray, ImageArray, Vector, Vector2, Vector4 }
        public enum EnumerationType { Data, Style }
        public enum MenuType { Main, MenuItem, Breadcrumb, Module, Other, Popup, Template }

        // Toutes les clés déclarées ; un même nom peut l'être plusieurs fois
        private static readonly List<InfosEnum> mAll = new List<InfosEnum>();

        private readonly string mName;

        public InfosType Type { get; private set; }
        public string Description { get; private set; }
        public InfosEnum Parent { get; private set; }

        /// <summary>
        /// Nom de la clé ; une clé enfant ne donne que son propre nom, lu dans le noeud parent.
        /// </summary>
        public string Value { get { return mName; } }

        protected InfosEnum(string name, InfosType type, string desc, InfosEnum parent = null)
        {
            mName = name;
            Type = type;
            Description = desc;
            Parent = parent;
            lock (mAll)
            {
                mAll.Add(this);
            }
        }

        public abstract EnumerationType GetEnumType();
        public abstract string GetRefClassName();
        public abstract MenuType GetMenuType();

        public override string ToString()
        {
            return mName;
        }
    }
}
