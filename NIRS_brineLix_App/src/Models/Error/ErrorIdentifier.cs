/*
 * Assigns each error the app can report a fixed integer code. Through two attributes, each code
 * also gets a subject string and an ordered array of body strings, most of them resource key
 * names. Codes 0 to 9901 carry their number in the member name. Members from 11001 upward have
 * plain names and reuse the attributes of the APP code exactly 10000 lower, so 11030 copies 1030.
 * Within a body array the specific message key comes first and any generic Common_ advice keys
 * follow it. The System namespace supplies ObsoleteAttribute, and the project Attributes namespace
 * supplies MessageSubject and MessageBody.
 */
using System;
using NIRS_brineLix_App.Attributes;

namespace NIRS_brineLix_App.Models.Error
{
    /// <summary>
    /// Each member's numeric value equals the number in its name (APP3504 is 3504), so add new
    /// codes with that match and never renumber an existing one. Gaps between values are allowed.
    /// </summary>
    public enum ErrorIdentifier
    {
        
        /// <summary>
        /// nameof makes the compiler check that each resource key exists. The members that use a
        /// quoted string as the subject get no such check.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_General_Unknown_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_General_Unknown), nameof(Localization.resources.Common_TryAgain), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP0000_General_Unknown = 0,

        /// <summary>
        /// The body is a single key with no retry or support line. That differs from code 0, whose
        /// body lists three keys.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_General_Deserialization_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_General_Deserialization) })]
        APP0001_General_Deserialization = 1,

        /// <summary>
        /// The numbers 3 to 9 belong to no member. Casting such a number, for example
        /// (ErrorIdentifier)5, still compiles, but the result matches no field and so carries
        /// neither attribute.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_General_RetryDeclined_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_General_RetryDeclined) })]
        APP0002_General_RetryDeclined = 2,

        /// <summary>
        /// Codes 10, 11 and 12 share Error_General_Circuit_Title and end with
        /// Common_TryAgainInFewSeconds. Only the first body key differs, so each circuit state gets
        /// its own leading sentence.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_General_Circuit_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_General_CircuitOpen), nameof(Localization.resources.Common_TryAgainInFewSeconds) })]
        APP0010_General_CircuitOpen = 10,

        /// <summary>
        /// Differs from 10 only in its first body key, Error_General_CircuitOpened. Merging the two
        /// would hide which circuit state produced the error.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_General_Circuit_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_General_CircuitOpened), nameof(Localization.resources.Common_TryAgainInFewSeconds) })]
        APP0011_General_CircuitOpened = 11,

        /// <summary>
        /// The general circuit codes 10 to 12 parallel the Api circuit codes 3320 to 3322. Those
        /// use their own title and do not advise waiting a few seconds.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_General_Circuit_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_General_CircuitIsolated), nameof(Localization.resources.Common_TryAgainInFewSeconds) })]
        APP0012_General_CircuitIsolated = 12,

        /// <summary>
        /// 201 is the only connectivity code, and the rest of 2xx is unused. Its body adds no
        /// advice key.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Connectivity_InternetUnavailable_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Connectivity_InternetUnavailable) })]
        APP0201_Connectivity_InternetUnavailable = 201,

        /// <summary>
        /// Obsolete members stay defined so their numbers remain taken. Using them raises a
        /// compiler warning rather than an error. Reusing 301–304 for a new meaning would make
        /// those codes ambiguous.
        /// </summary>
        [Obsolete]
        [MessageSubject(nameof(Localization.resources.Error_Http_Request_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Http_Request) })]
        APP0301_Http_Request = 301,

        /// <summary>
        /// The literal "Timeout" subject here is the same string used by 3310 to 3314, so this
        /// obsolete Http timeout and the Api timeouts share a subject and differ only in body key.
        /// </summary>
        [Obsolete]
        [MessageSubject("Timeout")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Http_Timeout) })]
        APP0302_Http_Timeout = 302,

        /// <summary>
        /// 303 and 304 have Api counterparts, 3303 and 3304, with the same suffixes. Those use
        /// Error_Api_ keys under the Error_Api_Title subject.
        /// </summary>
        [Obsolete]
        [MessageSubject(nameof(Localization.resources.Error_Http_ResponseUnsuccessful_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Http_ResponseUnsuccessful) })]
        APP0303_Http_UnsuccessfulResponse = 303,

        /// <summary>
        /// The body holds one key. Its Api counterpart 3304 adds
        /// Common_ContactSupportIfProblemPersists.
        /// </summary>
        [Obsolete]
        [MessageSubject(nameof(Localization.resources.Error_Http_ResponseInvalid_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Http_ResponseInvalid) })]
        APP0304_Http_InvalidResponse = 304,

        /// <summary>
        /// 305 is an Http code that is not obsolete, unlike 301–304 above it.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Http_InvalidTraceparent_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Http_InvalidTraceparent) })]
        APP0305_Http_InvalidTraceparent = 305,

        /// <summary>
        /// 600 is the only 6xx code, with a one-key body and its own title.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_FileSystem_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_FileSystem) })]
        APP0600_FileSystem = 600,

        /// <summary>
        /// 701, 702 and 703 share the same subject and body, so the user sees identical text and
        /// only the number tells the cause apart.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Resource_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Resource), nameof(Localization.resources.Common_ContactSupport) })]
        APP0701_Resource_LoadingFailed = 701,

        /// <summary>
        /// Shares every key with 701. Editing Error_Resource or Error_Resource_Title changes the
        /// text of all three resource codes at once.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Resource_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Resource), nameof(Localization.resources.Common_ContactSupport) })]
        APP0702_Resource_NotAvailable = 702,

        /// <summary>
        /// To give one resource code its own wording, point its attributes at new keys. Editing the
        /// shared ones would also change the other two codes.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Resource_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Resource), nameof(Localization.resources.Common_ContactSupport) })]
        APP0703_Resource_InvalidFormat = 703,

        /// <summary>
        /// The Platform codes use plain string subjects, so a renamed resource would not be caught
        /// when the code builds.
        /// </summary>
        [MessageSubject("Browser")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Platform_Applications_Browser) })]
        APP0921_Platform_Browser = 921,
        
        /// <summary>
        /// 921 and 922 differ in both their subject literal and their body key. The numbers 923 to
        /// 930 are unused before the GPS block.
        /// </summary>
        [MessageSubject("Email")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Platform_Applications_Email) })]
        APP0922_Platform_Email = 922,
        
        /// <summary>
        /// The four GPS codes share the "No_GPS" subject and differ only in the body key.
        /// </summary>
        [MessageSubject("No_GPS")]
        [MessageBody(new string[] { nameof(Localization.resources.NoGPSLocationFound) })]
        APP0931_Platform_NoGpsLocation = 931,
        
        /// <summary>
        /// The GPS body keys have no Error_ prefix, unlike most body keys in this enum. A search
        /// over Error_ keys will miss them.
        /// </summary>
        [MessageSubject("No_GPS")]
        [MessageBody(new string[] { nameof(Localization.resources.PermissionForGPSHasNotBeenGiven) })]
        APP0932_Platform_NoGpsPermission = 932,
        
        /// <summary>
        /// None of the four GPS codes appends a Common_ advice key. The body key alone tells the
        /// user what is wrong.
        /// </summary>
        [MessageSubject("No_GPS")]
        [MessageBody(new string[] { nameof(Localization.resources.GPSIsNotActivated) })]
        APP0933_Platform_NoGpsActivated = 933,
        
        /// <summary>
        /// 934 closes the 9xx Platform block. The next member value is 1000.
        /// </summary>
        [MessageSubject("No_GPS")]
        [MessageBody(new string[] { nameof(Localization.resources.GPSIsNotSupportedOnThisDevice) })]
        APP0934_Platform_NoGpsSupport = 934,

        /// <summary>
        /// Like 1002 and 1021, this hardware code has a one-key body with no retry or reconnect
        /// advice.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_Unknown_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_Unknown) })]
        APP1000_Hardware_Unknown = 1000,

        /// <summary>
        /// 1001 and 1002 share the spectrometer-search title. Only the start failure adds the retry
        /// line and the support-if-it-persists line. SearchStartNotPossible at 11001 copies this
        /// member.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_SpectrometerSearch_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_SpectrometerSearchStart), nameof(Localization.resources.Common_TryAgain), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP1001_Hardware_SpectrometerSearchStart = 1001,

        /// <summary>
        /// SearchStoppingNotPossible at 11002 repeats these attributes. A change here should be
        /// repeated there so that the two keep identical text.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_SpectrometerSearch_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_SpectrometerSearchStop) })]
        APP1002_Hardware_SpectrometerSearchStop = 1002,

        /// <summary>
        /// ConnectionNotPossible at 11003 carries the same subject and three body keys.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_SpectrometerConnection_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_SpectrometerConnection), nameof(Localization.resources.Common_TryAgain), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP1003_Hardware_SpectrometerConnection = 1003,

        /// <summary>
        /// The subject here is Error_Hardware_Spectrometer rather than a _Title key, and the whole
        /// 1010–1050 range shares it.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_Spectrometer))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_Initialization), nameof(Localization.resources.Common_ReconnectSpectrometer), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP1010_Hardware_Initialization = 1010,

        /// <summary>
        /// Two later members, DeviceSpecificSettingsUnknown and InitializationFailed, both hold
        /// 11011 and copy this member's attributes.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_Spectrometer))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_InitializationFailed), nameof(Localization.resources.Common_ReconnectSpectrometer), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP1011_Hardware_InitializationFailed = 1011,

        /// <summary>
        /// Codes 1020 to 1022 advise differently. 1020 suggests retrying, 1021 gives no advice, and
        /// 1022 suggests reconnecting the spectrometer.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_Spectrometer))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_FirmwareUpdate), nameof(Localization.resources.Common_TryAgain), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP1020_Hardware_FirmwareUpdate = 1020,

        /// <summary>
        /// The one-key body gives no advice, and FirmwareUpdateNotSupported at 11021 mirrors it.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_Spectrometer))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_FirmwareUpdateNotSupported) })]
        APP1021_Hardware_FirmwareUpdateNotSupported = 1021,

        /// <summary>
        /// Uses Common_ReconnectSpectrometer instead of a retry line. FirmwareUpdateFailed at 11022
        /// repeats the same three keys.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_Spectrometer))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_FirmwareUpdateFailed), nameof(Localization.resources.Common_ReconnectSpectrometer), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP1022_Hardware_FirmwareUpdateFailed = 1022,

        /// <summary>
        /// CalibrationProcessFailed at 11030 copies this entry: 1030 plus 10000 gives 11030.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_Spectrometer))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_CalibrationProcessRetrieval), nameof(Localization.resources.Common_TryAgain), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP1030_Hardware_CalibrationProcessRetrieval = 1030,

        /// <summary>
        /// CalibrationStepFailed at 11040 carries the same keys. 1031 to 1039 are unused.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_Spectrometer))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_CalibrationStepExecution), nameof(Localization.resources.Common_TryAgain), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP1040_Hardware_CalibrationStepExecution = 1040,

        /// <summary>
        /// 1050 is the last member to use Error_Hardware_Spectrometer as the subject within the
        /// 10xx range. MeasurementFailed at 11050 mirrors it.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_Spectrometer))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_MeasurementExecution), nameof(Localization.resources.Common_TryAgain), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP1050_Hardware_MeasurementExecution = 1050,

        /// <summary>
        /// The literal "IntegrationTime" subject is shared by both integration time codes.
        /// </summary>
        [MessageSubject("IntegrationTime")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_IntegrationTimeAdjustment_NotSupported), nameof(Localization.resources.Common_ContactSupport) })]
        APP1061_Hardware_IntegrationTimeAdjustment_NotSupported = 1061,

        /// <summary>
        /// 1061 ends with the unconditional Common_ContactSupport, while 1062 first offers
        /// Common_TryAgain and only then support if the problem persists.
        /// </summary>
        [MessageSubject("IntegrationTime")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_IntegrationTimeAdjustment_Failed), nameof(Localization.resources.Common_TryAgain), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP1062_Hardware_IntegrationTimeAdjustment_Failed = 1062,

        /// <summary>
        /// The "Spektrometer" spelling is part of the member names from 2001 to 2004. Renaming them
        /// changes every reference and any text produced by ToString.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Spectrometer_SpectrometerDisconnected_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Spectrometer_SpectrometerDisconnected) })]
        APP2001_Spektrometer_SpectrometerDisconnected = 2001,

        /// <summary>
        /// Adds Common_TryAgainInFewSeconds, treating the bad state as something that can clear
        /// after a short wait.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Spectrometer_InvalidSpectrometerState_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Spectrometer_InvalidSpectrometerState), nameof(Localization.resources.Common_TryAgainInFewSeconds) })]
        APP2002_Spektrometer_InvalidSpectrometerState = 2002,

        /// <summary>
        /// 2003 reuses the spectrometer-state subject and body of 2002, so the two are shown
        /// identically.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Spectrometer_InvalidSpectrometerState_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Spectrometer_InvalidSpectrometerState), nameof(Localization.resources.Common_TryAgainInFewSeconds) })]
        APP2003_Spektrometer_InvalidCalibratorState = 2003,

        /// <summary>
        /// This code uses the Error_Spectrometer_CalibrationStepStart body, whose key name differs
        /// from the member name.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_Spectrometer))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Spectrometer_CalibrationStepStart), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP2004_Spektrometer_NoCalibrationStepsRemaining = 2004,

        /// <summary>
        /// From 3000 to 3299, each authentication code has its own _Title subject and a one-key
        /// body with no advice line. The hundreds digit groups them: 30xx, 31xx and 32xx.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Authentication_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Authentication) })]
        APP3000_Authentication = 3000,

        /// <summary>
        /// The request failure has its own title, separate from the general authentication title
        /// used by 3000.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Authentication_Request_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Authentication_Request) })]
        APP3001_Authentication_Request = 3001,

        /// <summary>
        /// The member name says UnsupportedBrowsers, but both keys say IncompatibleBrowsers.
        /// MobileAlertMessageNoCustomTabsSupport at 13002 mirrors this code.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Authentication_IncompatibleBrowsers_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Authentication_IncompatibleBrowsers) })]
        APP3002_Authentication_UnsupportedBrowsers = 3002,

        /// <summary>
        /// 3100 heads the 31xx client group, which holds 3100 to 3102.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Authentication_Client_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Authentication_Client) })]
        APP3100_Authentication_Client = 3100,

        /// <summary>
        /// Authentication_OperationCanceled at 13101 copies this entry's subject and body.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Authentication_Canceled_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Authentication_Canceled) })]
        APP3101_Authentication_Canceled = 3101,

        /// <summary>
        /// This authentication timeout keeps its own title key. It is not one of the members that
        /// use the literal "Timeout" subject.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Authentication_Timeout_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Authentication_Timeout) })]
        APP3102_Authentication_Timeout = 3102,

        /// <summary>
        /// 3200 heads the 32xx service group. 3202 to 3298 are unused.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Authentication_Service_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Authentication_Service) })]
        APP3200_Authentication_Service = 3200,

        /// <summary>
        /// Its one-key body has no wait advice, unlike the Api unavailability codes 3503 and 3504.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Authentication_ServiceUnavailable_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Authentication_ServiceUnavailable) })]
        APP3201_Authentication_ServiceUnavailable = 3201,

        /// <summary>
        /// 3299 sits at the top of the 32xx service range, apart from 3200 and 3201.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Authentication_InteractionRequired_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Authentication_InteractionRequired) })]
        APP3299_Authentication_InteractionRequired = 3299,

        /// <summary>
        /// Error_Api_Title is also the subject of 3303, 3304, 3503 and 3504. 3301 is unused, so the
        /// Api request code starts at 3302.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Api_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Api) })]
        APP3300_Api_Unknown = 3300,

        /// <summary>
        /// The request code has its own title and ends with the same retry-then-support pair used
        /// by 0 and 1001.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Api_Request_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Api_Request), nameof(Localization.resources.Common_TryAgain), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP3302_Api_Request = 3302,

        /// <summary>
        /// Shares Error_Api_Title with 3300 but has its own body key. It advises support only if
        /// the problem persists.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Api_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Api_ResponseUnsuccessful), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP3303_Api_UnsuccessfulResponse = 3303,

        /// <summary>
        /// Same subject and advice as 3303. Only the body key tells an invalid response apart from
        /// an unsuccessful one.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Api_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Api_ResponseInvalid), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP3304_Api_InvalidResponse = 3304,

        /// <summary>
        /// 3310 is the general Api timeout. 3311–3314 split it by HTTP method, each with its own
        /// body key but the same "Timeout" subject.
        /// </summary>
        [MessageSubject("Timeout")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Api_Timeout) })]
        APP3310_Api_Timeout = 3310,

        /// <summary>
        /// None of the four per-method timeouts, 3311 to 3314, adds an advice key. Each body is a
        /// single key.
        /// </summary>
        [MessageSubject("Timeout")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Api_Timeout_Get) })]
        APP3311_Api_Timeout_Get = 3311,

        /// <summary>
        /// Error_Api_Timeout_Post is the body for the Post timeout. It is selected only by this
        /// member value.
        /// </summary>
        [MessageSubject("Timeout")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Api_Timeout_Post) })]
        APP3312_Api_Timeout_Post = 3312,

        /// <summary>
        /// The per-method timeouts continue with Put at 3313.
        /// </summary>
        [MessageSubject("Timeout")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Api_Timeout_Put) })]
        APP3313_Api_Timeout_Put = 3313,

        /// <summary>
        /// 3314 ends the timeout block. 3315 to 3319 are unused before the Api circuit codes.
        /// </summary>
        [MessageSubject("Timeout")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Api_Timeout_Delete) })]
        APP3314_Api_Timeout_Delete = 3314,

        /// <summary>
        /// 3320 and 3321 have the same text. Only 3322 adds the network-settings advice line.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Api_Circuit_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Api_Circuit) })]
        APP3320_Api_CircuitOpen = 3320,

        /// <summary>
        /// Identical to 3320 in both attributes, so a user cannot tell Open from Opened.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Api_Circuit_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Api_Circuit) })]
        APP3321_Api_CircuitOpened = 3321,

        /// <summary>
        /// The only Api circuit code with a second body key. It adds Common_CheckNetworkSettings
        /// after Error_Api_Circuit.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Api_Circuit_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Api_Circuit), nameof(Localization.resources.Common_CheckNetworkSettings) })]
        APP3322_Api_CircuitIsolated = 3322,

        /// <summary>
        /// 3503 and 3504 end in the HTTP status numbers 503 and 504 and share one message.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Api_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Api_Unavailable), nameof(Localization.resources.Common_TryAgainInFewMinutes) })]
        APP3503_ApiServer_ServiceUnavailable = 3503,

        /// <summary>
        /// Advises waiting minutes through Common_TryAgainInFewMinutes, a longer wait than the
        /// seconds advised by codes 10 to 12 and 2002.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Api_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Api_Unavailable), nameof(Localization.resources.Common_TryAgainInFewMinutes) })]
        APP3504_ApiServer_GatewayTimeout = 3504,

        /// <summary>
        /// 4001 has its own title, while 4002 to 4005 share the literal "UserInformation" subject.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_User_UnregisteredUser_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_User_UnregisteredUser) })]
        APP4001_User_UnregisteredUser = 4001,

        /// <summary>
        /// 4002 and 4003 follow the same Validation-then-Decryption pattern as 5201/5202 and
        /// 8002/8003. Each uses a literal subject and a body ending in Common_ContactSupport.
        /// </summary>
        [MessageSubject("UserInformation")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_User_UserTokenValidation), nameof(Localization.resources.Common_ContactSupport) })]
        APP4002_User_UserTokenValidation = 4002,

        /// <summary>
        /// Differs from 4002 only in the first body key, Error_User_UserTokenDecryption.
        /// </summary>
        [MessageSubject("UserInformation")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_User_UserTokenDecryption), nameof(Localization.resources.Common_ContactSupport) })]
        APP4003_User_UserTokenDecryption = 4003,

        /// <summary>
        /// Asks the user to check system time settings before contacting support, the same advice
        /// pair that 9901 uses.
        /// </summary>
        [MessageSubject("UserInformation")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_User_UserTokenTimeInconsistency), nameof(Localization.resources.Common_CheckSystemTimeSettings), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP4004_User_UserTokenTimeInconsistency = 4004,

        /// <summary>
        /// The enum member says UserTokenExpired, but the body key is
        /// Error_User_OfflineUserTokenExpired.
        /// </summary>
        [MessageSubject("UserInformation")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_User_OfflineUserTokenExpired), nameof(Localization.resources.Common_RestartAppOnline) })]
        APP4005_User_UserTokenExpired = 4005,

        /// <summary>
        /// 4501 and 4502 each use their own title and a one-key body.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Culture_InvalidLanguage_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Culture_InvalidLanguage) })]
        APP4501_Culture_InvalidLanguage = 4501,

        /// <summary>
        /// 4502 is the last culture code. The scorer codes start at 5201.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Culture_UnsupportedLanguage_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Culture_UnsupportedLanguage) })]
        APP4502_Culture_UnsupportedLanguage = 4502,

        /// <summary>
        /// The literal "ScorerInformation" subject is shared only with 5202. 5204 uses the separate
        /// literal "Scorer".
        /// </summary>
        [MessageSubject("ScorerInformation")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Scorer_ScorerManifestValidation), nameof(Localization.resources.Common_ContactSupport) })]
        APP5201_Scorer_ScorerManifestValidation = 5201,

        /// <summary>
        /// Differs from 5201 only in the first body key, Error_Scorer_ScorerManifestDecryption.
        /// </summary>
        [MessageSubject("ScorerInformation")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Scorer_ScorerManifestDecryption), nameof(Localization.resources.Common_ContactSupport) })]
        APP5202_Scorer_ScorerManifestDecryption = 5202,

        /// <summary>
        /// 5203 shares its subject and body with 7151 and the obsolete 7102.
        /// </summary>
        [MessageSubject("MissingInformation")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_UseCase_MissingInformation) })]
        APP5203_Scorer_CtsScorerManifest_Missing = 5203,

        /// <summary>
        /// Ends with the unconditional Common_ContactSupport, with no retry line.
        /// </summary>
        [MessageSubject("Scorer")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Scorer_ScorerCreation), nameof(Localization.resources.Common_ContactSupport) })]
        APP5204_Scorer_ScorerCreation = 5204,

        /// <summary>
        /// The obsolete 5501 shares its text with 5502 and 5503, which remain in use.
        /// </summary>
        [Obsolete]
        [MessageSubject(nameof(Localization.resources.Error_Calibration_CalibrationData_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Calibration_CalibrationData), nameof(Localization.resources.Common_TryAgain), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP5501_Calibration_NoCalibrationMeasurements = 5501,

        /// <summary>
        /// InvalidDeviceId at 15502 mirrors this member.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Calibration_CalibrationData_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Calibration_CalibrationData), nameof(Localization.resources.Common_TryAgain), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP5502_Calibration_MultipleHardwareIdentifiers = 5502,

        /// <summary>
        /// 5503 carries the same three keys as 5502, so only the number tells the two
        /// hardware-identifier problems apart.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Calibration_CalibrationData_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Calibration_CalibrationData), nameof(Localization.resources.Common_TryAgain), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP5503_Calibration_NoHardwareIdentifier = 5503,

        /// <summary>
        /// The literal "Metadata" subject appears only on 7100. Its body ends with the
        /// retry-then-support pair.
        /// </summary>
        [MessageSubject("Metadata")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_PredefinedMetadata), nameof(Localization.resources.Common_TryAgain), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP7100_PredefinedMetadata = 7100,

        /// <summary>
        /// 7101 and 7102 are obsolete. 7152 and 7151 carry the same names in their suffixes and the
        /// same text. Member names must be unique, so the suffix is the only place the two can
        /// repeat the name, and the number keeps them distinct.
        /// </summary>
        [Obsolete]
        [MessageSubject("InvalidInformation")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_PredefinedMetadata_InvalidDefinition), nameof(Localization.resources.Common_ContactSupport) })]
        APP7101_PredefinedMetadata_RawTemplate_UnknownType = 7101,

        /// <summary>
        /// Still marked obsolete. Moving code to a replacement with the same suffix changes the
        /// numeric value, here from 7102 to 7151, while the text stays identical.
        /// </summary>
        [Obsolete]
        [MessageSubject("MissingInformation")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_UseCase_MissingInformation) })]
        APP7102_PredefinedMetadata_RawTemplate_Missing = 7102,

        /// <summary>
        /// The literal "MissingMetadata" subject is separate from the "MissingInformation" subject
        /// used by 5203, 7102 and 7151.
        /// </summary>
        [MessageSubject("MissingMetadata")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_PredefinedMetadata_Missing) })]
        APP7103_PredefinedMetadata_Missing = 7103,

        /// <summary>
        /// A one-key body under the literal "InvalidMetadata" subject, with no advice line.
        /// </summary>
        [MessageSubject("InvalidMetadata")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_PredefinedMetadata_Invalid) })]
        APP7104_PredefinedMetadata_Invalid = 7104,

        /// <summary>
        /// The PredefinedMetadata codes in 7121–7133 use generic Common_ body keys, so their
        /// wording is shared with other uses of those resources.
        /// </summary>
        [MessageSubject("PredefinedMetadata")]
        [MessageBody(new string[] { nameof(Localization.resources.Common_InvalidRange) })]
        APP7121_PredefinedMetadata_RangeMetadata_InvalidRange = 7121,

        /// <summary>
        /// 7121 and 7122 cover range metadata, and 7131 to 7133 cover options metadata. The tens
        /// digit separates the two kinds.
        /// </summary>
        [MessageSubject("PredefinedMetadata")]
        [MessageBody(new string[] { nameof(Localization.resources.Common_ValueOutOfRange) })]
        APP7122_PredefinedMetadata_RangeMetadata_ValueOutOfRange = 7122,

        /// <summary>
        /// Points at Common_KeyAlreadyExists, so it shows the same wording as any other use of that
        /// resource.
        /// </summary>
        [MessageSubject("PredefinedMetadata")]
        [MessageBody(new string[] { nameof(Localization.resources.Common_KeyAlreadyExists) })]
        APP7131_PredefinedMetadata_OptionsMetadata_KeyAlreadyExists = 7131,

        /// <summary>
        /// The options block reports a duplicate display name separately from a duplicate key at
        /// 7131.
        /// </summary>
        [MessageSubject("PredefinedMetadata")]
        [MessageBody(new string[] { nameof(Localization.resources.Common_DisplayNameAlreadyExists) })]
        APP7132_PredefinedMetadata_OptionsMetadata_DisplayNameAlreadyExists = 7132,

        /// <summary>
        /// 7133 ends the options block. 7134 to 7150 are unused.
        /// </summary>
        [MessageSubject("PredefinedMetadata")]
        [MessageBody(new string[] { nameof(Localization.resources.Common_ValueNotContained) })]
        APP7133_PredefinedMetadata_OptionsMetadata_ValueNotContained = 7133,

        /// <summary>
        /// 7151 opens the 715x template block, ahead of the invalid-definition codes 7152 to 7155.
        /// </summary>
        [MessageSubject("MissingInformation")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_UseCase_MissingInformation) })]
        APP7151_PredefinedMetadata_RawTemplate_Missing = 7151,

        /// <summary>
        /// 7152–7155 all show the same invalid-definition text. The number is the only thing that
        /// records which template check failed.
        /// </summary>
        [MessageSubject("InvalidInformation")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_PredefinedMetadata_InvalidDefinition), nameof(Localization.resources.Common_ContactSupport) })]
        APP7152_PredefinedMetadata_RawTemplate_UnknownType = 7152,

        /// <summary>
        /// The body ends with the unconditional Common_ContactSupport, the same as for 7152.
        /// </summary>
        [MessageSubject("InvalidInformation")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_PredefinedMetadata_InvalidDefinition), nameof(Localization.resources.Common_ContactSupport) })]
        APP7153_PredefinedMetadata_RawTemplate_IncorrectType = 7153,

        /// <summary>
        /// Same subject and body as 7152 and 7153. Only 7154 marks this template check.
        /// </summary>
        [MessageSubject("InvalidInformation")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_PredefinedMetadata_InvalidDefinition), nameof(Localization.resources.Common_ContactSupport) })]
        APP7154_PredefinedMetadata_RawTemplate_Range = 7154,

        /// <summary>
        /// 7155 is the last template code. The firmware and hardware-token codes start at 8001.
        /// </summary>
        [MessageSubject("InvalidInformation")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_PredefinedMetadata_InvalidDefinition), nameof(Localization.resources.Common_ContactSupport) })]
        APP7155_PredefinedMetadata_RawTemplate_Option = 7155,

        /// <summary>
        /// 8001 is obsolete, while 8002 and 8003 next to it are hardware token codes, not firmware
        /// codes.
        /// </summary>
        [Obsolete]
        [MessageSubject(nameof(Localization.resources.Error_Firmware_FirmwareUpdateInfoInconsistent_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Firmware_FirmwareUpdateInfoInconsistent) })]
        APP8001_Firmware_FirmwareUpdateInfoInconsistent = 8001,

        /// <summary>
        /// The literal "HardwareInformation" subject is shared only with 8003.
        /// </summary>
        [MessageSubject("HardwareInformation")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_HardwareTokenValidation), nameof(Localization.resources.Common_ContactSupport) })]
        APP8002_Hardware_HardwareTokenValidation = 8002,

        /// <summary>
        /// Differs from 8002 only in the first body key, Error_Hardware_HardwareTokenDecryption.
        /// </summary>
        [MessageSubject("HardwareInformation")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_HardwareTokenDecryption), nameof(Localization.resources.Common_ContactSupport) })]
        APP8003_Hardware_HardwareTokenDecryption = 8003,

        /// <summary>
        /// 8501 advises contacting support unconditionally, while 8502 and 8503 advise it only if
        /// the problem persists.
        /// </summary>
        [MessageSubject("Firmware")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Firmware_FirmwareUnavailable), nameof(Localization.resources.Common_ContactSupport) })]
        APP8501_Firmware_FirmwareUnavailable = 8501,
        
        /// <summary>
        /// ExceptionFirmwareUpdateNoUpdateAvailable at 18502 mirrors this member.
        /// </summary>
        [MessageSubject("Firmware")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Firmware_FirmwareUpdateUnavailable), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP8502_Firmware_FirmwareUpdateUnavailable = 8502,

        /// <summary>
        /// ExceptionFirmwareUpdateNoUpdatePossible at 18503 repeats these keys.
        /// </summary>
        [MessageSubject("Firmware")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Firmware_FirmwareUpdateNotPossible), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP8503_Firmware_FirmwareUpdateNotPossible = 8503,

        /// <summary>
        /// 9001 is the only Backend code. Its body ends with Common_ContactSupport.
        /// </summary>
        [MessageSubject("AppRegistration")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Backend_AppRegistrationNotAvailable), nameof(Localization.resources.Common_ContactSupport) })]
        APP9001_Backend_AppRegistrationNotAvailable = 9001,

        /// <summary>
        /// 9500 heads the 95xx data-evaluation codes. All of them share
        /// Error_DataEvaluation_Unknown_Title as the subject.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_DataEvaluation_Unknown_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_DataEvaluation_Unknown), nameof(Localization.resources.Common_TryAgain), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP9500_DataEvaluation_Unknown = 9500,

        /// <summary>
        /// 9501 and 9502 show the same body and advise reconnecting the spectrometer while online.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_DataEvaluation_Unknown_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_DataEvaluation_MissingInformation), nameof(Localization.resources.Common_ReconnectSpectrometerWhileOnline) })]
        APP9501_DataEvaluation_MissingDecryptionInformation = 9501,

        /// <summary>
        /// InvalidExternalHardwareInfoSource at 19502 carries these keys, and EncodedTokenNotFound
        /// at 19501 mirrors 9501.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_DataEvaluation_Unknown_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_DataEvaluation_MissingInformation), nameof(Localization.resources.Common_ReconnectSpectrometerWhileOnline) })]
        APP9502_DataEvaluation_MissingExternalHardwareInformation = 9502,

        /// <summary>
        /// 9901 is the last APP code.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Offline_MeasurementTimestampInconsistent_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Offline_MeasurementTimestampInconsistent), nameof(Localization.resources.Common_CheckSystemTimeSettings), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        APP9901_Offline_MeasurementTimestampInconsistent = 9901,

        /// <summary>
        /// The names the adapter and UX layers use; each carries the messages of the code 10000 below it.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Authentication_Canceled_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Authentication_Canceled) })]
        Authentication_OperationCanceled = 13101,

        /// <summary>
        /// The members from here on are listed by name, not by value. Every value sits above 10000,
        /// while the APP codes stay below it, so adding 10000 never collides with an APP code.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_Spectrometer))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_CalibrationProcessRetrieval), nameof(Localization.resources.Common_TryAgain), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        CalibrationProcessFailed = 11030,

        /// <summary>
        /// Mirrors 1040. Changing one of the pair without the other makes the two names produce
        /// different text.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_Spectrometer))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_CalibrationStepExecution), nameof(Localization.resources.Common_TryAgain), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        CalibrationStepFailed = 11040,

        /// <summary>
        /// 11003 minus 10000 gives 1003, APP1003_Hardware_SpectrometerConnection, whose keys this
        /// repeats.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_SpectrometerConnection_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_SpectrometerConnection), nameof(Localization.resources.Common_TryAgain), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        ConnectionNotPossible = 11003,

        /// <summary>
        /// Holds 11011, the same value as InitializationFailed. Enum.ToString on 11011 returns one
        /// of the two names, and which one is not specified. Both carry identical attributes, so a
        /// lookup by value gives the same text either way.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_Spectrometer))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_InitializationFailed), nameof(Localization.resources.Common_ReconnectSpectrometer), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        DeviceSpecificSettingsUnknown = 11011,

        /// <summary>
        /// 19501 maps back to 9501, so it shows the missing-information body and the advice to
        /// reconnect while online.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_DataEvaluation_Unknown_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_DataEvaluation_MissingInformation), nameof(Localization.resources.Common_ReconnectSpectrometerWhileOnline) })]
        EncodedTokenNotFound = 19501,

        /// <summary>
        /// 18502 maps back to 8502, keeping the literal "Firmware" subject.
        /// </summary>
        [MessageSubject("Firmware")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Firmware_FirmwareUpdateUnavailable), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        ExceptionFirmwareUpdateNoUpdateAvailable = 18502,

        /// <summary>
        /// Repeats 8503: a literal "Firmware" subject and support advice only if the problem
        /// persists.
        /// </summary>
        [MessageSubject("Firmware")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Firmware_FirmwareUpdateNotPossible), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        ExceptionFirmwareUpdateNoUpdatePossible = 18503,

        /// <summary>
        /// Copies 1022, including the advice to reconnect the spectrometer.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_Spectrometer))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_FirmwareUpdateFailed), nameof(Localization.resources.Common_ReconnectSpectrometer), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        FirmwareUpdateFailed = 11022,

        /// <summary>
        /// Like 1021, it has a one-key body with no advice.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_Spectrometer))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_FirmwareUpdateNotSupported) })]
        FirmwareUpdateNotSupported = 11021,

        /// <summary>
        /// 11020 maps back to 1020, whose body offers the retry and support pair.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_Spectrometer))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_FirmwareUpdate), nameof(Localization.resources.Common_TryAgain), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        FirmwareUpdateUnsuccessful = 11020,

        /// <summary>
        /// 11061 minus 10000 gives 1061, so it keeps the "IntegrationTime" literal subject and the
        /// unconditional support line.
        /// </summary>
        [MessageSubject("IntegrationTime")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_IntegrationTimeAdjustment_NotSupported), nameof(Localization.resources.Common_ContactSupport) })]
        HardwareNotSupported = 11061,

        /// <summary>
        /// Has the same value as DeviceSpecificSettingsUnknown. Giving either of them new
        /// attributes would make the text seen through a value lookup depend on which name the
        /// runtime returns.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_Spectrometer))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_InitializationFailed), nameof(Localization.resources.Common_ReconnectSpectrometer), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        InitializationFailed = 11011,

        /// <summary>
        /// 15502 maps back to 5502, so it uses the calibration-data title and the
        /// retry-then-support pair.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Calibration_CalibrationData_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Calibration_CalibrationData), nameof(Localization.resources.Common_TryAgain), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        InvalidDeviceId = 15502,

        /// <summary>
        /// Mirrors 9502 and shares its keys with EncodedTokenNotFound.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_DataEvaluation_Unknown_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_DataEvaluation_MissingInformation), nameof(Localization.resources.Common_ReconnectSpectrometerWhileOnline) })]
        InvalidExternalHardwareInfoSource = 19502,

        /// <summary>
        /// 11050 minus 10000 gives 1050, APP1050_Hardware_MeasurementExecution.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_Spectrometer))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_MeasurementExecution), nameof(Localization.resources.Common_TryAgain), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        MeasurementFailed = 11050,

        /// <summary>
        /// 13002 maps back to 3002, so it shows the incompatible-browsers title and body.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Authentication_IncompatibleBrowsers_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Authentication_IncompatibleBrowsers) })]
        MobileAlertMessageNoCustomTabsSupport = 13002,

        /// <summary>
        /// Mirrors 1001, including the retry line and the support-if-it-persists line.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_SpectrometerSearch_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_SpectrometerSearchStart), nameof(Localization.resources.Common_TryAgain), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        SearchStartNotPossible = 11001,

        /// <summary>
        /// Like 1002, it has a one-key body with no advice line.
        /// </summary>
        [MessageSubject(nameof(Localization.resources.Error_Hardware_SpectrometerSearch_Title))]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_SpectrometerSearchStop) })]
        SearchStoppingNotPossible = 11002,

        /// <summary>
        /// The last member has no trailing comma, so a member added after it must add one here.
        /// 11062 maps back to 1062.
        /// </summary>
        [MessageSubject("IntegrationTime")]
        [MessageBody(new string[] { nameof(Localization.resources.Error_Hardware_IntegrationTimeAdjustment_Failed), nameof(Localization.resources.Common_TryAgain), nameof(Localization.resources.Common_ContactSupportIfProblemPersists) })]
        UnableToSetIntegrationTime = 11062
    }
}
