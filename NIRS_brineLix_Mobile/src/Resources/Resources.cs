/*
 * Builds embedded-resource URIs for the app's SVG images as static strings. Every URI comes from
 * one format string that names this class's namespace, a VectorImages folder and the escaped full
 * assembly name, and the numbered circle images are made in two format steps. Static fields are
 * initialized in declaration order, so a base string must stay above the fields formatted from it,
 * or string.Format would receive null.
 */
using System;

namespace NIRS_brineLix_Mobile.Resources
{
    public static class Resources
    {
        public static class VectorImageSources
        {
            public static readonly string ImageSourceBase = "resource://" + typeof(Resources).Namespace + ".VectorImages.{0}?assembly=" + Uri.EscapeDataString(typeof(Resources).Assembly.FullName);

            /// <summary>
            /// The inserted file name keeps its own {0}, because string.Format does not reparse its
            /// arguments, so the next line can fill it with 1 to end the URI in
            /// green_number_on_grey_circle_1.svg.
            /// </summary>
            public static readonly string Green_Number_On_Grey_Circle_Base = string.Format(ImageSourceBase, "green_number_on_grey_circle_{0}.svg");
            public static readonly string Green_Number_On_Grey_Circle_1 = string.Format(Green_Number_On_Grey_Circle_Base, 1);
            public static readonly string Green_Number_On_Grey_Circle_2 = string.Format(Green_Number_On_Grey_Circle_Base, 2);
            public static readonly string Green_Number_On_Grey_Circle_3 = string.Format(Green_Number_On_Grey_Circle_Base, 3);
            public static readonly string Green_Number_On_Grey_Circle_4 = string.Format(Green_Number_On_Grey_Circle_Base, 4);

            public static readonly string Grey_Number_On_Green_Circle_Base = string.Format(ImageSourceBase, "grey_number_on_green_circle_{0}.svg");
            public static readonly string Grey_Number_On_Green_Circle_1 = string.Format(Grey_Number_On_Green_Circle_Base, 1);
            public static readonly string Grey_Number_On_Green_Circle_2 = string.Format(Grey_Number_On_Green_Circle_Base, 2);
            public static readonly string Grey_Number_On_Green_Circle_3 = string.Format(Grey_Number_On_Green_Circle_Base, 3);
            public static readonly string Grey_Number_On_Green_Circle_4 = string.Format(Grey_Number_On_Green_Circle_Base, 4);

            public static readonly string Onboarding_Action_Button = string.Format(ImageSourceBase, "onboarding_action_button.svg");
            public static readonly string Onboarding_Settings = string.Format(ImageSourceBase, "onboarding_settings.svg");
            public static readonly string Onboarding_Spectrometer_Connected = string.Format(ImageSourceBase, "onboarding_spectrometer_connected.svg");
            public static readonly string Onboarding_Spectrometer_Disconnected = string.Format(ImageSourceBase, "onboarding_spectrometer_disconnected.svg");
            public static readonly string Onboarding_Spectroscopy_Service_Connected = string.Format(ImageSourceBase, "onboarding_spectroscopy_service_connected.svg");
            public static readonly string Onboarding_Spectroscopy_Service_Connection_Problem = string.Format(ImageSourceBase, "onboarding_spectroscopy_service_connection_problem.svg");
            public static readonly string Onboarding_Spectroscopy_Service_Disconnected = string.Format(ImageSourceBase, "onboarding_spectroscopy_service_disconnected.svg");
            public static readonly string Onboarding_Use_Case_Info = string.Format(ImageSourceBase, "onboarding_use_case_info.svg");
        }
    }
}
