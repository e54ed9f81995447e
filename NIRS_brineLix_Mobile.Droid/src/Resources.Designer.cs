#pragma warning disable 1591

namespace NIRS_brineLix_Mobile.Droid {
    
    
    /// <summary>
    ///  A class representing application resources.  Notice: This class was automatically generated. Do not edit.
    /// </summary>
    public partial class Resource {
        
        public partial class Style {
            
            static Style() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style() {
            }
        }
    }
}
#pragma warning restore 1591
