/*
 * Builds the breadcrumb bar for a node. Init walks the node's URL from its parent upward, looks up
 * each shorter prefix in DataManager, and adds a styled separator for each node found after the
 * first; the layout is then rebuilt one frame later. Wrap opens a drop-down list from the
 * wrappedMenu prefab showing an ancestor's children, and Unwrap starts its closing animation.
 * _isWrap and wrappedReference are the state these steps share, and OnClose unwraps before
 * destroying the bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The layout group lines up the separators in a row; the rebuild in RebuildLayoutNextFrame depends on it.
/// </summary>
[RequireComponent(typeof(HorizontalLayoutGroup))]
public class EVLAVAN_Arianne : MonoBehaviour, IMenu<EVLAVAN_ArianneStyle, EVLAVAN_ArianneData>, IWrappable
{
    public RectTransform RectTr { get; set; }
    public DataNode CurrentData { get; set; }
    public bool IsSelected { get; set; }
    public bool IsPopup { get { return false; } }
    public bool IsWrap { get { return _isWrap; } }
    public Vector2 WrappedSize {get { return new Vector2(250, 920); } }

    private string[] tokens;
    private int level;

    public GameObject separator;
    private bool isFirst = true;
    private bool _isWrap = false;

    public GameObject wrappedMenu;

    private IMenu<InfosEnum, InfosEnum> wrappedReference;
    private GameObject wrappedGO;


    public void Init(DataNode data, RectTransform parent, Style style)
    {
        CurrentData = data;
        RectTr = GetComponent<RectTransform>();
        transform.SetParent(parent, false);
        this.tokens = data.Url.Split('/'); // ex: /Randonnee/DR52/FR-123456
        this.level = tokens.Length;
        GameObject temp = (GameObject)Resources.Load("EVLAVAN_IconBreadcrumb");
        // level counts down from tokens.Length - 1 while above 3. For example, "/a/b/c/d/e" has 6
        // tokens, so level takes 5 then 4 and GetLeveledURL yields "/a/b/c/d" then "/a/b/c". URLs
        // of four tokens or fewer add nothing.
        for (level--; level > 3; level--)
        {
            string iconUrl = GetLeveledURL();
            DataNode node = DataManager.GetInstance().GetNode(iconUrl);
            if (node != null)
            {
                if (!isFirst) //n'affiche rien au premier breadcrumb
                {
                    GameObject sep = Instantiate(separator);
                    sep.transform.SetParent(transform, false);

                    Image image = sep.GetComponent<Image>();
                    image.sprite = style.GetSprite(EVLAVAN_ArianneStyle.SeparatorIcon);
                    image.color = style.GetColor(EVLAVAN_ArianneStyle.SeparatorColor);

                    // The walk runs from deep to shallow and each separator is moved to the front,
                    // so later separators end up to the left of earlier ones.
                    sep.transform.SetAsFirstSibling();
                }
                GameObject template = (GameObject)Resources.Load(node.Behaviour.BreadcrumbTemplate);
                isFirst = false;
            }
        }
        StartCoroutine(RebuildLayoutNextFrame());
    }


    IEnumerator RebuildLayoutNextFrame()
    {
        yield return null;
        LayoutRebuilder.ForceRebuildLayoutImmediate(RectTr);
    }
    private string GetLeveledURL()
    {
        string leveled_url = "";
        for (int i = 1; i < level; i++)
        {
            leveled_url += "/" + tokens[i];
        }
        return leveled_url;
    }

    public void Deselect(DataNode pNode)
    {
    }

    public void Init(DataNode pDesc, Transform pParent, Style pStyle)
    {
        Init(pDesc, pParent as RectTransform, pStyle);
    }

    /// <summary>
    /// Closing the bar also closes the drop-down list when one is open, then removes the bar.
    /// </summary>
    public IEnumerator OnClose()
    {
        if(wrappedReference != null)
        {
            yield return Unwrap();
        }
        Destroy(gameObject);
    }

    public IEnumerator OnOpen()
    {
        yield break;
    }

    public void Select(DataNode pNode)
    {
    }

    /// <summary>
    /// Shows the children of the parent node; for EVLAVAN_Fiche main templates it goes up one more
    /// level, so a detail page lists its siblings' parent's children.
    /// </summary>
    public IEnumerator Wrap()
    {
        string nodeToShow = CurrentData.Url;
        // Drops the last segment, so "/a/b/c" becomes "/a/b", and the Fiche case below makes it
        // "/a". The URL must contain a '/': LastIndexOf returns -1 otherwise, and Substring(0, -1)
        // throws.
        nodeToShow = nodeToShow.Substring(0, nodeToShow.LastIndexOf('/'));
        if (CurrentData.Behaviour.MainTemplate.StartsWith("EVLAVAN_Fiche"))
        {
            nodeToShow = nodeToShow.Substring(0, nodeToShow.LastIndexOf('/'));
        }

        // La liste dépliée vient du prefab relié dans wrappedMenu
        wrappedGO = Instantiate(wrappedMenu);
        wrappedReference = wrappedGO.GetComponent<IMenu<InfosEnum, InfosEnum>>();
        _isWrap = true;
        (wrappedReference as EVLAVAN_WrappedArianne).wrappable = this;
        // The list is parented under the manager's BreadcrumbZone, which requires MenuMgr to be an
        // EVLAVANMenuManager. It takes the current node's breadcrumb style rather than that of the
        // node it shows.
        wrappedReference.Init(DataManager.GetInstance().GetNode(nodeToShow), (BaseApplication.GetInstance().MenuMgr as EVLAVANMenuManager).BreadcrumbZone, CurrentData.Behaviour.BreadcrumbStyle);
        StartCoroutine(wrappedReference.OnOpen());
        yield return null;
    }

    public IEnumerator Unwrap()
    {
        if (IsWrap)
        {
            // The flag is cleared before OnClose starts, so a further Unwrap call made while the
            // list closes finds IsWrap false and does nothing.
            _isWrap = false;
            // Runs the close animation on the list's own component, so it keeps going after
            // OnClose destroys this bar.
            wrappedGO.GetComponent<MonoBehaviour>().StartCoroutine(wrappedReference.OnClose());
            wrappedReference = null;
        }
        yield return null;
    }
}
