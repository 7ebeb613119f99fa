using System;
using System.Collections.Generic;

/// <summary>GlobalResources.defaultShortcutData: rows of FixedShortcutElement, found by the first column of the file.</summary>
public class DefaultShortcutData : MasterTable<DefaultShortcutData, FixedShortcutElement>
{
}
