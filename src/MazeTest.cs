/*
 * Empty pop-up controller subclass with no behavior of its own.
 */
using UnityEngine;

public class MazeTest : UIPopUpController
{
    
}
