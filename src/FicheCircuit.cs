/*
 * Builds the detail sheet for a circuit. After the base sheet setup, each child node of the
 * current data gets a menu item inside the POIContent area, and that child's map module is asked
 * to show it. Clicking an item sends the item's node to the application's menu manager as a
 * navigation request.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using InfosEnum = ConfigDefinition.InfosEnum;

public class FicheCircuit : EVLAVAN_FicheRando, IMenu<FicheCircuitStyle, FicheCircuitData>
{
  private RectTransform menuPart;    // Zone de défilement du menu

  private Dictionary<DataNode, IMenu<InfosEnum, InfosEnum>> mMenusByData; // POIs
  private List<IMenu<InfosEnum, InfosEnum>> mItems;

  public override void Init(DataNode pData, Transform pParent, Style pStyle)
  {
    // Calling Init again with the node already shown returns at once, so the items are not created
    // a second time.
    if (pData == this.CurrentData){
      return;
    }
    
    base.Init(pData, pParent, pStyle);

    // menuPart has to be found before the loop, because CreateItem parents every item under it.
    menuPart = transform.Find("POIContent").GetComponent<RectTransform>();

    // Crée le contenu du menu : tous les POIs
    mItems = new List<IMenu<InfosEnum, InfosEnum>>();
    mMenusByData = new Dictionary<DataNode, IMenu<InfosEnum, InfosEnum>>();
    
    for (int lIdx = 0; lIdx < this.CurrentData.Children.Count; lIdx++)
    {
     	DataNode lChild = this.CurrentData.Children[lIdx];
      
      // CreateItem also appends the item to mItems. Dictionary.Add throws if the same child node
      // appears twice in Children.
      mMenusByData.Add(lChild, CreateItem(lChild));
      
      if (lChild.MapObject != null && lChild.MapObject.RefModule != null)
      {
        lChild.MapObject.RefModule.Show(lChild);
      }
    }
  }
    
  protected IMenu<InfosEnum, InfosEnum> CreateItem(DataNode pNode)
  {
    GameObject lMenuItem;
    // Instantiates the child behaviour's MenuItemTemplate and returns its component that
    // implements the menu interface; lMenuItem receives the new GameObject.
    IMenu<InfosEnum, InfosEnum> lItem = (IMenu<InfosEnum, InfosEnum>)Utils.CreateObjectWithInterface(pNode.Behaviour.MenuItemTemplate, typeof(IMenu<InfosEnum, InfosEnum>), out lMenuItem);
    
    if (lMenuItem.GetComponent<Button>() != null)
    {
      lMenuItem.GetComponent<Button>().onClick.AddListener(() => OnItemClick(lItem)); 
    }
    
    lItem.Init(pNode, menuPart, pNode.Behaviour.MenuItemStyle);
    
    lMenuItem.transform.SetParent(menuPart);
    lMenuItem.transform.localScale = Vector3.one;
    
    // Every item gets a fixed height of 60 units.
    lItem.RectTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 60);
    
    mItems.Add(lItem);
    return lItem;
  }
  
  // Quand on clique sur l'item de menu :
  // On envoie la demande de navigation vers ce point.
  private void OnItemClick(IMenu<InfosEnum, InfosEnum> pItem)
  {
    BaseApplication.GetInstance().MenuMgr.NavigateTo(pItem.CurrentData);
  }
}
