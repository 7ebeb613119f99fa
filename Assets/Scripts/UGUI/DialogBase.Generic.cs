using System;

namespace UGUI
{
    /// <summary>
    /// Adds a typed result callback that the dialog's buttons invoke before closing.
    /// </summary>
    public abstract class DialogBase<T> : DialogBase
    {
        protected virtual Action<T> resultAction { get; set; }
    }
}
