using System;

namespace NIRS_brinelix_HAL.Base.Events
{
    /// <summary>
    /// Button event args
    /// </summary>
    public class ButtonEventArgs : EventArgs
    {
    }
}
