/*
 * Adds nothing to POPUP_Base; all of its behavior comes from the base class.
 */
using UnityEngine;

public class Connecting_Popup : POPUP_Base
{
    
}
