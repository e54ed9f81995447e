using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace NIRS_brinelix_HAL.Base.Logging
{
    /// <summary>
    /// Logging interface for the HAL library to enable logging without depending on a distinct push target.
    /// 
    /// </summary>
    public interface ILogger
    {

        /// <summary>
        /// Use this method for debug Logging
        /// </summary>
        /// <param name="message"></param>
        /// <param name="properties"></param>
        /// <param name="caller"></param>
        void LogDebug(string message,
                      Dictionary<string, string> properties = null,
                      [CallerMemberName] string caller = "");

        /// <summary>
        /// Use this method for info Logging
        /// </summary>
        /// <param name="message"></param>
        /// <param name="properties"></param>
        /// <param name="caller"></param>
        void LogInfo(string message,
                     Dictionary<string, string> properties = null,
                     [CallerMemberName] string caller = "");


        /// <summary>
        /// Log Device Monitoring exceptions.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="properties"></param>
        /// <param name="caller"></param>
        void LogDeviceMonitoring(System.Exception ex,
                                Dictionary<string, string> properties = null,
                                [CallerMemberName] string caller = "");

        /// <summary>
        /// Use this method for warning Logging
        /// </summary>
        /// <param name="message"></param>
        /// <param name="properties"></param>
        /// <param name="caller"></param>
        void LogWarning(string message,
                        Dictionary<string, string> properties = null,
                        [CallerMemberName] string caller = "");

        /// <summary>
        /// Use this method to abstract error Logging
        /// You must provide an exception being raised the way, here is an example:
        /// try
        ///  {
        ///      var something = new NullReferenceException();
        ///      throw something;
        ///  }
        /// catch (System.Exception ex)
        /// {
        ///     logger.LogError(ex);
        /// }
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="properties"></param>
        /// <param name="errorAttachements"></param>
        void LogError(System.Exception ex,
                      Dictionary<string, string> properties = null,
                      params ErrorAttachement[] errorAttachements);
    }
}
