/*
 * Shows a scrollable strip of video and image thumbnails with a large preview and a fullscreen
 * view. SetItems clears the old strip, adds one button per video and then one per non-null image,
 * previews the first, and starts SetVideos on the shared coroutine object to load the players.
 * Clicking a thumbnail puts its texture into PreviewZone and rebinds the preview's button.
 * Clicking the preview opens FullScreenImages at that thumbnail's index.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EVLAVAN_ImageViewer : MonoBehaviour
{
    /// <summary>
    /// Holds the thumbnail buttons with every video first and every image after, so an index here
    /// also locates the item in mVideos followed by mImages.
    /// </summary>
    private readonly List<Button> mItems = new List<Button>();

    private readonly List<string> mVideos = new List<string>();
    private readonly List<Texture2D> mImages = new List<Texture2D>();
    /// <summary>
    /// Pairs each video player with the media path it must load. CreateMovie fills it, SetVideos
    /// reads it one frame later, and it is cleared on each rebuild.
    /// </summary>
    private readonly Dictionary<UIVideoPlayer, string> mPlayersAndFile = new Dictionary<UIVideoPlayer, string>();

    private const string cResourcesPath = "EVLAVAN_ImageViewer";

    public FullScreenImages associatedFullscreen;
    public RectTransform PreviewZone;
    public RectTransform itemsFather;
    public Font descriptionFont;
    public int fontSize;
    public bool showDescription;

    private RectTransform mRT;
    private ScrollRect mScrollRect;
    private IEnumerator mSetVideos;

    public static EVLAVAN_ImageViewer CreateImageViewer()
    {
        return Instantiate(Resources.Load<GameObject>(cResourcesPath)).GetComponent<EVLAVAN_ImageViewer>();
    }

    /// <summary>
    /// Steps the scroll by smoothDeltaTime / content width * 200 in normalized units. At 0.016 s
    /// and 3200-wide content this is 0.016 / 3200 * 200 = 0.001, so wider content moves less per
    /// call.
    /// </summary>
    private void LeftClicked(object sender, System.EventArgs e)
    {
        mScrollRect.normalizedPosition -= new Vector2(Time.smoothDeltaTime / mScrollRect.content.sizeDelta.x * 200f, 0);
    }

    private void RightClicked(object sender, System.EventArgs e)
    {
        mScrollRect.normalizedPosition += new Vector2(Time.smoothDeltaTime / mScrollRect.content.sizeDelta.x * 200f, 0);
    }

    public void SetItems(List<Texture2D> pImageItems, List<string> pVideoItems, Style pStyle)
    {
        // mRT must be set before the Create calls below, because they size each thumbnail from its
        // height.
        mRT = GetComponent<RectTransform>();
        mScrollRect = GetComponentInChildren<ScrollRect>();
        transform.localRotation = Quaternion.identity;

        GetComponent<Image>().color = pStyle.GetColor(FicheBaseStyle.FicheBackgroundColor);
        itemsFather.GetComponent<Image>().color = Color.white;

        //On supprime tous les objets liés 
        ClearItems();

        foreach (string lVid in pVideoItems)
        {
            Button lBut = null;
            lBut = CreateMovie(lVid, itemsFather);
            if (lBut != null)
            {
                mItems.Add(lBut);
                // lBut is declared inside the loop, so each listener captures and reports its own
                // button.
                lBut.onClick.AddListener(() => { OnImageClicked(lBut); });
                mVideos.Add(lVid);
            }
        }

        // Images follow the videos. CreateButton returns null for a null texture, and such entries
        // are left out of both mItems and mImages, so the two stay aligned.
        foreach (Texture2D lImage in pImageItems)
        {
            Button lBut = null;
            lBut = CreateButton(lImage, itemsFather);
            if (lBut != null)
            {
                mItems.Add(lBut);
                lBut.onClick.AddListener(() => { OnImageClicked(lBut); });
                mImages.Add(lImage);
            }
        }

        //On simule un click pour que la premiere image selectionne soit la premiere image, ou compris les images fullscreen
        if (mItems.Count > 0)
            OnImageClicked(mItems[0]);
        // Runs on the shared coroutine object, so it keeps going while this viewer is inactive;
        // a rebuild and OnDestroy stop it.
        if (mSetVideos != null)
            CoroutineObject.GetInstance().StopCoroutine(mSetVideos);
        mSetVideos = SetVideos();
        CoroutineObject.GetInstance().StartCoroutine(mSetVideos);
    }

    private void OnImageClicked(Button pButton)
    {
        // If the button's RawImage has no texture, the preview picture and its label keep what
        // they showed before.
        Texture lTexture = pButton.GetComponent<RawImage>().mainTexture;
        RawImage lBigPic = PreviewZone.GetComponentInChildren<RawImage>();

        if (lTexture != null)
        {
            lBigPic.texture = lTexture;

            SizeToParent(lBigPic);

            if (showDescription)
            {

                // The label is a child of PreviewZone, made on the first click.
                Text lDescTxt = PreviewZone.GetComponentInChildren<Text>();
                if (lDescTxt == null)
                {
                    lDescTxt = new GameObject("Text_" + lTexture.name).AddComponent<Text>();
                    lDescTxt.alignment = TextAnchor.MiddleCenter;
                    lDescTxt.text = lTexture.name;
                    lDescTxt.font = descriptionFont;
                    lDescTxt.fontSize = fontSize;
                    // SetParent keeps the world transform, so rotation and scale are reset
                    // afterwards. The anchors place the label over the middle 80% of the width and
                    // the bottom 15% of the height.
                    lDescTxt.transform.SetParent(PreviewZone);
                    lDescTxt.transform.localRotation = Quaternion.identity;
                    lDescTxt.rectTransform.anchorMin = new Vector2(0.1f, 0f);
                    lDescTxt.rectTransform.anchorMax = new Vector2(0.9f, 0.15f);
                    lDescTxt.rectTransform.anchoredPosition3D = Vector3.zero;
                    lDescTxt.rectTransform.offsetMin = Vector2.zero;
                    lDescTxt.rectTransform.offsetMax = Vector2.zero;
                    lDescTxt.gameObject.AddComponent<Outline>();
                    lDescTxt.transform.localScale = Vector3.one;
                }
                else
                {
                    lDescTxt.text = lTexture.name;
                }
            }
        }
        else
        {
            UIVideoPlayer player = pButton.GetComponent<UIVideoPlayer>();
        }

        // The listeners are replaced rather than added, so a preview click opens only the most
        // recently selected thumbnail.
        Button lButPrev = PreviewZone.GetComponent<Button>();
        lButPrev.onClick.RemoveAllListeners();
        lButPrev.onClick.AddListener(() =>
        {
            //on ne peut pas mettre UnityEvent et passer l'arg donc je crée cette méthode
            OnPreviewImageClicked(pButton);
        });
    }


    /// <summary>
    /// Fits the image inside its parent's rect at the texture's aspect ratio, by height first and
    /// by width if it is too wide. For an 800x600 parent and a 1920x1080 texture, h = 600 and w =
    /// 1066.7 &gt; 800, so w = 800 and h = 450. padding is the fraction left free: 0.1 sizes the
    /// image to 90% of the bounds. If the parent has no RectTransform, the current sizeDelta is
    /// returned unchanged.
    /// </summary>
    public Vector2 SizeToParent(RawImage image, float padding = 0f)
    {
        var parent = image.transform.parent.GetComponent<RectTransform>();
        var imageTransform = image.GetComponent<RectTransform>();
        if (!parent) { return imageTransform.sizeDelta; } //if we don't have a parent, just return our current width;

        padding = 1 - padding;
        float w = 0, h = 0;
        float ratio = (float)image.texture.width / (float)image.texture.height;
        var rect = new Rect(0, 0, parent.rect.width, parent.rect.height);
        // The world z angle is rounded first, so a rotation of 90 or 270 degrees counts as lying
        // on its side.
        if (Mathf.RoundToInt(imageTransform.eulerAngles.z) % 180 == 90)
        {
            //Invert the bounds if the image is rotated
            rect.size = new Vector2(rect.height, rect.width);
        }
        //Size by height first
        h = rect.height * padding;
        w = h * ratio;
        if (w > rect.width * padding)
        { //If it doesn't fit, fallback to width;
            w = rect.width * padding;
            h = w / ratio;
        }
        imageTransform.sizeDelta = new Vector2(w, h);
        return imageTransform.sizeDelta;
    }


    private void OnPreviewImageClicked(Button pButton)
    {
        if (associatedFullscreen == null)
        {
            associatedFullscreen = FullScreenImages.CreateFullScreenImages();
        }
        associatedFullscreen.gameObject.SetActive(true);
        // IndexOf gives the clicked button's place in mItems, which follows the same
        // videos-then-images order as the two lists passed here.
        associatedFullscreen.SetItems(mVideos, mImages, mItems.IndexOf(pButton));
    }

    /// <summary>
    /// Destroys the buttons along with their texture; the lists are cleared afterwards, so
    /// iteration is unaffected.
    /// </summary>
    private void ClearItems()
    {
        mPlayersAndFile.Clear();
        foreach (Button lButton in mItems)
        {
            // Each texture is read before its button is destroyed. The textures handed to SetItems
            // are destroyed here on the next SetItems, so from then on the viewer owns them.
            Texture lTexture = lButton.GetComponent<RawImage>().texture;
            Destroy(lButton.gameObject);
            Destroy(lTexture);
        }
        mItems.Clear();
        mVideos.Clear();
        mImages.Clear();
    }

    private void OnDestroy()
    {
        // StopAllCoroutines only covers coroutines run on this behaviour. SetVideos runs on
        // CoroutineObject and must be stopped there separately.
        StopAllCoroutines();
        if (mSetVideos != null)
            CoroutineObject.GetInstance().StopCoroutine(mSetVideos);
    }

    private IEnumerator SetVideos()
    {
        WaitForEndOfFrame lWait = new WaitForEndOfFrame();
        yield return lWait;//On attend une frame après la création pour etre sur que les UIVideoPlayer sont bien créés

        foreach (KeyValuePair<UIVideoPlayer, string> kVP in mPlayersAndFile)
        {
            kVP.Key.SetVideo(kVP.Value);
        }

        //il faut attendre la preparation de tous les videoplayer pour afficher la premiere. Y'a pas de callback facilement alors jsuis grand méchant jaune
        bool lAllPrepared = false;
        // Polls at every end of frame until each player reports isPrepared. Every prepared player
        // is sent to frame 300 on each pass until the slowest one is ready. With no videos, the
        // loop ends after a single pass.
        while (!lAllPrepared)
        {
            lAllPrepared = true;
            bool lPrepared = true;
            foreach (KeyValuePair<UIVideoPlayer, string> kVP in mPlayersAndFile)
            {
                lPrepared = kVP.Key.Player.isPrepared;
                lAllPrepared &= lPrepared;
                if (lPrepared)
                {
                    kVP.Key.SetFrame(300);
                }
            }
            yield return lWait;
        }
    }

    private Button CreateButton(Texture2D lImage, RectTransform pParent)
    {
        if (lImage == null)
        {
            return null;
        }

        GameObject lNewObj;
        lNewObj = new GameObject(lImage.name);
        RectTransform lRTObj = lNewObj.AddComponent<RectTransform>();
        lRTObj.SetParent(pParent);
        lRTObj.localRotation = Quaternion.identity;
        RawImage lRawImage = lNewObj.AddComponent<RawImage>();
        lRawImage.texture = lImage;
        Button lButView = lNewObj.AddComponent<Button>();

        // The item is anchored to the parent's left edge and stretched over its full height, with
        // its pivot at the left middle.
        lRTObj.anchorMin = new Vector2(0, 0f);
        lRTObj.anchorMax = new Vector2(0, 1f);
        lRTObj.pivot = new Vector2(0, 0.5f);
        lRTObj.offsetMin = Vector2.zero;
        lRTObj.offsetMax = Vector2.zero;

        // The height is the viewer's height, capped at the texture's own height so that small
        // images are not enlarged, and the width follows the aspect ratio. A 300-high viewer and a
        // 1024x768 image give 400 x 300, and a 200x100 image gives 200 x 100. Abs covers a
        // negative sizeDelta under stretched anchors.
        float lHeight = Mathf.Min(Mathf.Abs(mRT.sizeDelta.y), lImage.height);
        float lWidth = (lHeight * lImage.width / lImage.height);
        lRTObj.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, lWidth);
        lRTObj.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, lHeight);
        // SetParent kept the world scale, so the scale is reset to one here.
        lRTObj.localScale = Vector3.one;
        return lButView;
    }

    private Button CreateMovie(string lMedia, RectTransform pParent)
    {
        UIVideoPlayer lVidPlay = UIVideoPlayer.CreateVideoPlayer(pParent);
        lVidPlay.SetActiveButtons(false);
        // The player is registered here, but it only receives its media file from SetVideos a
        // frame later.
        mPlayersAndFile.Add(lVidPlay, lMedia);

        RectTransform lRT = lVidPlay.GetComponent<RectTransform>();
        lRT.localRotation = Quaternion.identity;
        Button lButView = lVidPlay.gameObject.AddComponent<Button>();

        lRT.anchorMin = new Vector2(0, 0f);
        lRT.anchorMax = new Vector2(0, 1f);
        lRT.pivot = new Vector2(0, 0.5f);
        lRT.offsetMin = Vector2.zero;
        lRT.offsetMax = Vector2.zero;

        float lHeight = Mathf.Abs(mRT.sizeDelta.y);
        // Videos get a fixed 16:10 box, so a 300-high viewer gives 480 wide. The height is not
        // set, so it stays stretched to the parent through the zero offsets.
        float lWidth = lHeight * 16f / 10f; //format en paré un peu arbitraire
        lRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, lWidth);
        lRT.localScale = Vector3.one;

        // The label shows the file name without its folder or extension, so clips/intro.mp4 shows
        // intro.
        if (showDescription)
        {
            string path = Path.GetFileNameWithoutExtension(lMedia);
            Text lDescTxt = new GameObject("Text_" + path).AddComponent<Text>();
            lDescTxt.alignment = TextAnchor.MiddleCenter;
            lDescTxt.text = path;
            lDescTxt.font = descriptionFont;
            lDescTxt.fontSize = fontSize;
            lDescTxt.transform.SetParent(lRT);
            lDescTxt.transform.localRotation = Quaternion.identity;
            lDescTxt.rectTransform.anchorMin = new Vector2(0.1f, 0f);
            lDescTxt.rectTransform.anchorMax = new Vector2(0.9f, 0.15f);
            lDescTxt.rectTransform.anchoredPosition3D = Vector3.zero;
            lDescTxt.rectTransform.offsetMin = Vector2.zero;
            lDescTxt.rectTransform.offsetMax = Vector2.zero;
            lDescTxt.gameObject.AddComponent<Outline>();
            lDescTxt.transform.localScale = Vector3.one;
        }

        ///Icone play
        GameObject lPlayGo = new GameObject("Play");
        lPlayGo.transform.SetParent(lRT);
        Image lIcon = lPlayGo.AddComponent<Image>();
        lIcon.sprite = Resources.Load<Sprite>("VideoPlayer_Play");

        // Centres a 60x60 play icon over the thumbnail.
        RectTransform lIconRT = lIcon.rectTransform;
        lIconRT.anchorMin = new Vector2(0.5f, 0.5f);
        lIconRT.anchorMax = new Vector2(0.5f, 0.5f);
        lIconRT.pivot = new Vector2(0.5f, 0.5f);
        lIconRT.offsetMin = new Vector2(0, 0f);
        lIconRT.offsetMax = new Vector2(0, 0f);
        lIconRT.anchoredPosition3D = Vector3.zero;
        lIconRT.localScale = Vector3.one;
        lIconRT.localRotation = Quaternion.identity;
        lIconRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 60);
        lIconRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 60);

        return lButView;
    }
}
