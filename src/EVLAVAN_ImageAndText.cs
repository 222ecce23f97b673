/*
 * Create builds the component through Utils from the EVLAVAN_ImageAndText name. SetImageAndText
 * then looks up a Style by name, finds the Icon and Text children, sets the sprite, colours the
 * text with the fiche text colour and writes the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class EVLAVAN_ImageAndText : MonoBehaviour {

	const string cImageAndTextBlocPrefab = "EVLAVAN_ImageAndText";
	protected Text mDescTxt;
	protected Image mDescIcon;

	public static EVLAVAN_ImageAndText Create(){
		return Utils.CreateObjectWithComponent<EVLAVAN_ImageAndText>(cImageAndTextBlocPrefab);
	}
	protected void FindAndLinkObjects(Style ficheStyle){
		mDescIcon = transform.Find("Icon").GetComponent<Image>();
		mDescTxt = transform.Find("Text").GetComponent<Text>();
	}
	public void SetImageAndText(string pTxt, Sprite pImg, string StyleName){
		Style lStyle = Style.GetStyle(StyleName);
		FindAndLinkObjects(lStyle);
		mDescIcon.sprite = pImg;
		mDescTxt.color = lStyle.GetColor(EVLAVAN_FicheStyle.FicheTextColor);
		mDescTxt.text = pTxt;
	}
}
