/*
 * Breadcrumb entry that adds an icon to SimpleBreadcrumb. After the base setup it finds the Icon
 * child and applies the sprite and tint from the style.
 */
using UnityEngine;
using UnityEngine.UI;

using InfosEnum = ConfigDefinition.InfosEnum;

public class IconBreadcrumb : SimpleBreadcrumb, IMenu<IconBreadcrumbStyle, IconBreadcrumbData>
{
	private Image mIcon;

  public override void Init(DataNode pDesc, Transform pParent, Style pStyle)
  {
    base.Init(pDesc, pParent, pStyle);
		
		mIcon 		= transform.Find("Icon").GetComponent<Image>();
		
		mIcon.sprite = pStyle.GetSprite(IconBreadcrumbStyle.Icon);
		mIcon.color = pStyle.GetColor(IconBreadcrumbStyle.IconColor);
  }
}
