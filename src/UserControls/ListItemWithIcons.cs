/*
 * A list box item whose content is a horizontal row holding a small icon loaded from a path and a
 * text label. The constructor builds that row, shortens the label while the tooltip keeps the full
 * text, and attaches a context menu with a single Delete entry that carries the given annotation.
 * The iconSource field holds the current image, and the Icon setter and the selection overrides
 * push it into the Image element.
 */
using System;
using System.Windows.Annotations;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;


namespace OrganizeYourSearch
{
    class ListItemWithIcons : ListBoxItem
    {
        #region Fields
        ImageSource iconSource;

        TextBlock textBlock;
        Image icon;
        MenuItem deleteLink;

        public MenuItem DeleteLink
        {
            get { return deleteLink; }
            set { deleteLink = value; }
        }
        #endregion

        public ListItemWithIcons(string imagePath, String ToolTipText, Annotation ann)
        {

            StackPanel stackPanel = new StackPanel() { Orientation = Orientation.Horizontal };
            Content = stackPanel;        

            icon = new Image();
            icon.VerticalAlignment = VerticalAlignment.Center;
            icon.Margin = new Thickness(0, 0, 4, 0);

            iconSource = CreateBitmapImageSource(imagePath);
            icon.Source = iconSource;
            stackPanel.Children.Add(icon);

            textBlock = new TextBlock();
            textBlock.VerticalAlignment = VerticalAlignment.Center;
            // Caps the visible label at 25 characters: a 40-character text shows its first 25,
            // while a 10-character text is shown whole.
            int maxTextLength = (ToolTipText.Length > 25) ? 25 : ToolTipText.Length;
            textBlock.Text = ToolTipText.Substring(0, maxTextLength);
            stackPanel.Children.Add(textBlock);

            //Construct delete link context menu for each listviewitem
            ContextMenu cMenu = new ContextMenu();

            deleteLink = new MenuItem();
            deleteLink.Header = "Delete";
            // The annotation rides on the menu item's Tag, so a Click handler on DeleteLink can
            // read it back from the sender.
            deleteLink.Tag = ann;

            cMenu.Items.Add(deleteLink);
            this.ContextMenu = cMenu;

            this.ToolTip = ToolTipText;
        }

        private ImageSource CreateBitmapImageSource(string imagePath)
        {
            BitmapImage bmpImg = new BitmapImage();
            bmpImg.BeginInit();
            bmpImg.UriSource = new Uri(imagePath, UriKind.RelativeOrAbsolute);
            // Decoding at a 16-pixel width keeps the icon small, and with no height set the height
            // scales in proportion.
            bmpImg.DecodePixelWidth = 16;
            bmpImg.EndInit();
            return bmpImg;
        }

        /// <summary>
        /// Setting a new icon updates both the stored source and the displayed image at once.
        /// </summary>
        public ImageSource Icon
        { 
            get { return iconSource; }
            set
            {
                iconSource = value;
                icon.Source = iconSource;
            }
        }

        /// <summary>
        /// Reassigns the stored source after the base handling, so the icon shown stays the same
        /// one when selection changes.
        /// </summary>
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

        /// <summary>
        /// Reads and writes the label directly; a value set here is not cut to 25 characters.
        /// </summary>
        public string HeaderText
        {
            get { return textBlock.Text; }
            set { textBlock.Text = value; }
        }
    }
}
