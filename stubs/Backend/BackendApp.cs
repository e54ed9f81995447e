// Stands in for the app's backend: an HTTPS server on 127.0.0.1 answering the app's api/ endpoints from a data folder.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using NIRS_brineLix_Framework.Exceptions;

namespace NIRSbrineLix.Backend
{
    public static class BackendApp
    {
        public static void Main(string[] args) => Create(args).Run();

        /// <summary>Settings: Port (5001), DataDir ($NIRS_DATA_DIR/backend), CertFile/KeyFile (localhost.crt/.key in that folder), Salt.</summary>
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            var config = builder.Configuration;
            var defaultDir = Path.Combine(Environment.GetEnvironmentVariable("NIRS_DATA_DIR") is { Length: > 0 } d ? d : Path.Combine(Path.GetTempPath(), "nirsbrinelix"), "backend");
            var port = config.GetValue("Port", 5001);
            var store = new Store(config["DataDir"] ?? defaultDir, Path.Combine(AppContext.BaseDirectory, "Data"));
            var salt = config["Salt"] ?? RegionSalt(port);
            var cert = X509Certificate2.CreateFromPemFile(config["CertFile"] ?? Path.Combine(defaultDir, "localhost.crt"),
                config["KeyFile"] ?? Path.Combine(defaultDir, "localhost.key"));

            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port, o => o.UseHttps(X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null))));
            builder.Services.AddSingleton(store);
            builder.Services.AddSingleton(new Crypto(salt));
            Evaluation.Register(builder.Services);

            var app = builder.Build();
            app.Use(HandleErrors);
            app.Use(Auth.Require);
            Catalog.Map(app);
            Devices.Map(app);
            Bundles.Map(app);
            Users.Map(app);
            app.MapFallback(context => throw Http.NotFound(context.Request.Path));
            return app;
        }

        /// <summary>The Salt of the app's shipped region config whose Domain names this port, else of global.config.json.</summary>
        private static string RegionSalt(int port)
        {
            var configs = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "RegionConfigs")).GetFiles("*.config.json")
                .Select(f => (f.Name, Json: JObject.Parse(File.ReadAllText(f.FullName)))).ToList();
            var match = configs.FirstOrDefault(c => ((string)c.Json["Domain"])?.EndsWith(":" + port) == true).Json
                ?? configs.FirstOrDefault(c => c.Name == "global.config.json").Json;
            return (string)match?["Salt"] ?? throw new InvalidOperationException("No region config of the app names a Salt; set Salt.");
        }

        private static async Task HandleErrors(HttpContext context, Func<Task> next)
        {
            try
            {
                await next();
            }
            catch (ApiError e)
            {
                await Http.Problem(context, e.Status, e.ErrorId, e.Message);
            }
            catch (CustomBaseException e)
            {
                await Http.Problem(context, (int)e.StatusCode, e.ErrorIdentifier, e.Message);
            }
            catch (Exception e) when (e is Newtonsoft.Json.JsonException || e is BadHttpRequestException)
            {
                await Http.Problem(context, StatusCodes.Status400BadRequest, "API0400", e.Message);
            }
            catch (Exception e)
            {
                context.RequestServices.GetService<ILogger<WebApplication>>().LogError(e, "Request failed");
                await Http.Problem(context, StatusCodes.Status500InternalServerError, "API0500", e.Message);
            }
        }
    }

    public class ApiError : Exception
    {
        public ApiError(int status, string errorId, string message) : base(message)
        {
            Status = status;
            ErrorId = errorId;
        }

        public int Status { get; }

        public string ErrorId { get; }
    }
}
