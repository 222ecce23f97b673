/*
 * Adds two rating images to the FicheBaseStyle keys: a lit icon and an off icon, which lets the
 * maximum score be seen. These keys are Style entries of the FicheRando reference class in the
 * Main menu group.
 */
using UnityEngine;
using UnityEngine.UI;

using InfosEnum = ConfigDefinition.InfosEnum;

public class FicheRandoStyle : FicheBaseStyle
{
	public static FicheRandoStyle Notation 	    = new FicheRandoStyle("FicheRando_notation_icon", 	InfosEnum.InfosType.Image, "Image utilisé pour la notation");
	public static FicheRandoStyle Notation_off 	= new FicheRandoStyle("FicheRando_notation_icon_off", 	InfosEnum.InfosType.Image, "Image utilisé pour la notation (version 'éteinte' permettant de visualiser la notation maximale)");

  public FicheRandoStyle(string name, InfosEnum.InfosType type, string description) : base(name, type, description) {}

  public override InfosEnum.EnumerationType GetEnumType()
  {
    return InfosEnum.EnumerationType.Style;
  }

  public override string GetRefClassName()
  {
    return "FicheRando";
  }

  
  public override InfosEnum.MenuType GetMenuType() 
  { 
    return InfosEnum.MenuType.Main; 
  }
}
