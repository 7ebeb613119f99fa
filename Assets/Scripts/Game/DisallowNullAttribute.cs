using System;

/// <summary>
/// Marks a serialized reference that must be assigned in the inspector; a window that has it
/// unset is a broken prefab.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public sealed class DisallowNullAttribute : Attribute
{
}
