/*
 * Runs the WPF application inside the Visual Basic single-instance application base, so a second
 * launch is handed to the already running process rather than starting another one. OnStartup
 * builds the WPF application and queues a dispatcher callback that passes the first launch's
 * arguments to the main window's tab-adding method. It then blocks in Run until the WPF
 * application exits. OnStartupNextInstance runs in the first process for each later launch and
 * forwards that launch's arguments the same way. Both paths depend on myWpfApp, which only
 * OnStartup assigns.
 */
using System;
using System.Linq;
using System.Windows;

using Microsoft.VisualBasic.ApplicationServices;

namespace OrganizeYourSearch.Startups
{

    public class SingleInstanceAppWrapper : WindowsFormsApplicationBase
    {
        /// <summary>
        /// Assigned only in OnStartup; OnStartupNextInstance reads it, so it depends on OnStartup
        /// having run first.
        /// </summary>
        WPFApplication myWpfApp;
        public SingleInstanceAppWrapper() : base()
        {
            //Set whether this is a single instance application.
            this.IsSingleInstance = true;
        }
        protected override bool OnStartup(Microsoft.VisualBasic.ApplicationServices.StartupEventArgs eventArgs)
        {
            myWpfApp = new WPFApplication();

            //if double clicked, add the tab once Run has shown the main window (Run blocks until the application exits)
            myWpfApp.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (eventArgs.CommandLine.Count > 0)
                {
                    try
                    {
                        string[] args = eventArgs.CommandLine.ToArray();
                        
                        // The cast yields null if MainWindow is unset or is another window type,
                        // and the arguments are then dropped without a message.
                        MainWindow temp = myWpfApp.MainWindow as MainWindow;
                        if (temp != null)
                        {
                            temp.Method_AddNewTab(args);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Exception from OnStartupNextInstance:\n" + ex.Message);
                    }
                }
            }));
            myWpfApp.Run();
            //the WPF application has ended: there is no Windows Forms main form to run
            return false;
        }
        /// <summary>
        /// Called by the base class in the first process, for example with a launch of "report.pdf"
        /// giving args = ["report.pdf"] passed to Method_AddNewTab.
        /// </summary>
        protected override void OnStartupNextInstance(StartupNextInstanceEventArgs eventArgs)
        {

            if (eventArgs.CommandLine.Count > 0)
            {
                try
                {
                    string[] args = eventArgs.CommandLine.ToArray();
                    
                    MainWindow temp = myWpfApp.MainWindow as MainWindow;
                    if (temp != null)
                    {
                        temp.Method_AddNewTab(args);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Exception from OnStartupNextInstance:\n" + ex.Message);
                }
            }
        }
    }
}
