/*
 * Data key class for the circuit sheet. It inherits every FicheRandoData key and only renames the
 * reference class to FicheCircuit.
 */
using UnityEngine;
using UnityEngine.UI;

using InfosEnum = ConfigDefinition.InfosEnum;
using Behaviour = ConfigDefinition.Behaviour;

public class FicheCircuitData : FicheRandoData
{
  public override string GetRefClassName()
  {
    return "FicheCircuit";
  }

  public FicheCircuitData(
    string name, 
    InfosEnum.InfosType type, 
    string desc) : base(name, type, desc) {}
  
}
