/*
 * A breadcrumb button for one data node. Init sets the title, colours, click handler and a
 * separator, and starts the entry at zero height. OnOpen and OnClose are coroutines: they grow the
 * entry to 60 units, or shrink it back to zero, over about 0.3 seconds, and OnClose then destroys
 * the object. A click navigates the menu manager to the node's URL.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using InfosEnum = ConfigDefinition.InfosEnum;

public class SimpleBreadcrumb : MonoBehaviour, IMenu<SimpleBreadcrumbStyle, SimpleBreadcrumbData>
{
  protected Text mTitle;
  protected Image mBackground;
  
  protected Style currentStyle;
  
  protected GameObject separator;
  
  public RectTransform RectTr {get; set;}
  public DataNode CurrentData {get;  set;}
  public bool IsPopup {get; set;}
  public bool IsSelected {get; set;}

  public virtual void Init(DataNode pDesc, Transform pParent, Style pStyle)
  {
    // Re-initialising with the same node returns early, so no second Button or click listener is
    // added.
    if (pDesc == this.CurrentData){
      return;
    }
    
    this.currentStyle = pStyle;
    
    this.CurrentData = pDesc;
    
    Button lButton = gameObject.AddComponent<Button>();
    lButton.onClick.AddListener(() => OnClick());

    RectTr = GetComponent<RectTransform>();
    RectTr.SetParent(pParent);
    RectTr.localScale = Vector3.one;
    // Height starts at 0, so the entry stays collapsed until OnOpen grows it.
    RectTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
    
    mTitle = transform.Find("Title").GetComponent<Text>();
    mBackground = GetComponent<UnityEngine.UI.Image>();
    
    mTitle.text = pDesc.Name;
    
    mBackground.color = pStyle.GetColor(SimpleBreadcrumbStyle.BackgroundColor);
    
    Color lHighlightColor = pStyle.GetColor(SimpleBreadcrumbStyle.HighlightColor);
    ColorBlock lColorBlock = GetComponent<Button>().colors;
    // Button tints multiply the background colour, so white leaves it unchanged in the normal,
    // highlighted and pressed states, while the selected state takes the style's highlight colour.
    lColorBlock.normalColor = Color.white;
    lColorBlock.highlightedColor = Color.white;
    lColorBlock.pressedColor = Color.white;
    lColorBlock.selectedColor = lHighlightColor;
    GetComponent<Button>().colors = lColorBlock;
    
    mTitle.color = pStyle.GetColor(SimpleBreadcrumbStyle.TextColor);
    
    this.CreateSeparator();
  }

  protected void CreateSeparator()
  {
  	// The separator is created once; later calls only reapply the separator colour from
  	// currentStyle, which Init sets beforehand.
  	if (separator == null)
  	{
      GameObject lSeparator = Instantiate(Resources.Load<GameObject>("Separator"));
      // ignoreLayout keeps the separator out of any layout group placed on this entry.
      lSeparator.AddComponent<LayoutElement>().ignoreLayout = true;
      lSeparator.transform.SetParent(this.transform);
      this.separator = lSeparator;
      
      this.separator.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
  	}
  	
    this.separator.GetComponent<UnityEngine.UI.Image>().color = currentStyle.GetColor(SimpleBreadcrumbStyle.SeparatorColor);
  }
  
  public IEnumerator OnOpen()
  {
    float lTime = 0f;
    float lStartTime = Time.time;
    while (lTime <= 1f)
    {
      // lTime is the elapsed time divided by 0.31 s. After 0.155 s it is 0.5 and the height is 30.
      // The loop stops once lTime passes 1, and the call after the loop sets exactly 60.
      lTime = (Time.time - lStartTime) / 0.31f;

      RectTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Lerp(0, 60, lTime));

      yield return null;
    }
    RectTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 60);
  }

  public IEnumerator OnClose()
  {
    float lTime = 0f;
    float lStartTime = Time.time;
    while (lTime <= 1f)
    {
      // Closing takes 0.30 s, and the GameObject is destroyed only after the height has reached
      // zero.
      lTime = (Time.time - lStartTime) / 0.30f;

      RectTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Lerp(60, 0, lTime));

      yield return null;
    }
    RectTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
    Destroy(this.gameObject);
  }
  
  public void Select(DataNode pNode)
  {}
  
  public void Deselect(DataNode pNode)
  {}
  
  private void OnClick()
  {
    // Navigation uses the node's Url string, whereas FicheCircuit items pass the DataNode itself.
    BaseApplication.GetInstance().MenuMgr.NavigateTo(this.CurrentData.Url);
  }
}
