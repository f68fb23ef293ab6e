/*
 * Adds nothing to POPUP_Base; all of its behavior comes from the base class.
 */
using UnityEngine;



public class POPUP_character_popup_info : POPUP_Base
{
}
