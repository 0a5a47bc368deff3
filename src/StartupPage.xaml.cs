/*
 * Code-behind for a user control that only loads its XAML layout; it keeps no state and has no
 * handlers.
 */
using System.Windows;
using System.Windows.Controls;

namespace OrganizeYourSearch
{
    /// <summary>
    /// Interaction logic for StartupPage.xaml
    /// </summary>
    public partial class StartupPage : System.Windows.Controls.UserControl
    {
        #region Constructors

        public StartupPage()
        {
            InitializeComponent();
        }
        #endregion
    }
}
