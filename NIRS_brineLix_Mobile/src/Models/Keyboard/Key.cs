/*
 * Shared string names for the left and right keys.
 */
namespace NIRS_brineLix_Mobile.Models.Keyboard
{
    public static class Key
    {
        public static string Left = "Left";
        public static string Right = "Right";
    }
}
