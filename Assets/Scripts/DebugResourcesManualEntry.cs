/*
 * An empty panel subclass whose behaviour all comes from UiPanelControl.
 */
using UnityEngine;

public class DebugResourcesManualEntry : UiPanelControl
{
}
