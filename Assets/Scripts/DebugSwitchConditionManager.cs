/*
 * A subclass of SwitchConditionManager that adds no members of its own.
 */
using UnityEngine;

public class DebugSwitchConditionManager : SwitchConditionManager {
}
