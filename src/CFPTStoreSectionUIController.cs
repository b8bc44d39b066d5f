/*
 * UI controller with no behaviour of its own beyond the base UIController.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTStoreSectionUIController : UIController
{

}
