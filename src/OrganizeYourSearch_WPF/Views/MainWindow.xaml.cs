/*
 * Runs the main ribbon window, whose tab control holds three kinds of tab: editable rich-text
 * documents, read-only paged documents opened from XAML files, and web browser tabs. A special tab
 * item, AddNewTab, acts as the "new tab" button. Each new tab is inserted by removing that item,
 * adding the new tab and re-adding it, so the button stays last. Ribbon font, colour, list, indent
 * and spacing controls act through ApplyToSelectedEditor on the RichTextBox of whichever tab is
 * selected. Saving writes that editor to XAML (or RTF), opening builds a paged viewer tab, and
 * closing a tab flushes its annotations before removing it.
 */
using System;
using System.IO;
using System.Linq;
using Fluent;
using System.Windows;
using System.Windows.Controls;

using System.Resources;
using OrganizeYourSearch.Helpers;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Media;

namespace OrganizeYourSearch
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
      
        public MainWindow()
        {
            InitializeComponent();
        }

        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            InitializeRibbonComponents();

            // The close event is handled at window level, so a close request raised inside any
            // tab, however deep, bubbles up to CloseTab.
            this.AddHandler(CloseableTabItem.CloseTabEvent, new RoutedEventHandler(CloseTab));

            // AddNewTab is a real tab item used as a button. Its mouse-up handler is what creates
            // blank editor tabs.
            this.AddNewTab.MouseLeftButtonUp += AddNewTab_MouseLeftButtonUp;
        }

        private void InitializeRibbonComponents()
        {
            // Font face and size of the selection in the selected tab's editor
            this.cbFontFace.ItemsSource = Fonts.SystemFontFamilies.OrderBy(fontFamily => fontFamily.Source);
            // The font list is sorted by family name. The selected FontFamily object is applied
            // as-is to the current selection.
            this.cbFontFace.SelectionChanged += (sender, e) => ApplyToSelectedEditor(richTextBox => richTextBox.Selection.ApplyPropertyValue(TextElement.FontFamilyProperty, this.cbFontFace.SelectedItem));
            // Sizes are in WPF device-independent units. SelectedItem is the boxed double, which
            // ApplyPropertyValue accepts directly.
            this.cbFontSize.ItemsSource = new double[] { 8, 9, 10, 11, 12, 14, 16, 18, 20, 24, 28, 36, 48, 72 };
            this.cbFontSize.SelectionChanged += (sender, e) => ApplyToSelectedEditor(richTextBox => richTextBox.Selection.ApplyPropertyValue(TextElement.FontSizeProperty, this.cbFontSize.SelectedItem));

            AddColorItems(this.FontColor, TextElement.ForegroundProperty, "Black", "Red", "Green", "Blue");
            // "Transparent" as a highlight colour clears an existing background from the
            // selection.
            AddColorItems(this.TextHighlightColor, TextElement.BackgroundProperty, "Yellow", "Lime", "Cyan", "Pink", "Transparent");

            // Bullets, numbering, indent and line spacing of the selected paragraphs
            AddDropDownItem(this.Bullet, "Bullets", richTextBox => EditingCommands.ToggleBullets.Execute(null, richTextBox));
            AddDropDownItem(this.Numbering, "Numbering", richTextBox => EditingCommands.ToggleNumbering.Execute(null, richTextBox));
            AddDropDownItem(this.IncreaseIndent, "Increase Indent", richTextBox => EditingCommands.IncreaseIndentation.Execute(null, richTextBox));
            // Each pass creates its own lambda holding that pass's spacing. The line height scales
            // with the document's font: for example, at 1.5 spacing, a family line spacing of 1.15
            // and a font size of 14, LineHeight = 1.5 × 1.15 × 14 = 24.15.
            foreach (double spacing in new double[] { 1, 1.5, 2 })
            {
                AddDropDownItem(this.Spacing, spacing, richTextBox => richTextBox.Selection.ApplyPropertyValue(Block.LineHeightProperty,
                    spacing * richTextBox.Document.FontFamily.LineSpacing * richTextBox.Document.FontSize));
            }
        }

        /// <summary>
        /// Each colour name is converted to a brush once, when the menu is built. Every click of
        /// that item then applies the same brush instance.
        /// </summary>
        private void AddColorItems(DropDownButton dropDown, DependencyProperty property, params string[] colorNames)
        {
            foreach (string colorName in colorNames)
            {
                object brush = new BrushConverter().ConvertFromString(colorName);
                AddDropDownItem(dropDown, colorName, richTextBox => richTextBox.Selection.ApplyPropertyValue(property, brush));
            }
        }

        /// <summary>
        /// The header can be any object; the spacing items pass a double, which the menu item shows
        /// as text. Clicking an item runs its action against the current editor, not the editor
        /// that was selected when the menu was built.
        /// </summary>
        private void AddDropDownItem(DropDownButton dropDown, object header, Action<RichTextBox> action)
        {
            MenuItem item = new MenuItem();
            item.Header = header;
            item.Click += (sender, e) => ApplyToSelectedEditor(action);
            dropDown.Items.Add(item);
        }

        // The editor of the selected tab is the RichTextBox in its Grid; other tabs have none
        private void ApplyToSelectedEditor(Action<RichTextBox> action)
        {
            // Browser tabs and opened-document tabs hold no Grid, so the cast gives null and
            // ribbon clicks do nothing there. Focus goes back to the editor so its selection stays
            // active after a menu click.
            var grid = this.DocTabControl.SelectedContent as Grid;
            if (grid != null)
            {
                foreach (RichTextBox richTextBox in grid.Children.OfType<RichTextBox>())
                {
                    action(richTextBox);
                    richTextBox.Focus();
                }
            }
        }

        /// <summary>
        /// Reads an "#AARRGGBB" string as four hex byte pairs at offsets 1, 3, 5 and 7. For
        /// example, "#80FF0000" gives A=128, R=255, G=0, B=0. Shorter strings make Substring throw.
        /// </summary>
        private Color ColorFromHexValue(string hexColor)
        {
            Color myColor = Color.FromArgb(
            Convert.ToByte(hexColor.Substring(1, 2), 16),
            Convert.ToByte(hexColor.Substring(3, 2), 16),
            Convert.ToByte(hexColor.Substring(5, 2), 16),
            Convert.ToByte(hexColor.Substring(7, 2), 16));

            return myColor;
        }

        private void AddNewTab_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only a click whose source has the same type as the tab item creates a tab. Clicks
            // coming from elements of other types inside it, such as its content, are ignored.
            if(e.Source.GetType() == sender.GetType())
            {
                // Generate New Tab is clicked
                CloseableTabItem closeableTab = new CloseableTabItem();
                CloseableTabItem tabItem = this.AddNewTab;
            
                if (tabItem != null)
                {
                    // For creating flow documents
                    FlowDocument document = new FlowDocument();
                    RichTextBox richtextbox = new RichTextBox(document);

                    Grid grid = new Grid();
                    // The Grid's coloured background surrounds the fixed-width editor, so it shows
                    // as the area around the page.
                    grid.Background = new SolidColorBrush(ColorFromHexValue("#FFB1B1DA"));
                   
                    richtextbox.AcceptsTab = true;

                    // ------- Page Size stuff -------------
                    richtextbox.Width = 1015d;
                    // The editor has a fixed width and is centred with a top gap. PageHeight and
                    // PageWidth set the document's page size, independent of the control's width.
                    richtextbox.Margin = new Thickness(0, 20, 0, 0);
                    richtextbox.HorizontalAlignment = HorizontalAlignment.Center;
                    richtextbox.Document.PageHeight = 1056;
                    richtextbox.Document.PageWidth = 806.4; 
                    richtextbox.Document.FontSize = 14;
                    richtextbox.Document.TextAlignment = TextAlignment.Justify;
                    // --------------- / Page Size stuff -----------------

                    richtextbox.Padding = new Thickness(85, 55, 15, 5);
               


                    grid.Children.Add(richtextbox);
                    closeableTab.Content = grid;
                   
                    // The button tab is taken out, the new tab is appended, and the button is put
                    // back, so the button stays at the end of the tab strip.
                    this.DocTabControl.Items.Remove(tabItem);
                    this.DocTabControl.Items.Add(closeableTab);
                    closeableTab.Focus();

                    this.DocTabControl.Items.Add(tabItem);
                }
                else
                    MessageBox.Show("Argument returned null");
            }

        }

        /// <summary>
        /// Public entry point for building an editor tab from given text, used by the New command.
        /// It matches the mouse-click path except for the document contents and a left padding of
        /// 75 instead of 85.
        /// </summary>
        public void Method_AddNewTab(string[] str)
        {

            CloseableTabItem closeableTab = new CloseableTabItem();
            CloseableTabItem tabItem = this.AddNewTab;

            if (tabItem != null)
            {
                // For creating initial flow documents
                FlowDocument document = GetFlowDocWithContents(str);

              

                Grid grid = new Grid();
                grid.Background = new SolidColorBrush(ColorFromHexValue("#FFB1B1DA"));
                RichTextBox richtextbox = new RichTextBox(document);
                richtextbox.AcceptsTab = true;

                // ------- Page Size stuff -------------
                richtextbox.Width = 1015d;
                richtextbox.Margin = new Thickness(0, 20, 0, 0);
                richtextbox.HorizontalAlignment = HorizontalAlignment.Center;
                richtextbox.Document.PageHeight = 1056;
                richtextbox.Document.PageWidth = 806.4; 
                richtextbox.Document.FontSize = 14;
                richtextbox.Document.TextAlignment = TextAlignment.Justify;
                // --------------- / Page Size stuff -----------------
                richtextbox.Padding = new Thickness(75, 55, 15, 5);


                grid.Children.Add(richtextbox);
                closeableTab.Content = grid;

                this.DocTabControl.Items.Remove(tabItem);
                this.DocTabControl.Items.Add(closeableTab);
                closeableTab.Focus();

                this.DocTabControl.Items.Add(tabItem);
            }
            else
                MessageBox.Show("Argument returned null");
        }

        /// <summary>
        /// Builds the starting document in Times New Roman. str[0] becomes a first paragraph
        /// followed by a line break. When str[0] is null or empty, the document is left empty and
        /// str[1] is ignored. The array must have at least one element, or indexing str[0] throws.
        /// </summary>
        private FlowDocument GetFlowDocWithContents(string[] str)
        {
            FlowDocument document = new FlowDocument();
            document.FontFamily = new FontFamily("Times New Roman");
            
            if (!string.IsNullOrEmpty(str[0]))
            {
                Paragraph p1 = new Paragraph();
                Run run = new Run();
                run.Text = str[0];
                p1.Inlines.Add(run);

                p1.Inlines.Add(new LineBreak()); // Reference: http://stackoverflow.com/questions/378506/how-to-wrap-text-center-top-alignment/379477#379477

                document.Blocks.Add(p1);

                if (str.Length > 1 && !string.IsNullOrEmpty(str[1]))
                {
                    Paragraph p2 = new Paragraph();

                    Hyperlink link = new Hyperlink();
                    
                    Run run3 = new Run();
                        run3.Text = str[1];
                    

                    link.Inlines.Add(run3);
                    p2.Inlines.Add(link);

                    Run run4 = new Run();
                    // Uses local time in the current culture's default date-time format.
                    run4.Text = DateTime.Now.ToString();

                    p2.Inlines.Add(new LineBreak());

                    p2.Inlines.Add(run4);
                    

                    document.Blocks.Add(p2);
                }
            }

            return document;

        }

        /// <summary>
        /// Document-viewer tabs write their annotations to file before removal, while the tab still
        /// exists. Tabs of any other type go straight to removal.
        /// </summary>
        private void CloseTab(object source, RoutedEventArgs args)
        {
            var docContainerClosableTabItem = args.Source as DocContainerClosableTabItem;
            if (docContainerClosableTabItem != null)
            {
                docContainerClosableTabItem.FlushAnnotationsToFile();
            }
            var tabItem = args.Source as TabItem;

            if (tabItem != null)
            {
                // Tabs are added directly to DocTabControl.Items, so their logical parent is that
                // TabControl. Anything else is left in place.
                var tabControl = tabItem.Parent as TabControl;

                if (tabControl != null)
                    tabControl.Items.Remove(tabItem);
            }
        }

        private void SaveBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// Saves the first plain RichTextBox in the selected tab's Grid. It returns after that
        /// editor whether or not the dialog was confirmed, so a second editor would never be
        /// reached. Any exception is reported in a message box, and the command is always marked
        /// handled.
        /// </summary>
        private void SaveBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                var grid = this.DocTabControl.SelectedContent as Grid;
                foreach (UIElement child in grid.Children)
                {
                    // The check is an exact type comparison, so subclasses of RichTextBox are not
                    // saved.
                    if (child.GetType() == typeof(RichTextBox))
                    {
                        var richTextBox = child as RichTextBox;

                        var saveDialog = new System.Windows.Forms.SaveFileDialog();
                        saveDialog.Filter = "XAML Files (*.xaml)|*.xaml";

                        string initialDir = "C:\\Users\\Ellabex\\Documents\\OYS\\";

                        if (Directory.Exists(initialDir))
                            saveDialog.InitialDirectory = initialDir;

                        // The dialog comes from Windows Forms, so its result is compared with the
                        // Forms DialogResult, not a WPF bool.
                        var result = saveDialog.ShowDialog();

                        if (result == System.Windows.Forms.DialogResult.OK)
                        {
                            string doc_filename = FileNameHelper.GetFileNameOnlyWithExtension(saveDialog.FileName);

                            string fileName = saveDialog.FileName;
                            
                            // create folder for keeping annotations with its filename.
                            var dir = FileNameHelper.RemoveExtension(fileName);

                            Directory.CreateDirectory(dir);

                            // Reassigning FileName moves the save target into the newly created
                            // folder, under the name taken from the originally chosen path. Every
                            // later line writes to that new path.
                            saveDialog.FileName = Path.Combine(dir, doc_filename);
                        
                            //Code to write the stream goes here.
                            var textRange = new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd);
                            
                            using (FileStream fileStream = File.Create(saveDialog.FileName))
                            {
                                // The format follows the final extension: ".rtf" (any case) is
                                // written as RTF and everything else as XAML. With the dialog's
                                // filter, XAML is the usual case.
                                if (Path.GetExtension(saveDialog.FileName).ToLower() == ".rtf")
                                {
                                    textRange.Save(fileStream, DataFormats.Rtf);
                                }
                                else
                                {
                                    textRange.Save(fileStream, DataFormats.Xaml);
                                }
                            }

                        }
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in saving file.\n" + ex.Message);
            }
            finally
            {
                e.Handled = true;
            }

        }

        private void OpenBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// Lets the user pick a XAML file and shows it read-only in a paged viewer tab. The tab is
        /// added only after Load succeeds, so a file that fails to parse leaves the tab strip
        /// unchanged.
        /// </summary>
        private void OpenBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                CloseableTabItem tabItem = this.AddNewTab;
                if (tabItem != null)
                {
                    var fd = new FlowDocument();
                    var fdpv = new FlowDocumentPageViewer();

                    // To avoid dashes after every two words / or in case of justification scenarios
                    fd.PagePadding = new Thickness(75, 55, 20, 10);
                    fd.TextAlignment = TextAlignment.Justify;
                    fd.Background = new SolidColorBrush(Colors.White);
                    fd.FontFamily = new FontFamily("Times New Roman");
                    
                    var openDialog = new System.Windows.Forms.OpenFileDialog();
                    openDialog.Filter = "XAML Files (*.xaml)|*.xaml";
                    // RestoreDirectory puts the process's current directory back after the dialog
                    // closes, so browsing does not change relative paths elsewhere.
                    openDialog.RestoreDirectory = true;

                    string initialDir = "C:\\Users\\Ellabex\\Documents\\OYS\\";
                    if (Directory.Exists(initialDir))
                        openDialog.InitialDirectory = initialDir;
                    else
                        openDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                    var result = openDialog.ShowDialog();

                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        //Code to read and load the document into the container.
                        var textRange = new TextRange(fd.ContentStart, fd.ContentEnd);
                        // The stream is opened read-only and closed by the using block. A missing
                        // or locked file throws here and is reported by the outer catch.
                        using (FileStream fileStream = System.IO.File.Open(openDialog.FileName, FileMode.Open, FileAccess.Read))
                        {
                            try
                            {
                                // And (1) Remove Black titles and (2) No Dashes (below line is extremely important)
                                textRange.Load(fileStream, DataFormats.Xaml);
                                // The viewer's page size is set through the document's paginator
                                // after the document is attached. The viewer's padding adds to the
                                // document's own PagePadding.
                                fd.ColumnWidth = 672;
                                fdpv.Document = fd;
                                fdpv.Document.DocumentPaginator.PageSize = new Size(806.4, 1056);
                                

                                fdpv.Padding = new Thickness(35, 55, 15, 5); //35 as the page containing margin squiz 30 
                                
                                // The tab keeps the file path, and CloseTab later calls
                                // FlushAnnotationsToFile on this tab type.
                                DocContainerClosableTabItem closeableTab = new DocContainerClosableTabItem(fdpv,openDialog.FileName) ;
                                this.DocTabControl.Items.Remove(tabItem);
                                this.DocTabControl.Items.Add(closeableTab);

                                this.DocTabControl.Items.Add(tabItem);

                                closeableTab.Focus();
                            }
                            catch (System.Windows.Markup.XamlParseException se) 
                            { 
                                // Parse errors are shown with the full exception text rather than
                                // only its message. The command still finishes as handled.
                                MessageBox.Show("Sorry, problem" + se); 
                            }
                            catch (Exception er) 
                            { 
                                MessageBox.Show("General Ex" + er); 
                            }
                        }

                    }
                }
                else
                    MessageBox.Show("Open File Error: Argument returned null in creating a new Tab");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in opening file.\n" + ex.Message);

            }
            finally
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Opens a file by path without a dialog, using the same viewer layout and tab insertion as
        /// the Open command. Errors opening or parsing the file are shown in message boxes rather
        /// than thrown to the caller.
        /// </summary>
        public void OpenFileFromGivenPath(string fileName)
        {
            try
            {
                CloseableTabItem tabItem = this.AddNewTab;
                if (tabItem != null)
                {
                    var fd = new FlowDocument();
                    var fdpv = new FlowDocumentPageViewer();

                    // To avoid dashes after every two words / or in case of justification scenarios
                    fd.PagePadding = new Thickness(75, 55, 20, 10);
                    fd.TextAlignment = TextAlignment.Justify;
                    fd.Background = new SolidColorBrush(Colors.White);
                    fd.FontFamily = new FontFamily("Times New Roman");

                    //Code to read and load the document into the container.
                    var textRange = new TextRange(fd.ContentStart, fd.ContentEnd);
                    using (FileStream fileStream = System.IO.File.Open(fileName, FileMode.Open, FileAccess.Read))
                    {
                        try
                        {
                            // And (1) Remove Black titles and (2) No Dashes (below line is extremely important)
                            textRange.Load(fileStream, DataFormats.Xaml);
                            fd.ColumnWidth = 672;
                            fdpv.Document = fd;
                            fdpv.Document.DocumentPaginator.PageSize = new Size(806.4, 1056);


                            fdpv.Padding = new Thickness(35, 55, 15, 5); //35 as the page containing margin squiz 30 

                            DocContainerClosableTabItem closeableTab = new DocContainerClosableTabItem(fdpv, fileName);
                            this.DocTabControl.Items.Remove(tabItem);
                            this.DocTabControl.Items.Add(closeableTab);

                            this.DocTabControl.Items.Add(tabItem);

                            closeableTab.Focus();
                        }
                        catch (System.Windows.Markup.XamlParseException se)
                        {
                            MessageBox.Show("Sorry, problem" + se);
                        }
                        catch (Exception er)
                        {
                            MessageBox.Show("General Ex" + er);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in opening file.\n" + ex.Message);
            }
    
        }
        private void OpenBrowser_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// Hosts a new WebBrowserControl in a closeable tab. The new tab is appended before the
        /// button tab is removed and re-added. The end order matches the other paths: new tab, then
        /// button.
        /// </summary>
        private void OpenBrowser_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Generate New Tab is clicked
                CloseableTabItem closeableTab = new CloseableTabItem();
                CloseableTabItem tabItem = this.AddNewTab;

                if (tabItem != null)
                {
                    var browserControl = new WebBrowserControl();

                    closeableTab.Content = browserControl;
                    this.DocTabControl.Items.Add(closeableTab);

                    this.DocTabControl.Items.Remove(tabItem);
                    this.DocTabControl.Items.Add(tabItem);

                    closeableTab.Focus();

                }
                else
                    MessageBox.Show("Argument returned null");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception in opening browser control." + ex.Message);
            }
            finally
            {
                e.Handled = true;
            }

        }

        private void NewBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void NewBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            //Please see section in AddNewTab_MouseLeftButtonUp for reference to below function
            string[] str = {"",""};
            // Two empty strings make GetFlowDocWithContents return an empty document, so New opens
            // a blank editor tab.
            Method_AddNewTab(str);
            
        }

    }

}
