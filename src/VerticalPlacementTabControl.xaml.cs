/*
 * Two handlers switch this control's width: btn_Click narrows it to 63 device-independent units
 * and tab_MouseLeftButtonUp widens it to 230. The control thus toggles between a collapsed and an
 * expanded width.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace OrganizeYourSearch
{
    /// <summary>
    /// Interaction logic for VerticalPlacementTabControl.xaml
    /// </summary>
    public partial class VerticalPlacementTabControl : System.Windows.Controls.UserControl
    {

        public VerticalPlacementTabControl()
        {
            InitializeComponent();
        }
        
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            this.Width = 63;
        }

        private void tab_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Width = 230;
        }
    }
}
