using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Kalkin
{
    /// <summary>
    /// Courbe dessinée par un shader : les points (normalisés de 0 à 1 sur les deux axes) sont rangés dans une
    /// texture de données que le matériau lit ; les graduations des axes sont des textes posés sur la zone de rendu.
    /// </summary>
    public class ShaderChart : MonoBehaviour
    {
        public enum LineType { Segments }

        public Material m_Material;
        public LineType m_LineType;
        public bool m_UseTransparency;
        public int m_XRes;
        public int m_YRes;
        public float m_TextDeltaX;
        public float m_TextDeltaY;
        public float m_RotX;
        public RectTransform m_RenderingZone;
        public Color markersLabelsFontColor;
        public List<Vector2> m_Positions = new List<Vector2>();
        /// <summary>
        /// Texture de données : un pixel par point, x dans le rouge et y dans le vert.
        /// </summary>
        public Texture2D m_Texture;

        private float mXMin, mXMax, mYMin, mYMax;
        private int mXDivisions, mYDivisions;
        private readonly List<GameObject> mCaptions = new List<GameObject>();

        /// <summary>
        /// Étendue des axes et nombre maximal de graduations de chacun.
        /// </summary>
        public void SetAmplitud(float pXMin, float pXMax, float pYMin, float pYMax, int pXDivisions, int pYDivisions)
        {
            mXMin = pXMin;
            mXMax = pXMax;
            mYMin = pYMin;
            mYMax = pYMax;
            mXDivisions = Mathf.Max(1, pXDivisions);
            mYDivisions = Mathf.Max(1, pYDivisions);
        }

        /// <summary>
        /// Remplace les graduations : valeurs des deux axes suivies de leur unité, réparties sur la zone de rendu.
        /// </summary>
        public void DrawCaptions(string pXUnit, string pYUnit)
        {
            foreach (GameObject lCaption in mCaptions)
            {
                Destroy(lCaption);
            }
            mCaptions.Clear();
            for (int i = 0; i <= mXDivisions; i++)
            {
                float t = (float)i / mXDivisions;
                AddCaption("X" + i, mXMin + (mXMax - mXMin) * t, pXUnit, new Vector2(t, -m_TextDeltaY));
            }
            for (int i = 0; i <= mYDivisions; i++)
            {
                float t = (float)i / mYDivisions;
                AddCaption("Y" + i, mYMin + (mYMax - mYMin) * t, pYUnit, new Vector2(-m_TextDeltaX, t));
            }
        }

        private void AddCaption(string pName, float pValue, string pUnit, Vector2 pAnchor)
        {
            GameObject lCaption = new GameObject(pName);
            RectTransform lRect = lCaption.AddComponent<RectTransform>();
            lRect.SetParent(m_RenderingZone, false);
            lRect.anchorMin = pAnchor;
            lRect.anchorMax = pAnchor;
            Text lText = lCaption.AddComponent<Text>();
            lText.text = pValue.ToString("0.#", CultureInfo.InvariantCulture) + " " + pUnit;
            lText.color = markersLabelsFontColor;
            mCaptions.Add(lCaption);
        }

        /// <summary>
        /// Range les points dans la texture de données.
        /// </summary>
        public void CreateTexture()
        {
            m_Texture = new Texture2D(Mathf.Max(1, m_Positions.Count), 1);
            for (int i = 0; i < m_Positions.Count; i++)
            {
                m_Texture.SetPixel(i, 0, new Color(m_Positions[i].x, m_Positions[i].y, 0, 1));
            }
            m_Texture.Apply();
        }
    }
}
