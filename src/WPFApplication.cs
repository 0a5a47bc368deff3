/*
 * Application class that creates the tag database provider into a static property in its
 * constructor. On startup it swaps in a Fluent Office2010 Silver theme as the application
 * resources and then creates and shows the main window. Code elsewhere reaches the provider
 * through WPFApplication.Database.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Data.SQLite;
using System.ComponentModel;

namespace OrganizeYourSearch
{
    public class WPFApplication : Application
    {
        private static TagsDataProvider database;

        public static TagsDataProvider Database
        {
            get { return WPFApplication.database; }
            set { WPFApplication.database = value; }
        }
        public WPFApplication()
        {
            try
            {
                Database = new TagsDataProvider();
            }
            catch (Exception ex)
            {
                MessageBox.Show("From WPFApplication Constructor\n" + ex.Message);
                // On failure Database keeps its earlier value, and a shutdown is requested after
                // the message is shown.
                this.Shutdown();
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);


            // Replaces the application resource dictionary before MainWindow is created, so its
            // controls pick up the theme styles when they are built.
            Application.Current.Resources.Source = new Uri("pack://application:,,,/Fluent;Component/Themes/Office2010/Silver.xaml");
            MainWindow main = new MainWindow();
            main.Show();
            this.MainWindow = main;

        }
    }
}
