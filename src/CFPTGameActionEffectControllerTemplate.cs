/*
 * Derives from CFPTGameActionEffectController without changes, so it keeps the base behavior.
 */
using UnityEngine;

public class CFPTGameActionEffectControllerTemplate : CFPTGameActionEffectController {
}
