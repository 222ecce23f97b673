/*
 * Style key class for the circuit sheet: it reuses the FicheRandoStyle keys under the FicheCircuit
 * reference class name.
 */
using UnityEngine;
using UnityEngine.UI;

using InfosEnum = ConfigDefinition.InfosEnum;

public class FicheCircuitStyle : FicheRandoStyle
{
  public override string GetRefClassName()
  {
    return "FicheCircuit";
  }

  public FicheCircuitStyle(
    string name, 
    InfosEnum.InfosType type, 
    string desc) : base(name, type, desc) {}

}
