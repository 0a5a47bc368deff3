/*
 * Provides a small web browser: an address box over a WebBrowser, plus handlers for back, forward,
 * refresh and stop commands. Pressing Enter in the box turns its text into a Uri and navigates to
 * it. Every completed navigation writes its address back into the box, so the box follows link
 * clicks and history moves as well as typed input. Each command handler marks its event handled
 * and swallows exceptions from the browser, so a failed browser call leaves the control as it was.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Navigation;

using OrganizeYourSearch.Helpers;

namespace OrganizeYourSearch
{
    /// <summary>
    /// Interaction logic for WebBrowserControl.xaml
    /// </summary>
    public partial class WebBrowserControl : UserControl
    {
        public WebBrowserControl()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(WebBrowserControl_Loaded);
            tbURLbox.KeyDown += new KeyEventHandler(tbURLbox_KeyDown);
            wbBrowser.Navigated += new NavigatedEventHandler(wbBrowser_Navigated);
            
        }
        
        /// <summary>
        /// Keyboard focus is set on Loaded rather than in the constructor, so the address box is
        /// already in the visual tree and ready for typing when the control appears.
        /// </summary>
        private void WebBrowserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(tbURLbox);
        }
        void wbBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            tbURLbox.Text = e.Uri.OriginalString;
        }

        void tbURLbox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                try
                {
                    string url = "http://";
                    string address = tbURLbox.Text.Trim();

                    // add http:// if it is missing
                    if (!address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !address.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                        url += address;
                    else
                        url = address;

                    // RelativeOrAbsolute lets the Uri constructor accept the text without
                    // requiring it to parse as an absolute address.
                    Uri uri = new Uri(url.Trim(), UriKind.RelativeOrAbsolute); // Uri for the address given.
                    wbBrowser.Navigate(uri);

                }
                catch
                {
                    //"Opps something went wrong" message:
                    wbBrowser.Navigate(new Uri("about:navigationfailure"));
                    
                }
            }
        }

        /// <summary>
        /// CanExecute follows the browser's history. Setting Handled stops the routed query here.
        /// If reading CanGoBack throws, the command is reported as unavailable instead of failing.
        /// </summary>
        private void BrowseBack_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                e.CanExecute = wbBrowser.CanGoBack;
            }
            catch
            {
                e.CanExecute = false;
            }
            finally
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// The history step runs only when CanExecute allowed it, but any exception is still
        /// ignored so the tab stays open.
        /// </summary>
        private void BrowseBack_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                wbBrowser.GoBack();
            }
            catch
            {
            }
            finally
            {
                e.Handled = true;
            }
        }

        private void BrowseForward_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                e.CanExecute = wbBrowser.CanGoForward;
            }
            catch
            {
                e.CanExecute = false;
            }
            finally
            {
                e.Handled = true;
            }
        }

        private void BrowseForward_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                wbBrowser.GoForward();
            }
            catch
            {
            }
            finally
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Refresh and Stop stay enabled all the time, even before any page has loaded. That is why
        /// their Executed handlers catch and ignore errors.
        /// </summary>
        private void Refresh_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;

        }

        private void Refresh_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                wbBrowser.Refresh();
            }
            catch
            {
            }
            finally
            {
                e.Handled = true;
            }
        }

        private void Stop_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void Stop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Stop runs the page's 'Stop' command through a script call rather than a
                // WebBrowser method, so it depends on a document being loaded. Any exception from
                // the script call is ignored.
                wbBrowser.InvokeScript("eval", "document.execCommand('Stop')");
            }
            catch
            {
            }
            finally
            {
                e.Handled = true;
            }
        }
        
    }
}
