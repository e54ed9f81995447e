// Stand-in for Android.Runtime.ResourceIdManager (Mono.Android): the generated Resource classes call UpdateIdValues
// from their static constructors so that on a phone the libraries' resource ids are set to the app's. The host has no
// resource ids to update: resources are looked up by name (Resources.GetIdentifier).
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
