using NIRS_brineLix_Mobile.Pages;

namespace NIRS_brineLix_Mobile.Views
{
    public partial class HelpView : AppBarContentPage
    {
        public HelpView()
        {
            InitializeComponent();
        }
    }
}
