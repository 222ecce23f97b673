/*
 * Fades a bottom and a top shadow image as the linked scrollbar moves; the "Shadow" style decides
 * whether each shadow is shown and which sprite it uses.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;
using UnityEngine.UI;


public class ShadowScript : MonoBehaviour {

  public Scrollbar scrollbar;

  Image bottomImg;
  Image topImg;

  float lastValue;


  void Start() {
    Style style = Style.GetStyle("Shadow");

    GameObject shadow = transform.Find("BottomShadow").gameObject;
    bottomImg = shadow.GetComponent<Image>();

    if (style.GetString(ShadowStyle.shadow_enable) == "true") {
      shadow.SetActive(true);
      bottomImg.sprite = style.GetSprite(ShadowStyle.shadow_image);
      bottomImg.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    }else{
      // With the bottom shadow off, the whole object is deactivated, which also stops Update from
      // running.
      this.gameObject.SetActive(false);
    }


    //Top shadow
    GameObject shadowTop = transform.Find("TopShadow").gameObject;
    topImg = shadowTop.GetComponent<Image>();

    if (style.GetString(ShadowStyle.shadowTop_enable) == "true") {
      shadowTop.SetActive(true);
      topImg.sprite = style.GetSprite(ShadowStyle.shadowTop_image);
      topImg.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    }else {
      shadowTop.SetActive(false);
    }
  }

  void Update() {

    if (lastValue != scrollbar.value) {
      lastValue = scrollbar.value;

      // A natural-log curve clamped to 0.01..1: value 0 gives ln(0.1)+1 ≈ -1.30, raised to 0.01;
      // 0.5 gives about 0.49; 1 gives about 1.10, cut to 1.
      float valueShad = (float)Math.Max(0.01f, Math.Log(scrollbar.value + 0.1f) + 1);
      valueShad = Math.Min(1, valueShad);

      bottomImg.color = new Color(1.0f, 1.0f, 1.0f, valueShad);

      if (topImg != null) {
        // The top shadow takes the complement, so the two fade against each other.
        topImg.color = new Color(1.0f, 1.0f, 1.0f, 1.0f - valueShad);
      }

    }

    // If no more scroll, hide the shadows
    
    if (scrollbar.size == 1) {
      // Runs every frame, not only on change, so both stay hidden while the content fits.
      bottomImg.color = new Color(bottomImg.color.r, bottomImg.color.g, bottomImg.color.b, 0);
      if (topImg != null) {
        topImg.color = new Color(topImg.color.r, topImg.color.g, topImg.color.b, 0);
      }
    }

  }

}
