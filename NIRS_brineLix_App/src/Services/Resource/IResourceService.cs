/*
 * Loads a named resource from an assembly, either as text or as a nullable T.
 */
using System.Reflection;

namespace NIRS_brineLix_App.Services.Resource {

    public interface IResourceService {
        string LoadResource(string name, Assembly assembly);
        T? LoadResourceAs<T>(string name, Assembly assembly);
    }

}
