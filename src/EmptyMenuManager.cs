/*
 * Menu manager with no visible menu: Setup and UpdateLanguage do nothing, and a navigation request
 * is written to the log.
 */
using UnityEngine;
using UnityEngine.UI;

using InfosEnum = ConfigDefinition.InfosEnum;


public class EmptyMenuManager : MenuManager
{
  public override void NavigateTo(string url)
  {
    Debug.Log("Navigate to : " + url);
  }
  
  public override void Setup()
  {}
  
  public override void UpdateLanguage()
  {}
}
