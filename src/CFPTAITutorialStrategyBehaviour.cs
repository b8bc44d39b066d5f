/*
 * Quick behaviour subtype with no overrides, so it plays exactly like
 * CFPTAIQuickStrategyBehaviour.
 */
using UnityEngine;

public class CFPTAITutorialStrategyBehaviour : CFPTAIQuickStrategyBehaviour
{
    
}
