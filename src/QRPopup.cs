/*
 * SetQR parents the popup under the main canvas, stretches it to fill it, and makes the popup's
 * own Button destroy it on click. For a non-empty URL it then draws a 512-size QR sprite and fills
 * the address.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ZXing.QrCode;
using ZXing;

public class QRPopup : MonoBehaviour{

    public RectTransform RectTr { get; set; }

    public void SetQR (string URL, string Adresse="", string altText="") { 

        RectTr = GetComponent<RectTransform>();
        RectTr.transform.SetParent(BaseApplication.GetInstance().MainCanvas.transform);
        RectTr.offsetMin = Vector2.zero;
        RectTr.offsetMax = Vector2.zero;
        RectTr.GetComponent<Button>().onClick.AddListener(() => { Destroy(this.gameObject); });

        // For an empty or null URL the method stops here, so the popup still fills the canvas and
        // closes on click, but the QR image and texts keep their prefab content.
        if(string.IsNullOrEmpty(URL)){
            return;
        }

        Sprite lSprite = Utils.StringToQRCode(URL, Color.white, new Color(.1f,.1f,.1f), 512);
        
        transform.Find("QRcode").GetComponent<Image>().sprite = lSprite;
        RectTr.Find("Adresse").GetComponent<Text>().text = Adresse;

        // A non-empty altText replaces the info text and hides the Title child.
        if(!string.IsNullOrEmpty(altText)){
            transform.Find("InfoText").GetComponent<Text>().text = altText;
            transform.Find("Title").gameObject.SetActive(false);
        }
    }

    public System.Collections.IEnumerator OnClose()
    {
        try
        {
            Destroy(gameObject);
        }
        catch
        {
        }
        yield break;
    }
}
