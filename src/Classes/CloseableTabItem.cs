/*
 * Turns a tab item into one that can be closed and renamed in place, using the close button and
 * header text box that its template supplies under the names PART_Close and Content_TextBox. A
 * click on the close button raises the bubbling CloseTab routed event, and handlers on ancestor
 * elements decide what closing means. The header box behaves like a label: it cannot take focus
 * until it is double-clicked. Editing ends on Return, on a later click in the box, or on any mouse
 * press inside the tab, because each of these makes the box unfocusable again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace OrganizeYourSearch
{
    /// <summary>
    /// To create closeable tab header items
    /// </summary>
    public class CloseableTabItem : TabItem
    {
        /// <summary>
        /// Starts as a detached TextBox so it is never null, and is replaced by the template's
        /// Content_TextBox when the template has one.
        /// </summary>
        private TextBox _tb;

        /// Create a custom routed event by first registering a RoutedEventID
        /// This event uses the bubbling routing strategy
        public static readonly RoutedEvent CloseTabEvent = EventManager.RegisterRoutedEvent(
            "CloseTab", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CloseableTabItem));

        /// <summary>
        /// Overriding the default style key makes WPF look up a style keyed on this type instead of
        /// TabItem's, and the named template parts have to come from that style.
        /// </summary>
        static CloseableTabItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CloseableTabItem), new FrameworkPropertyMetadata(typeof(CloseableTabItem)));
        }

        /// Provide CLR accessors for the event
        public event RoutedEventHandler CloseTab
        {
            add { AddHandler(CloseTabEvent, value); }
            remove { RemoveHandler(CloseTabEvent, value); }
        }

        /// This method raises the CloseTab event
        void closeButton_Click(object sender, RoutedEventArgs e)
        {
            // The tab itself is the event source, so a handler higher up can tell which tab asked
            // to close.
            RoutedEventArgs newEventArgs = new RoutedEventArgs(CloseableTabItem.CloseTabEvent,this);
            RaiseEvent(newEventArgs);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _tb = new TextBox();

            //register for button click on close button
            Button closeButton = GetTemplateChild("PART_Close") as Button;
            // A template without PART_Close still works, but the tab then has no way to raise
            // CloseTab.
            if (closeButton != null)
            {
                closeButton.Click += new RoutedEventHandler(closeButton_Click);
            }

            TextBox tbContent = GetTemplateChild("Content_TextBox") as TextBox;
            // All in-place editing behaviour, including the tab-wide PreviewMouseDown reset, is
            // wired only when the template provides the header box.
            if (tbContent != null)
            {
                _tb = tbContent;
                tbContent.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(tbContent_PreviewMouseLeftButtonDown);
                tbContent.PreviewMouseDoubleClick += new MouseButtonEventHandler(tbContent_PreviewMouseDoubleClick);
                tbContent.LostFocus += new RoutedEventHandler(tbContent_LostFocus);
                tbContent.KeyDown += new KeyEventHandler(tbContent_KeyDown);
                tbContent.Cursor = Cursors.Arrow;
                this.Focusable = true;
                // PreviewMouseDown tunnels from the tab down to the box, so this reset runs before
                // the box's own handlers on every press, and the double-click handler can then
                // re-enable editing.
                this.PreviewMouseDown += new MouseButtonEventHandler(CloseableTabItem_PreviewMouseDown);
            }

            this.DragOver += new DragEventHandler(CloseableTabItem_DragOver);
        }

        void CloseableTabItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clearing SelectionLength drops the select-all highlight that was left over from the
            // last edit.
            _tb.Focusable = false;
            _tb.Cursor = Cursors.Arrow;
            _tb.SelectionLength = 0;
        }

        void CloseableTabItem_DragOver(object sender, DragEventArgs e)
        {

        }

        void tbContent_KeyDown(object sender, KeyEventArgs e)
        {
            // This asks whether Return is currently held instead of reading e.Key, so any key
            // event that arrives while Return is down also ends editing.
            if (System.Windows.Input.Keyboard.IsKeyDown(Key.Return))
            {
                TextBox tb = e.Source as TextBox;
                if (tb != null)
                {
                    // Moving focus to the tab takes it from the box, which raises LostFocus and
                    // resets the cursor.
                    this.Focus();
                    tb.Focusable = false;
                }
            }
        }

        void tbContent_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = e.Source as TextBox;
            if (tb != null)
            {
                tb.Cursor = Cursors.Arrow;
            }
        }

        void tbContent_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBox tb = e.Source as TextBox;
            if (tb != null)
            {
                // A single left click keeps the box in label mode, so the click selects the tab
                // instead of placing a caret.
                tb.Focusable = false;
                tb.Cursor = Cursors.Arrow;
            }
        }

        void tbContent_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TextBox tb = e.Source as TextBox;
            if (tb != null)
            {
                // Editing needs this order: the box becomes focusable, takes focus, then selects
                // its whole text so typing replaces the old name.
                tb.Focusable = true;
                tb.Focus();
                tb.SelectAll();
                tb.Cursor = Cursors.IBeam;
                // Marking the event handled keeps the double click from reaching the tab or other
                // elements beyond the box.
                e.Handled = true;
            }
        }
    }
}
