namespace NIRS_brineLix_App.Services.Logging.Logger
{
    public interface IAppCenterLogger : ILoggingService
    {
    }

    public interface IDebugLogger : ILoggingService
    {
    }

    public interface INLogger : ILoggingService
    {
    }
}
