/*
 * Declares the main game frame with no members beyond UIFrmBase.
 */
using UnityEngine;

public class uiGameMain : UIFrmBase {

}
