/*
 * Builds a two-level list of the current node's children, grouped into zones of a car isochrone.
 * SortAndPack orders the children and groups them by zone label into lDicData. CreateAllItems
 * turns each group into a generated band item inside parentList, which the overridden CreateItem
 * creates on its first call. Clicking an item runs CreateAllChildrens, which slides parentList out
 * and slides in a new list of that band's places. When no zones are found, the children are listed
 * flat through the base class.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Helios.Client.Isochrone;

public class IsochroneListMenu : SimpleListMenu
{
    DataNode[] virtualParents;
    /// <summary>
    /// Maps each band label to its places and is filled by SortAndPack; the key "nopack" holds the
    /// unbanded list.
    /// </summary>
    Dictionary<string, List<DataNode>> lDicData;
    /// <summary>
    /// Holds the band items. It is created by the first CreateItem call and stays null for a flat
    /// list.
    /// </summary>
    GameObject parentList;
    protected override System.Collections.IEnumerator CreateAllItems()
    {

        mItemCreated = false;
        mCurrentItems = new List<IMenu<InfosEnum, InfosEnum>>();
        lDicData = SortAndPack();

            virtualParents = new DataNode[lDicData.Keys.Count];

        int compt = 0;
        RectTr.offsetMin = Vector2.zero;
        RectTr.offsetMax = Vector2.zero;
        foreach (var key in lDicData)
        {
            if (key.Key != "nopack")
            {
                // Every virtual id ends with the band's index, so each band of one menu has its own
                // id.
                string vId = "vp_" + CurrentData.Id + compt;
                // The band's generated node takes its style from this menu and its item template
                // from the band's first place, so a band must hold at least one place.
                SimpleJSON.JSONNode vn = SimpleJSON.JSON.Parse(string.Format(vNode, vId, key.Key, CurrentData.Behaviour.MainStyle.GetString(IsoListMenuData.Ref), key.Value[0].Behaviour.MenuItemTemplate));
                virtualParents[compt] = new DataNode(vId, CurrentData.Url, vn, key.Key);
                CreateItem(virtualParents[compt]);
                compt++;
                yield return null;
            }
            else
            {

                // A lone "nopack" key means no bands were made. When bands exist, "nopack" has
                // been emptied and is skipped. base.CreateItem adds these items without parentList
                // or the click handler.
                if (lDicData.Count == 1)
                {
                    for (int i = 0; i < key.Value.Count; i++)
                    {
                        base.CreateItem(key.Value[i]);
                    }
                }
            }
        }

       
        // Started only after all items exist, so the list slides in already filled; a flat list
        // has no band list to slide in.
        if (parentList != null)
        {
            base.StartCoroutine(openList(parentList));
        }
        mItemCreated = true;
    }
    Dictionary<string, List<DataNode>> SortAndPack()
    {
        List<DataNode> lChildren = CurrentData.Children;
        if (CurrentData.JSONNode["key_order"] != null)
        {
            string lOrderKey = CurrentData.JSONNode["key_order"];
            try
            {
                // Three readings of the value are tried in turn: duration in minutes, then float,
                // then string. A child lacking the key gets -1 or "" and sorts first. ToList
                // forces the lazy OrderBy inside the try, so a bad value is caught here.
                lChildren = lChildren.OrderBy<DataNode, int>(lnode => lnode.ContentNode[lOrderKey] != null ? Utils.StrDurationToMinutes(lnode.ContentNode[lOrderKey]) : -1).ToList<DataNode>();
            }
            catch (System.Exception e)
            {

                Debug.Log(e.Message);
                try
                {
                    lChildren = lChildren.OrderBy<DataNode, float>(lnode => lnode.ContentNode[lOrderKey] != null ? lnode.ContentNode[lOrderKey].AsFloat : -1).ToList<DataNode>();
                }
                catch 
                {
                    lChildren = lChildren.OrderBy<DataNode, string>(lnode => lnode.ContentNode[lOrderKey] != null ? lnode.ContentNode[lOrderKey].Value : "").ToList<DataNode>();
                }
            }
           
           
        }

        Dictionary<string, List<DataNode>> lDic = new Dictionary<string, List<DataNode>>();
        // This single flat group is the default result, replaced below when the isochrone yields
        // zones.
        lDic.Add("nopack", new List<DataNode>(lChildren));


        IsochroneModule lModule;
        BaseApplication.GetModule(out lModule);

        IsochroneInfos.Isochrone lIso = IsochroneInfos.GetIso(ConfigurationManager.TabCoord);
        if (lIso != null)
        {

            // Groups the children by zone of the car isochrone found for
            // ConfigurationManager.TabCoord.
            Dictionary<int, List<DataNode>> lDicTemp = lIso.OrderListByDist(lChildren, IsochroneInfos.TypeTransport.Car);
            if (lDicTemp.Count != 0)
            {
                
                // The list is emptied rather than removed, so "nopack" stays a key and
                // CreateAllItems sees more than one key.
                lDic["nopack"].Clear();
                //make label output
                foreach (var lZone in lDicTemp.Keys)
                {
                    string lLabel = lIso.ToString(IsochroneInfos.TypeTransport.Car, lZone,false,false);
                    // Zones that give the same label share one band, with their places appended in
                    // zone order.
                    if (!lDic.ContainsKey(lLabel))
                    {
                        lDic.Add(lLabel, lDicTemp[lZone]);
                    }
                    else
                    {
                        lDic[lLabel].AddRange(lDicTemp[lZone]);
                    }
                }
            }
        }
        return lDic;
    }


    IEnumerator CreateAllChildrens(DataNode pNode)
    {
        // Waits until the band list has slid out and been deactivated before building the places.
        yield return StartCoroutine(closeList(parentList));
       

        mCurrentItems.Clear();
        // The clicked node's Name must match a band label in lDicData.
        List<DataNode> lChildren = lDicData[pNode.Name];

        RectTransform lParent = RectTr;
        // CreateList runs while RectTr is still the menu's rect, so the new list sits beside
        // parentList. RectTr points at the new list during creation and is then restored.
        RectTr = CreateList("childrenList").GetComponent<RectTransform>();
        // The list stays hidden until openList moves it to the left and activates it.
        RectTr.gameObject.SetActive(false);

        for (int j = 0; j < lChildren.Count; j++)
        {
            base.CreateItem(lChildren[j]);
        }
        yield return null;
        StartCoroutine(openList(RectTr.gameObject));
        RectTr = lParent;



    }




    List<GameObject> mParents = new List<GameObject>();

    protected override IMenu<InfosEnum, InfosEnum> CreateItem(DataNode pNode)
    {

        if (parentList == null)
        {
            parentList = CreateList("ParentList");
        }


        IMenu<InfosEnum, InfosEnum> lItem;

        var lPrefab = Resources.Load<GameObject>(pNode.Behaviour.MenuItemTemplate);

        if (lPrefab == null)
        {
            Debug.LogError("No prefab for : " + pNode.Behaviour.MenuItemTemplate);
        }
        GameObject lGO = Instantiate(lPrefab);

        lItem = lGO.GetComponent<IMenu<InfosEnum, InfosEnum>>();

        if (lGO.GetComponent<Button>() != null)
        {
            // Each item with a Button opens the band of its own node when clicked.
            lGO.GetComponent<Button>().onClick.AddListener(() => { base.StartCoroutine(CreateAllChildrens(pNode)); });
        }

        SimpleListMenu.MenuItemStock[pNode.Behaviour.MenuItemTemplate].Add(lItem);

        lItem.Init(pNode, null, null);

        // SetParent keeps world scale by default, so local scale is reset to one.
        lItem.RectTr.SetParent(parentList.transform);
        lItem.RectTr.localScale = Vector3.one;
        mCurrentItems.Add(lItem);
        mParents.Add(lGO);
        return lItem;
    }

    /// <summary>
    /// Braces are doubled for string.Format; {0} id, {1} name, {2} style, {3} the item template of the band's places.
    /// </summary>
    private string vNode = "{{ \"id\": \"{0}\", \"nom\": \"{1}\", \"behaviour\": {{ \"main\": {{  \"template\": \"SimpleListMenu\",  \"style\": \"{2}\"}},  \"menuitem\": {{  \"template\": \"{3}\"}},  \"breadcrumb\": {{  \"template\": \"SimpleBreadcrumb\",  \"style\": \"{2}\"}}, }}}}";

    GameObject CreateList(string listName)
    {
        GameObject lList = new GameObject(listName);
        // The anchors span the parent. Equal offsets of -500 keep the size and shift the list 500
        // units left, the closed position that slides start from.
        lList.transform.SetParent(RectTr);
        RectTransform lRectTr = lList.AddComponent<RectTransform>();
        lRectTr.anchoredPosition = Vector2.zero;
        lRectTr.anchorMin = Vector2.zero;
        lRectTr.anchorMax = Vector2.one;
        lRectTr.offsetMin = new Vector2(-500, 0);
        lRectTr.offsetMax = new Vector2(-500, 0);
        lRectTr.localScale = Vector3.one;
        lRectTr.pivot = new Vector2(0.5f, 1);

        // Children take the list's full width but keep their own heights, and the fitter sets the
        // list's height to their preferred total.
        var lVGroup = lList.AddComponent<VerticalLayoutGroup>();
        lVGroup.childForceExpandWidth = true;
        lVGroup.childControlWidth = true;
        lVGroup.childForceExpandHeight = false;
        lVGroup.childControlHeight = false;

        var lContentSizeFitter = lList.AddComponent<ContentSizeFitter>();
        lContentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        return lList;
    }


    IEnumerator closeList(GameObject Go)
    {
        RectTransform lRect = Go.GetComponent<RectTransform>();

        float lStartTime = Time.time;
        float lDuration = 0.2f;
        float lTime = 0;
        // Progress goes from 0 to 1 over 0.2 seconds; at 0.1 seconds it is 0.5, giving offsets of
        // -250. Vector2.Lerp clamps values past 1, so the last frame lands on -500.
        while (lTime < 1)
        {
            lTime = (Time.time - lStartTime) / lDuration;
            lRect.offsetMin = Vector2.Lerp(Vector2.zero, new Vector2(-500, 0), lTime);
            lRect.offsetMax = Vector2.Lerp(Vector2.zero, new Vector2(-500, 0), lTime);
            yield return null;
        }
        lRect.offsetMin = new Vector2(-500, 0);
        lRect.offsetMax = new Vector2(-500, 0);
        Go.SetActive(false);
    }


    IEnumerator openList(GameObject Go)
    {
        RectTransform lRect = Go.GetComponent<RectTransform>();
        lRect.offsetMin = new Vector2(-500, 0);
        lRect.offsetMax = new Vector2(-500, 0);
        Go.SetActive(true);
        float lStartTime = Time.time;
        float lDuration = 0.2f;
        float lTime = 0;
        // This mirrors closeList; the clamped final frame leaves the offsets at exactly zero.
        while (lTime < 1)
        {
            lTime = (Time.time - lStartTime) / lDuration;
            lRect.offsetMin = Vector2.Lerp(new Vector2(-500, 0), Vector2.zero, lTime);
            lRect.offsetMax = Vector2.Lerp(new Vector2(-500, 0), Vector2.zero, lTime);
            yield return null;
        }
    }
}
