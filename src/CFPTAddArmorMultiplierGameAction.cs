/*
 * Adds nothing to the base game action and inherits all of its behavior unchanged.
 */
using UnityEngine;

public class CFPTAddArmorMultiplierGameAction : CFPTGameAction
{
}
