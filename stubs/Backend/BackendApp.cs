// Stands in for the app's backend: an HTTPS server on 127.0.0.1 answering the app's api/ endpoints from a data folder.
using System;
using System.Collections.Generic;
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

        /// <summary>Settings: Port (5001), DataDir ($NIRS_DATA_DIR/backend), CertFile/KeyFile (trust-cert.sh's), Salt (else the app's region configs').</summary>
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            var config = builder.Configuration;
            var dataDir = Environment.GetEnvironmentVariable("NIRS_DATA_DIR") is { Length: > 0 } d ? d : Path.Combine(Path.GetTempPath(), "nirs-brinelix");
            var port = config.GetValue("Port", 5001);
            var store = new Store(config["DataDir"] ?? Path.Combine(dataDir, "backend"), Path.Combine(AppContext.BaseDirectory, "Data"));
            var salts = config["Salt"] is { } salt ? new Dictionary<string, string> { [""] = salt } : RegionSalts(port);
            var cert = X509Certificate2.CreateFromPemFile(config["CertFile"] ?? "/usr/local/share/nirsbrinelix/localhost.crt",
                config["KeyFile"] ?? "/usr/local/share/nirsbrinelix/localhost.key");

            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port, o => o.UseHttps(X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null))));
            builder.Services.AddSingleton(store);
            builder.Services.AddSingleton(new Crypto(salts));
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

        /// <summary>The Salt of each region config the app ships with this port in its Domain, by ClientId; "" for global.config.json's.</summary>
        private static Dictionary<string, string> RegionSalts(int port)
        {
            var salts = new Dictionary<string, string>();
            foreach (var file in Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "RegionConfigs")).GetFiles("*.config.json"))
            {
                var region = JObject.Parse(File.ReadAllText(file.FullName));
                if (((string)region["Domain"])?.EndsWith(":" + port) == true)
                {
                    salts[(string)region["AuthenticationConfiguration"]?["ClientId"] ?? file.Name] = (string)region["Salt"];
                    if (file.Name == "global.config.json")
                    {
                        salts[""] = (string)region["Salt"];
                    }
                }
            }
            return salts.ContainsKey("") ? salts : throw new InvalidOperationException("No region config of the app names this port; set Salt.");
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
