/*
 * Shows a connected spectrometer's hardware status and integration time as table rows, filled from
 * the page's binding context. The constructor binds two bindable properties to the context's
 * HardwareStatus and IntegrationTime. Each property's change callback edits the XAML tables
 * directly. Status changes reuse, add or remove InfoCells in statusTableSection. Integration time
 * changes show or hide a section that the constructor builds.
 */
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_Mobile.ViewModels;
using NIRS_brineLix_Mobile.Pages;
using NIRS_brineLix_Mobile.Templates.ViewCells;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
    /// <summary>
    /// View for the connected spectrometer functionalities
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectedSpectrometerView : AppBarContentPage
    {
        #region Hardware status

        public static readonly BindableProperty HardwareStatusProperty = BindableProperty.Create("HardwareStatus",
            typeof(HardwareStatus),
            typeof(ConnectedSpectrometerView),
            propertyChanged: OnHardwareStatusPropertyChanged);

        public HardwareStatus HardwareStatus
        {
            get { return (HardwareStatus)GetValue(HardwareStatusProperty); }
            set { SetValue(HardwareStatusProperty, value); }
        }

        /// <summary>
        /// Rows are reused in order rather than rebuilt. With 3 cells and 5 status entries, cells
        /// 0–2 are retitled and 2 cells are appended. With 5 cells and 2 entries, cells 0–1 are
        /// retitled and the loop below removes cells 4, 3 and 2.
        /// </summary>
        private static void OnHardwareStatusPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var viewCells = ((ConnectedSpectrometerView)bindable).statusTableSection;
            // A null value empties the whole status section.
            if (!(newValue is HardwareStatus status))
            {
                viewCells.Clear();
                return;
            }

            var viewCellCount = viewCells.Count;
            var index = 0;
            foreach (var state in status.GetDisplayStatus())
            {
                if (index < viewCellCount)
                {
                    // The cast requires every cell in statusTableSection to be an InfoCell.
                    var viewCell = (InfoCell)viewCells[index];
                    viewCell.Title = state.Key;
                    viewCell.Value = state.Value;
                }
                else
                {
                    viewCells.Add(new InfoCell
                    {
                        Title = state.Key,
                        Value = state.Value
                    });
                }
                index++;
            }

            // Removes from the end so that the remaining indices stay valid while the count
            // shrinks.
            for (; index < viewCellCount; viewCellCount--)
            {
                viewCells.RemoveAt(viewCellCount - 1);
            }
        }

        #endregion

        #region Integration time

        /// <summary>
        /// These are created in the constructor and are in hardwareTableRoot only while an
        /// integration time is set.
        /// </summary>
        private readonly InfoCell _integrationTimeCell;
        private readonly TableSection _integrationTimeSection;

        public static readonly BindableProperty IntegrationTimeProperty = BindableProperty.Create("IntegrationTime",
            typeof(float?),
            typeof(ConnectedSpectrometerView),
            propertyChanged: OnIntegrationTimePropertyChanged);

        public float? IntegrationTime
        {
            get { return (float?)GetValue(IntegrationTimeProperty); }
            set { SetValue(IntegrationTimeProperty, value); }
        }

        private static void OnIntegrationTimePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (ConnectedSpectrometerView)bindable;
            var hardwareTableRoot = view.hardwareTableRoot;
            var integrationTimeSection = view._integrationTimeSection;
            var integrationTimeCell = view._integrationTimeCell;
            // A null time hides the section instead of showing an empty value.
            if (!(newValue is float value))
            {
                hardwareTableRoot.Remove(integrationTimeSection);
                return;
            }

            // The Contains check keeps repeated value changes from inserting the section twice.
            if (!view.hardwareTableRoot.Contains(integrationTimeSection))
            {
                hardwareTableRoot.Insert(0, integrationTimeSection);
            }
            // Prints up to two decimals with no trailing zeros. For example, 2 shows as "2" and
            // 0.5 as "0.5", followed by the seconds unit from AppResources.
            integrationTimeCell.Value = string.Format("{0:0.##} {1}", value, AppResources.S);
        }

        #endregion

        #region Constructor and methods

        public ConnectedSpectrometerView()
        {
            InitializeComponent();

            _integrationTimeCell = new InfoCell
            {
                Title = AppResources.IntegrationTime
            };
            _integrationTimeSection = new TableSection { _integrationTimeCell };


            // Bindings are set last so that the callbacks, which read the fields above, never find
            // them unassigned.
            SetBinding(HardwareStatusProperty, new Binding("HardwareStatus"));
            SetBinding(IntegrationTimeProperty, new Binding("IntegrationTime"));
        }

        #endregion
    }
}
