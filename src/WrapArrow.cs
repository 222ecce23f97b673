/*
 * Shows an arrow button when the first child of its parent contains a component that implements
 * IWrappable. After 2 s, and every 0.3 s from then on, it searches that zone, keeps any match and
 * slides the arrow to the central or hidden position. A click asks the EVLAVANMenuManager to wrap
 * the stored object.
 */
using UnityEngine;
using UnityEngine.UI;

public class WrapArrow : MonoBehaviour
{
	private EVLAVANMenuManager Manager;
	private RectTransform RectTr;
	private Transform ZoneToSearch;
  private IWrappable WrapObject;
  private bool Activated;
  
  private static Vector3 HiddenPosition = new Vector2(0, -50); 
  private static Vector3 CentralPosition = new Vector2(0, 465); 
	
	void Start()
	{
	    RectTr = GetComponent<RectTransform>();
      // The search zone is the parent's first child, so sibling order in the hierarchy decides
      // what is searched.
      ZoneToSearch = transform.parent.GetChild(0);
	    Manager = (EVLAVANMenuManager)BaseApplication.GetInstance().MenuMgr;
      GetComponent<Button>().onClick.AddListener(() => OnClick());
      
      // Récupère les styles visuels
      Style lStyle = Style.GetStyle("WrapArrow");
      
      // Applique les styles
      GetComponentInChildren<Image>().sprite = lStyle.GetSprite(WrapArrowStyle.ArrowImage);
      
      // Mise à jour
      InvokeRepeating("ArrowUpdate", 2, 0.3f);
	}

  void OnClick()
  {
	  if (WrapObject != null)
	  {
      Manager.RequestWrap(WrapObject);
    }
  }
  
  void ArrowUpdate()
  {
    if (!gameObject.activeInHierarchy)
    {
      return;
    }
    
    // Recherche une routine à effectuer
	  WrapObject = ZoneToSearch.GetComponentInChildren<IWrappable>();
    
    if (WrapObject != null)
    {
      Activated = true;
    }
    else
    {
      Activated = false;
    }
    
    Vector3 lFinalPos = (Activated) ? CentralPosition : HiddenPosition;
    
    if (RectTr.position != lFinalPos)
    {
      UIAnim_GoToPosition lGoToPosition = new UIAnim_GoToPosition(0.2f, RectTr, lFinalPos, InterpolationType.Lerp, 0f);
      StartCoroutine(lGoToPosition.DoAnimation());
    }
  }
  
	/// <summary>
	/// These values are static, so every WrapArrow moves at its next update: 465 in the opaque
	/// state, 186 in the transparent one.
	/// </summary>
	public static void SetOpaqueState()
	{
    CentralPosition = new Vector2(0, 465);
	}
	
	public static void SetTransparentState()
	{
    CentralPosition = new Vector2(0, 186);
  }
}
