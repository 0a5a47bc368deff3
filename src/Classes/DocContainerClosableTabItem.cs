/*
 * Hosts a FlowDocumentPageViewer in a tab and lets the user annotate selected text with bookmarks,
 * comments, important or question highlights, or tags, listing each annotation in a
 * VerticalPlacementTabControl beside the document. WPF's AnnotationService works on an in-memory
 * XmlStreamStore, which is filled from an annotations.xml file in the document's folder and
 * written back to that file after each change. A context-menu command first records the annotation
 * kind in _annotType and then asks AnnotationHelper to create the annotation. The store's
 * StoreContentChanged handler reads that kind to tag the annotation with cargos and add it to the
 * matching side list. Side-list items carry their Annotation in Tag, which is used both to scroll
 * the viewer to the anchored text and to delete the annotation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Annotations;
using System.Windows.Annotations.Storage;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace OrganizeYourSearch
{
    public class DocContainerClosableTabItem : CloseableTabItem
    {
        private enum AnnotationType { Bookmark, Comments, Highlight, Important, Question, Tag }
        /// <summary>
        /// No initial value is given, so this holds the enum's first member, Bookmark, until a
        /// command handler sets it. A store addition that no handler prepared is therefore filed as
        /// a bookmark.
        /// </summary>
        private AnnotationType _annotType;

        private AnnotationService _annServ = null;
        private AnnotationStore _annStore = null;
        /// <summary>
        /// Holds the store's XML for the life of the tab. The file itself is open only briefly
        /// while it is read or rewritten.
        /// </summary>
        private MemoryStream _annotationBuffer = null;
        private FileStream _annotationFileStream = null;
        /// <summary>
        /// Built once and assigned to the viewer each time its menu opens; see
        /// FDPV_ContextMenuOpening.
        /// </summary>
        private ContextMenu fdpvContextMenu = null;
        private List<string> TypeAnnotationList = new List<string>() { "Bookmark", "Comments", "Highlight", "Important", "Question" };
        private VerticalPlacementTabControl _vertTabCtrl = null;
        private System.Windows.Controls.FlowDocumentPageViewer FDPV = null;
        private string _fileName = string.Empty;
        private string _annfileName = string.Empty;

        public DocContainerClosableTabItem()
        {

        }

        /// <summary>
        /// To convert color string to Color
        /// </summary>
        /// <param name="hexColor">Color string in HEX format</param>
        /// <returns></returns>
        private Color ColorFromHexValue(string hexColor)
        {
            // The string must be in "#AARRGGBB" form: the four pairs after the '#' become alpha,
            // red, green and blue. For example, "#80FF0000" yields A=128, R=255, G=0, B=0. A
            // shorter string makes Substring throw.
            Color clrBackground = Color.FromArgb(Convert.ToByte(hexColor.Substring(1, 2), 16),
                                      Convert.ToByte(hexColor.Substring(3, 2), 16),
                                      Convert.ToByte(hexColor.Substring(5, 2), 16),
                                      Convert.ToByte(hexColor.Substring(7, 2), 16)
                                      );
            return clrBackground;
        }


        /// <summary>
        /// The viewer must be a FlowDocumentPageViewer, because it is cast to one and then used
        /// directly. The file name must contain a backslash, because the annotation file is placed
        /// in the folder that comes before the last one.
        /// </summary>
        public DocContainerClosableTabItem(FrameworkElement documentViewer, string fileName)
        {
            try
            {
                //Add FlowDocumentPageViewer with VerticalTabControl and show the tree view of the document
                DockPanel dp = new DockPanel();
                dp.Background = new SolidColorBrush(ColorFromHexValue("#FFB1B1DA"));
                _vertTabCtrl = new VerticalPlacementTabControl();
                _vertTabCtrl.Background = new SolidColorBrush(Colors.White);
                FDPV = documentViewer as System.Windows.Controls.FlowDocumentPageViewer;

                dp.Children.Add(_vertTabCtrl);
                _fileName = fileName;
                //Add the FlowDocumentPageViewer to the DockPanel
                dp.Children.Add(FDPV);
                //Add the DockPanel as Tab Container
                this.Content = dp;
                FDPV.Background = new SolidColorBrush(Colors.White);

                // The command handlers must be added before the context menu is built. The menu
                // items read the static command properties, which stay null until
                // AddCommandHandlers creates the commands.
                AddCommandHandlers(this);
                AddContextMenuItemsToFDPV();
                FDPV.ContextMenuOpening += new ContextMenuEventHandler(FDPV_ContextMenuOpening);

                // Everything from the last backslash onward is cut, so "C:\docs\report.xaml" maps
                // to "C:\docs\annotations.xml". Every document in one folder uses the same
                // annotation file.
                _annfileName = _fileName.Remove(_fileName.LastIndexOf("\\"));
                _annfileName += "\\annotations.xml";
                _annotationBuffer = new MemoryStream();
                // OpenOrCreate creates an empty file when none exists, so the first document
                // opened in a folder starts with no annotations.
                _annotationFileStream = new FileStream(_annfileName, FileMode.OpenOrCreate, System.IO.FileAccess.Read);

                byte[] buffer;
                // A file of five bytes or fewer is treated as empty and is not copied, so the
                // store starts from an empty buffer.
                if (_annotationFileStream.Length > 5)
                {
                    buffer = new byte[_annotationFileStream.Length];
                    _annotationFileStream.Read(buffer, 0, (int)_annotationFileStream.Length);
                    _annotationBuffer.Write(buffer, 0, (int)_annotationFileStream.Length);
                }

                _annotationFileStream.Close();
                // The buffer must be rewound to its start so that XmlStreamStore reads the copied
                // XML from the beginning instead of from the end of what was written.
                _annotationBuffer.Seek(0, SeekOrigin.Begin);
                _annotationBuffer.Flush();

                //use this stream for AnnotationService
                _annStore = new XmlStreamStore(_annotationBuffer);

                //initialize the store with the current document view
                _annServ = new AnnotationService(FDPV);

                // This handler has to be attached before Enable and before any command can add an
                // annotation, since it is what tags new annotations and lists them.
                _annStore.StoreContentChanged += new StoreContentChangedEventHandler(_annStore_StoreContentChanged);
                //a comment's text and its note's place reach the store as cargo changes: write them as well
                _annStore.CargoChanged += new AnnotationResourceChangedEventHandler((sender, e) => FlushAnnotationsToFile());
                _annServ.Enable(_annStore);              

                // Rebuilds the side lists from the stored annotations. Annotations with two or
                // fewer cargos are skipped, and the rest are sorted by the Name of the cargo at
                // index 2, matching the names that _annStore_StoreContentChanged appends.
                IList<Annotation> anns = _annServ.Store.GetAnnotations();
                if (anns.Count > 0)
                {
                    foreach (var item in anns)
                    {
                        if (item.Cargos.Count > 2)
                        {
                            //The third item stored in the Cargo indicates the type
                            switch (item.Cargos[2].Name)
                            {
                                case "Bookmark":
                                    AddBookmarkToTree(_vertTabCtrl.tviewBookmark, item, @"..\Images\bookmark.ico");
                                    break;
                                case "Comments":
                                    AddAnnotationToRespList(_vertTabCtrl.lbComment, item, @"..\Images\comment.ico");
                                    break;
                                case "Highlight":
                                    AddAnnotationToRespList(_vertTabCtrl.lbHighlight, item, @"..\Images\bookmark.ico");
                                    break;
                                case "Important":
                                    AddAnnotationToRespList(_vertTabCtrl.lbImportant, item, @"..\Images\important.ico");
                                    break;
                                case "Question":
                                    AddAnnotationToRespList(_vertTabCtrl.lbQuestion, item, @"..\Images\zoom out.ico");
                                    break;
                                case "Tag":
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                throw ex;
            }
        }

        void FDPV_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            FDPV.ContextMenu = fdpvContextMenu;
        }

        /// <summary>
        /// Tag sits below a separator. Highlight has no menu item here, although the store handler
        /// and the loader both handle it.
        /// </summary>
        private void AddContextMenuItemsToFDPV()
        {
            //Create the context menu items and add it an an event of the FlowDocumentScrollViewer
            MenuItem miBookMark = new MenuItem();
            miBookMark.Header = "Add Bookmark";
            //Define rouded command object
            //Create the Routed commands
            miBookMark.Command = AddBookmark;
            MenuItem miComment = new MenuItem();
            miComment.Header = "Add Comment";
            //Create the Routed commands
            miComment.Command = AddComment;
            MenuItem miImportant = new MenuItem();
            miImportant.Header = "Add As Important";
            miImportant.Command = AddImportant;
            MenuItem miQuestion = new MenuItem();
            miQuestion.Header = "Add As Question";
            miQuestion.Command = AddQuestion;
            MenuItem miTag = new MenuItem();
            miTag.Header = "Add As Tag";
            miTag.Command = AddTag;

            fdpvContextMenu = new ContextMenu();
            fdpvContextMenu.Items.Add(miBookMark);
            fdpvContextMenu.Items.Add(miComment);
            fdpvContextMenu.Items.Add(miImportant);
            fdpvContextMenu.Items.Add(miQuestion);
            fdpvContextMenu.Items.Add(new Separator());
            fdpvContextMenu.Items.Add(miTag);

        }


        private static RoutedCommand _AddBookmark;
        public static RoutedCommand AddBookmark
        {
            get
            {
                return _AddBookmark;
            }
        }

        private static RoutedCommand _AddComment;
        public static RoutedCommand AddComment
        {
            get
            {
                return _AddComment;
            }
        }

        private static RoutedCommand _AddQuestion;
        public static RoutedCommand AddQuestion
        {
            get
            {
                return _AddQuestion;
            }
        }

        private static RoutedCommand _AddImportant;
        public static RoutedCommand AddImportant
        {
            get
            {
                return _AddImportant;
            }
        }

        private static RoutedCommand _AddTag;
        public static RoutedCommand AddTag
        {
            get
            {
                return _AddTag;
            }
        }

        /// <summary>
        /// Each new instance creates fresh command objects in the static fields, so the public
        /// properties always return the commands of the tab built most recently. The bindings go on
        /// the tab, and commands raised from inside it bubble up to them.
        /// </summary>
        private void AddCommandHandlers(FrameworkElement uiScope)
        {
            CommandBindingCollection CBCollection = uiScope.CommandBindings;
            _AddBookmark = new RoutedCommand();
            // Every command except AddBookmark is given a name and an owner type; AddBookmark uses
            // the parameterless constructor.
            _AddComment = new RoutedCommand("AddComment", typeof(DocContainerClosableTabItem));
            _AddImportant = new RoutedCommand("AddImportant", typeof(DocContainerClosableTabItem));
            _AddQuestion = new RoutedCommand("AddQuestion", typeof(DocContainerClosableTabItem));
            _AddTag = new RoutedCommand("AddTag", typeof(DocContainerClosableTabItem));
            CBCollection.Add(new CommandBinding(_AddBookmark, AddBookmark_Executed, AddAnnots_CanExecute));
            CBCollection.Add(new CommandBinding(_AddComment, AddComment_Executed, AddAnnots_CanExecute));
            CBCollection.Add(new CommandBinding(_AddImportant, AddImportant_Executed, AddAnnots_CanExecute));
            CBCollection.Add(new CommandBinding(_AddQuestion, AddQuestion_Executed, AddAnnots_CanExecute));
            CBCollection.Add(new CommandBinding(_AddTag, AddTag_Executed, AddAnnots_CanExecute));
        }

        private void AddAnnots_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // An empty selection disables every annotation command, so their menu items show
            // greyed out until some text is selected.
            if (FDPV.Selection.IsEmpty)
            {
                e.CanExecute = false;
            }
            else
            {
                e.CanExecute = true;
            }
            e.Handled = true;
        }

        private void AddBookmark_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                //Color the text background when text is selected
                System.Windows.Media.Color myC = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#4AFFFF00");
                Brush myB = new SolidColorBrush(myC);
                //Create new Highlight Annot and save it
                string author = System.Windows.Forms.SystemInformation.UserName;
                // This must be set before the AnnotationHelper call, because that call adds the
                // annotation to the store and raises StoreContentChanged, whose handler reads this
                // field.
                _annotType = AnnotationType.Bookmark;

                AnnotationHelper.CreateHighlightForSelection(_annServ, author, myB);
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            finally
            {
                e.Handled = true;
            }
        }

        private void AddComment_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                //Create new Text Annotation (NoteAnnotation) and save it
                string author = System.Windows.Forms.SystemInformation.UserName;
                // This annotation is later tagged with two cargos, "TextStickyNote" and then
                // "Comments", unlike the highlight kinds, which get one.
                _annotType = AnnotationType.Comments;
                // save it.
                AnnotationHelper.CreateTextStickyNoteForSelection(_annServ, author);
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            finally
            {
                e.Handled = true;
            }
        }

        private void AddImportant_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                //Color the text background when text is selected
                System.Windows.Media.Color myC = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#4A00FF00");
                Brush myB = new SolidColorBrush(myC);
                //Create new Highlight Annot and save it
                string author = System.Windows.Forms.SystemInformation.UserName;
                // The same path as a bookmark, with a different colour, a different _annotType,
                // and the Important list as destination.
                _annotType = AnnotationType.Important;

                AnnotationHelper.CreateHighlightForSelection(_annServ, author, myB);
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            finally
            {
                e.Handled = true;
            }
        }

        private void AddQuestion_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                //Color the text background when text is selected
                System.Windows.Media.Color myC = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#4AFF0000");
                Brush myB = new SolidColorBrush(myC);
                //Create new Highlight Annot and save it
                string author = System.Windows.Forms.SystemInformation.UserName;
                _annotType = AnnotationType.Question;

                AnnotationHelper.CreateHighlightForSelection(_annServ, author, myB);
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            finally
            {
                e.Handled = true;
            }
        }


        private void AddTag_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                string sText = FDPV.Selection.Text;
                // Takes the text between the last backslash and the last dot. For
                // "C:\docs\report.xaml", the backslash is at 7 and the dot at 14, so Substring(8,
                // 6) gives "report", which is then uppercased to "REPORT".
                string fileName = _fileName.Substring(_fileName.LastIndexOf("\\") + 1, _fileName.LastIndexOf(".") - _fileName.LastIndexOf("\\") - 1);
                fileName = fileName.ToUpper();
                // The offsets are relative to the selected text, not to the document, so they
                // always span 0 to the selection's length.
                int startOffset = 0;
                int endOffset = sText.Length;
                WinInsertTag winInsertTag = new WinInsertTag(sText, fileName, _fileName, startOffset, endOffset);
                // Show opens the window without blocking, so the command returns while the tag
                // window is still open.
                winInsertTag.Show();
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            finally
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Runs for every store addition and deletion, including those made while the service
        /// creates an annotation.
        /// </summary>
        private void _annStore_StoreContentChanged(object sender, StoreContentChangedEventArgs e)
        {
            //If the content store didn't deleted,
            //add the anchored text and annotation type (Bookmark, Notes, Highlight...
            //as the Cargoes to the annotations

            if (StoreContentAction.Deleted == e.Action)
                return;

            Annotation ann = e.Annotation;
            // Every new annotation first gets a cargo naming the viewer's current page number, and
            // then cargos naming its kind.
            ann.Cargos.Add(new AnnotationResource(FDPV.MasterPageNumber.ToString()));
            switch (_annotType)
            {
                case AnnotationType.Bookmark:
                    ann.Cargos.Add(new AnnotationResource("Bookmark"));
                    AddBookmarkToTree(_vertTabCtrl.tviewBookmark, ann, @"..\Images\bookmark.ico");
                    break;
                case AnnotationType.Comments:
                    ann.Cargos.Add(new AnnotationResource("TextStickyNote"));
                    ann.Cargos.Add(new AnnotationResource("Comments"));
                    AddAnnotationToRespList(_vertTabCtrl.lbComment, ann, @"..\Images\comment.ico");
                    break;
                case AnnotationType.Highlight:
                    ann.Cargos.Add(new AnnotationResource("Highlight"));
                    AddAnnotationToRespList(_vertTabCtrl.lbHighlight, ann, @"..\Images\bookmark.ico");
                    break;
                case AnnotationType.Important:
                    ann.Cargos.Add(new AnnotationResource("Important"));
                    AddAnnotationToRespList(_vertTabCtrl.lbImportant, ann, @"..\Images\important.ico");
                    break;
                case AnnotationType.Question:
                    ann.Cargos.Add(new AnnotationResource("Question"));
                    AddAnnotationToRespList(_vertTabCtrl.lbQuestion, ann, @"..\Images\zoom out.ico");
                    break;
                default:
                    break;
            }
            FlushAnnotationsToFile();
        }

        /// <summary>
        /// The annotation is stored in the item's Tag, which item_MouseUp and DeleteLink_Click
        /// read. The item's Delete menu entry is wired to DeleteLink_Click.
        /// </summary>
        private void AddAnnotationToRespList(ListBox collection, Annotation ann, string imagePath)
        {
            //Create the ListViewItem and assign Image and Text (Anchored Text) to it
            //Next, add the new ListViewItem to respective ListBox
            string itemText = FindAnchoredTextFromAnnotation(ann);
            ListItemWithIcons li = new ListItemWithIcons(imagePath, itemText, ann);
            collection.Items.Add(li);
            li.Tag = ann;
            li.MouseUp += new MouseButtonEventHandler(item_MouseUp);
            li.DeleteLink.Click += new RoutedEventHandler(DeleteLink_Click);
        }

        /// <summary>
        /// The tree counterpart of AddAnnotationToRespList, used only for bookmarks. Items are
        /// added at the top level of the tree.
        /// </summary>
        private void AddBookmarkToTree(TreeView collection, Annotation ann, string imagePath)
        {
            //Create the TreeViewItem and assign Image and Text (Anchored Text) to it
            //Next, add the new TreeViewItem to the TreeView "tviewBookmarks"
            string itemText = FindAnchoredTextFromAnnotation(ann);
            TreeItemWithIcons ti = new TreeItemWithIcons(imagePath, itemText, ann);
            ti.Tag = ann;
            collection.Items.Add(ti);
            ti.MouseUp += new MouseButtonEventHandler(item_MouseUp);
            ti.DeleteLink.Click += new RoutedEventHandler(DeleteLink_Click);
        }

        private void DeleteLink_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            // The Delete menu item sits in the context menu of a list or tree item, so
            // PlacementTarget is the element the menu was opened on.
            ContextMenu cm = mi.Parent as ContextMenu;
            //Get the Tree view or List view object from the context menu
            FrameworkElement fe = cm.PlacementTarget as FrameworkElement;
            FrameworkElement fe_prev = new FrameworkElement();
            // Walks up the logical parents until it reaches the TreeView or ListBox, remembering
            // the previous element. That element is the item that was added to the control, and
            // its Tag holds the annotation. When the menu's target is the item itself, the loop
            // runs once.
            while (!(fe is TreeView) && !(fe is ListBox))
            {
                fe_prev = fe;
                fe = fe.Parent as FrameworkElement;
            }

            //While stepping through the elements, pick up the items to be deleted

            //if this TreeViewItem/ListViewItem, get the annotation id (Tag) and delete
            //Delete the deleted annotation
            Annotation ann;
            ann = fe_prev.Tag as Annotation;
            // Deleting from the store raises StoreContentChanged with a Deleted action, which that
            // handler ignores, so the file is written explicitly next.
            _annStore.DeleteAnnotation(ann.Id);
            FlushAnnotationsToFile();

            //Delete the TreViewItem or ListViewItem
            if (fe.GetType() == typeof(TreeView))
            {
                //From the selected Tree View, 
                //find the TreeViewItem which has the annotation id to be deleted and delete it
                TreeView tv = fe as TreeView;
                tv.Items.Remove(fe_prev as TreeItemWithIcons);
            }
            //Or, delete the ListViewITem with the associated annotation id
            else if (fe.GetType() == typeof(ListBox))
            {
                ListBox lb = fe as ListBox;
                lb.Items.Remove(fe_prev as ListItemWithIcons);
            }
        }

        private void item_MouseUp(object sender, MouseButtonEventArgs e)
        {
            //When the user clicked on the TreeViewItem or LishViewItem,
            //navigate to the target page and scroll to the anchored text
            Annotation ann = null;
            if (sender is TreeItemWithIcons)
                ann = ((TreeItemWithIcons)sender).Tag as Annotation;
            else if (sender is ListItemWithIcons)
                ann = ((ListItemWithIcons)sender).Tag as Annotation;
            if (ann == null)
                return;

            // Only the first anchor's first locator is used. Part 1 is expected to hold a
            // "Segment0" value of the form "start,end", which are character offsets from the start
            // of the document.
            ContentLocator cl = ann.Anchors[0].ContentLocators[0] as ContentLocator;
            if (cl == null)
                return;

            if (cl.Parts.Count < 2)
                return;

            ContentLocatorPart part = cl.Parts[1];

            if (part == null)
                return;

            //If the Segment0 not empty
            if (part.NameValuePairs["Segment0"] != null)
            {
                string li = part.NameValuePairs["Segment0"];
                string[] ls = li.Split(',');

                FlowDocument doc = FDPV.Document as FlowDocument;

                // For Segment0 "120,145", this takes the position 120 symbols after ContentStart.
                TextPointer tstart = doc.ContentStart.GetPositionAtOffset(int.Parse(ls[0]), LogicalDirection.Forward);

                if (tstart == null)
                    return;

                //To make sure, the parent of the target text is a FrameworkContentElement
                FrameworkContentElement targetText = tstart.Parent as FrameworkContentElement;
                if (targetText == null)
                    return;

                // Scroll pageview to start of selected text.

                targetText.BringIntoView();
            }
        }

        /// <summary>
        /// Returns the anchored text, cut to at most 150 characters, or "" when the locator does
        /// not have the expected shape. It parses Segment0 the same way item_MouseUp does.
        /// </summary>
        private string FindAnchoredTextFromAnnotation(Annotation ann)
        {
            //Formulate the item_Text (Anchored Text).
            ContentLocator cl = ann.Anchors[0].ContentLocators[0] as ContentLocator;
            if (cl == null)
                return "";

            if (cl.Parts.Count < 2)
                return "";

            ContentLocatorPart part = cl.Parts[1];

            if (part == null)
                return "";

            if (part.NameValuePairs["Segment0"] != null)
            {
                string li = part.NameValuePairs["Segment0"];
                string[] ls = li.Split(',');

                FlowDocument doc = FDPV.Document as FlowDocument;

                TextPointer tstart = doc.ContentStart.GetPositionAtOffset(int.Parse(ls[0]), LogicalDirection.Forward);

                if (tstart == null)
                    return "";

                string sAnchorText = "";
                string sRetAnchorText = "";
                //Move to the Context of text
                while (!(tstart.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text))
                {
                    tstart = tstart.GetNextContextPosition(LogicalDirection.Forward);
                }

                //From the insert start pointer to the end, pick up the text
                sAnchorText = sAnchorText + tstart.GetTextInRun(LogicalDirection.Forward);
                // The length is end minus start, capped first by the run's text and then at 150.
                // With "120,145", len is 25; if the run holds only 10 characters from there, 10
                // are returned. With "120,400" and a 300-character run, 150 are returned.
                int len = Convert.ToInt32(ls[1]) - Convert.ToInt32(ls[0]);
                
                if (sAnchorText.Length < len)
                    len = sAnchorText.Length;
                
                sRetAnchorText = sAnchorText.Substring(0, len > 150 ? 150 : len);
                return sRetAnchorText;
            }
            else
                return "";
        }

        private void DeleteMark_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Store.Flush writes the store's current XML into _annotationBuffer. FileMode.Create then
        /// empties the file, and WriteTo copies the buffer's whole contents no matter where its
        /// position is. The service must already be set up, as it is once the constructor has run.
        /// </summary>
        public void FlushAnnotationsToFile()
        {
            _annServ.Store.Flush();
            _annotationFileStream = new FileStream(_annfileName, FileMode.Create, System.IO.FileAccess.Write);
            _annotationBuffer.WriteTo(_annotationFileStream);
            _annotationFileStream.Close();
        }
    }
}
