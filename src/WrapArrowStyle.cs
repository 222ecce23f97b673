/*
 * Declares the style keys of an arrow element; its one key, WrapArrow_Image, holds the arrow
 * image, and the keys are registered under the Main menu type.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * Available styles for a $WrapArrow.
 */
public class WrapArrowStyle : InfosEnum
{
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "WrapArrow";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Main;
    }

    public static WrapArrowStyle ArrowImage = new WrapArrowStyle("WrapArrow_Image", InfosType.Image, "Image de la Flèche");


    public WrapArrowStyle(string name, InfosType type, string desc) : base(name, type, desc)
    {

    }
}
