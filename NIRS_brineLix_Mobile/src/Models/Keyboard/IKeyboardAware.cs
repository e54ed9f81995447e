/*
 * Implemented by objects that raise KeyPressed events carrying KeyPressedEventArgs.
 */
using System;
using NIRS_brineLix_Mobile.Events.Keyboard;

namespace NIRS_brineLix_Mobile.Models.Keyboard
{
    public interface IKeyboardAware
    {
        event EventHandler<KeyPressedEventArgs> KeyPressed;
    }
}
