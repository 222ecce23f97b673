/*
 * Flag values that can combine, so Departement | Office equals 3.
 */
using System;
using UnityEngine;

[Flags]
public enum OfficeEnum
{
    NONE = 0,
    Departement = 1 << 0,
    Office = 1 << 1
}
