/*
 * Declares three routed UI commands (Highlight, Comment, Open Browser), each with its display
 * text, name and owner type, for command bindings elsewhere to handle. It also declares the tree
 * item used to list a bookmark annotation: a small icon next to the anchored text, with the full
 * text as a tooltip. The item has a context menu whose only entry, Delete, carries the annotation
 * in its Tag and is exposed as DeleteLink so that the owning control can attach the click handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace OrganizeYourSearch
{
    public static class MyCustomCommands
    {
        public readonly static RoutedUICommand Highlight = new RoutedUICommand("Highlight", "Highlight", typeof(MyCustomCommands));
        public readonly static RoutedUICommand Comment = new RoutedUICommand("Comment", "Comment", typeof(MyCustomCommands));
        public readonly static RoutedUICommand OpenBrowser = new RoutedUICommand("Open Browser", "OpenBrowser", typeof(MyCustomCommands));
    }


    /// <summary>
    /// The header is a horizontal StackPanel holding the icon and then the text block, so
    /// HeaderText and Icon change those two children and not Header itself.
    /// </summary>
    class TreeItemWithIcons :TreeViewItem
    {
        private ImageSource iconSource;
        private TextBlock textBlock;
        private Image icon;
        private MenuItem deleteLink;

        public MenuItem DeleteLink
        {
            get { return deleteLink; }
            set { deleteLink = value; }
        }

        public TreeItemWithIcons(string imagePath, string ToolTipText, System.Windows.Annotations.Annotation ann)
            : base()
        {
            //create the object and set it to header
            StackPanel sp = new StackPanel();
            sp.Orientation = Orientation.Horizontal;
            this.Header = sp;
            icon = new Image();
            icon.VerticalAlignment = VerticalAlignment.Center;
            icon.Margin = new Thickness(0, 0, 4, 0);
            iconSource = CreateBitmapImageSource(imagePath);
            icon.Source = iconSource;
            sp.Children.Add(icon);
            textBlock = new TextBlock();
            textBlock.VerticalAlignment = VerticalAlignment.Center;
            int len;
            // The visible label is cut to 25 characters: a 40-character anchor shows its first 25,
            // and a 10-character anchor shows in full. The tooltip keeps the whole string.
            len = ToolTipText.Length > 25? 25: ToolTipText.Length;
            textBlock.Text = ToolTipText.Substring(0, len);
            sp.Children.Add(textBlock);

            //Create the ContextMenu and assign to the contextmenu of the item
            ContextMenu cm = new ContextMenu();
            deleteLink = new MenuItem();
            deleteLink.Header = "Delete";
            // The annotation goes on the menu item as well as being passed in, although the class
            // itself never reads it back.
            deleteLink.Tag = ann;
            cm.Items.Add(deleteLink);
            this.ContextMenu = cm;
            this.ToolTip = ToolTipText;
        }

        private ImageSource CreateBitmapImageSource(string imagePath)
        {
            //Returns the image source object to be assigned to the TreeViewItem
            BitmapImage imageSource = new BitmapImage();
            imageSource.BeginInit();
            imageSource.UriSource = new Uri(imagePath, UriKind.RelativeOrAbsolute);
            // Only the decode width is set, so the bitmap is decoded at 16 pixels wide and its
            // height is scaled in proportion.
            imageSource.DecodePixelWidth = 16;
            imageSource.EndInit();
            return imageSource;
        }

        //To set the Image
        public ImageSource Icon
        {
            get { return iconSource; }
            // The image is updated along with the field, so a new icon shows at once. Selection
            // changes reapply this same source.
            set { iconSource = value; icon.Source = iconSource; }
        }

        protected override void OnUnselected(RoutedEventArgs args)
        {
            base.OnUnselected(args);
            icon.Source = iconSource;
        }

        protected override void OnSelected(RoutedEventArgs args)
        {
            base.OnSelected(args);
            icon.Source = iconSource;
        }

        //To set the Text Annotation (Anchored Text)
        public string HeaderText
        {
            get { return textBlock.Text; }
            set { textBlock.Text = value; }
        }
    }
}
