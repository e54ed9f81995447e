// Namespaces that files import but from which no type is used.
namespace NIRS_brineLix_App.UX.Extensions.Reactive { }
namespace NIRS_brineLix_App.Services.TimedOperation { }
namespace NIRS_brineLix_App.UX.Events.TimedOperation { }
namespace NIRS_brineLix_App.Exceptions.ConsistencyCheck { }
namespace NIRS_brineLix_App.UX.ViewModels.Metadata.Predefined { }
namespace NIRS_brineLix_App.UX.Services.UseCases.DataLoading { }
namespace NIRS_brineLix_App.Models.UseCase.Raw { }
namespace NIRS_brineLix_App.Helpers { }
namespace NIRS_brineLix_App.Models.Settings.UserAppSettings.SettingsIdentifier { }
namespace NIRS_brineLix_App.Models.Settings.UserAppSettings.Definitions { }
namespace NIRS_brineLix_App.Models.Measurement.MetadataSet { }
