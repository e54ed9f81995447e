// Stands in for the app's backend: the signed-in user and the user token encrypted for the app.
namespace NIRSbrineLix.Backend
{
    public static class Users
    {
        public static void Map(Microsoft.AspNetCore.Builder.WebApplication app)
        {
        }
    }
}
