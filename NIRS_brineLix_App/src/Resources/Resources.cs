/*
 * Holds the manifest names of embedded configuration files and ready-made resource URIs for
 * bundled SVG images, resolved against this assembly.
 */
using System;

namespace NIRS_brineLix_App.Resources;

public static class Resources
{
    public const string ConsentManagementConfig = "NIRS_brineLix_App.Resources.consent.config.json";
    public const string ConsentManagementFallbackResponse = "NIRS_brineLix_App.Resources.consent.fallback.response.json";
    public const string ChinaConfig = "NIRS_brineLix_App.Resources.china.config.json";
    public const string GlobalConfig = "NIRS_brineLix_App.Resources.global.config.json";
    public const string LogConfig = "NIRS_brineLix_App.Resources.log.config.json";
    public const string NLogConfig = "NIRS_brineLix_App.Resources.NLog.config";

    private static readonly string s_imageSourceBase = string.Concat("resource://", typeof(Resources).Namespace, ".Images.{0}?assembly=", Uri.EscapeUriString(typeof(Resources).Assembly.FullName!));

    public static readonly string ImageSource_Check_Green = string.Format(s_imageSourceBase, "check_green.svg");
    public static readonly string ImageSource_Spinner_Green = string.Format(s_imageSourceBase, "spinner_green.svg");
}
