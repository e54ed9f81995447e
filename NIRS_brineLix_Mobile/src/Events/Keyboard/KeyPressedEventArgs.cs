/*
 * Event data carrying the key string of a key press, set once in the constructor with no check.
 */
using System;

namespace NIRS_brineLix_Mobile.Events.Keyboard
{
    public class KeyPressedEventArgs : EventArgs
    {
        public KeyPressedEventArgs(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
