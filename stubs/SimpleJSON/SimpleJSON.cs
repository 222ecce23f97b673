// Small replacement for the SimpleJSON library, written from the project's calls (parsing is handed on to System.Text.Json).
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

#pragma warning disable CS0660, CS0661 // == compares with strings and null only

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>
        /// Lit un texte JSON ; les virgules finales sont acceptées.
        /// </summary>
        public static JSONNode Parse(string pText)
        {
            using (JsonDocument lDoc = JsonDocument.Parse(pText, new JsonDocumentOptions { AllowTrailingCommas = true }))
            {
                return new JSONNode(lDoc.RootElement);
            }
        }
    }

    /// <summary>
    /// Noeud JSON en lecture. Une clé absente, un indice hors limites ou un null JSON donnent le noeud
    /// absent : il est égal à null, se lit "" / 0 / Count 0, et on peut encore l'indexer.
    /// </summary>
    public class JSONNode
    {
        private static readonly JSONNode mMissing = new JSONNode();

        private readonly bool mExists;
        private readonly string mValue = "";
        // Eléments d'un tableau, ou valeurs d'un objet dans l'ordre du texte
        private readonly List<JSONNode> mItems = new List<JSONNode>();
        private readonly Dictionary<string, JSONNode> mFields = new Dictionary<string, JSONNode>();

        private JSONNode()
        {
        }

        internal JSONNode(JsonElement pElement)
        {
            mExists = pElement.ValueKind != JsonValueKind.Null;
            switch (pElement.ValueKind)
            {
                case JsonValueKind.Object:
                    foreach (JsonProperty lProp in pElement.EnumerateObject())
                    {
                        JSONNode lChild = new JSONNode(lProp.Value);
                        mFields[lProp.Name] = lChild;
                        mItems.Add(lChild);
                    }
                    break;
                case JsonValueKind.Array:
                    foreach (JsonElement lItem in pElement.EnumerateArray())
                    {
                        mItems.Add(new JSONNode(lItem));
                    }
                    break;
                case JsonValueKind.String:
                    mValue = pElement.GetString();
                    break;
                case JsonValueKind.Null:
                    break;
                default:
                    // nombres et booléens : leur texte
                    mValue = pElement.GetRawText();
                    break;
            }
        }

        public JSONNode this[string pKey]
        {
            get { return pKey != null && mFields.TryGetValue(pKey, out JSONNode lNode) ? lNode : mMissing; }
        }

        public JSONNode this[int pIndex]
        {
            get { return pIndex >= 0 && pIndex < mItems.Count ? mItems[pIndex] : mMissing; }
        }

        public int Count { get { return mItems.Count; } }

        public string Value { get { return mValue; } }

        /// <summary>
        /// 0 for an absent or empty value; a text that is no number throws (the callers fall back to a text order).
        /// </summary>
        public double AsDouble
        {
            get { return mValue == "" ? 0 : double.Parse(mValue, NumberStyles.Float, CultureInfo.InvariantCulture); }
        }

        public float AsFloat { get { return (float)AsDouble; } }

        public int AsInt { get { return (int)AsDouble; } }

        public static implicit operator string(JSONNode pNode)
        {
            return pNode == null ? null : pNode.mValue;
        }

        /// <summary>
        /// Vrai pour true, faux pour false ; sinon vrai si le noeud existe et a une valeur ou des enfants.
        /// </summary>
        public static implicit operator bool(JSONNode pNode)
        {
            if (pNode == null)
            {
                return false;
            }
            return bool.TryParse(pNode.mValue, out bool lValue) ? lValue : pNode.mValue != "" || pNode.Count > 0;
        }

        public static bool operator ==(JSONNode pNode, string pText)
        {
            bool lExists = !ReferenceEquals(pNode, null) && pNode.mExists;
            return pText == null ? !lExists : lExists && pNode.mValue == pText;
        }

        public static bool operator !=(JSONNode pNode, string pText)
        {
            return !(pNode == pText);
        }
    }
}
