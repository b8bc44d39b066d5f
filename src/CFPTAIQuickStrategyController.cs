/*
 * Strategy controller subtype that adds nothing to the base controller's behaviour.
 */
using UnityEngine;

public class CFPTAIQuickStrategyController : CFPTAIStrategyController
{
}
