// Stand-in for the Fluent ribbon library (Fluent.Ribbon), which is not served here:
// only the parts that MainWindow and WPFApplication use, made of plain WPF controls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;

namespace Fluent
{
    public class RibbonWindow : Window
    {
    }

    /// <summary>
    /// The ribbon's tabs. A focus scope, as a ToolBar is, so that the commands of its buttons
    /// reach the element that has the focus in the window (the editor).
    /// </summary>
    public class Ribbon : TabControl
    {
        public Ribbon()
        {
            FocusManager.SetIsFocusScope(this, true);
        }
    }

    /// <summary>A ribbon tab: its group boxes side by side.</summary>
    [ContentProperty("Groups")]
    public class RibbonTabItem : TabItem
    {
        private readonly StackPanel panel = new StackPanel() { Orientation = Orientation.Horizontal };

        public RibbonTabItem()
        {
            this.Content = this.panel;
        }

        public UIElementCollection Groups
        {
            get { return this.panel.Children; }
        }
    }

    /// <summary>A group of the ribbon's buttons and combo boxes, side by side under its header.</summary>
    [ContentProperty("Items")]
    public class RibbonGroupBox : GroupBox
    {
        private readonly WrapPanel panel = new WrapPanel();

        public RibbonGroupBox()
        {
            this.Content = this.panel;
        }

        public UIElementCollection Items
        {
            get { return this.panel.Children; }
        }
    }

    /// <summary>A ribbon button: its header is its text, and it does not take the focus from the editor.</summary>
    public class Button : System.Windows.Controls.Button
    {
        public Button()
        {
            this.Focusable = false;
        }

        public object Header
        {
            get { return this.Content; }
            set { this.Content = value; }
        }
    }

    public class ComboBox : System.Windows.Controls.ComboBox
    {
    }

    /// <summary>A ribbon button that opens the list of the items put in it.</summary>
    public class DropDownButton : Button
    {
        public DropDownButton()
        {
            this.ContextMenu = new ContextMenu();
        }

        public ItemCollection Items
        {
            get { return this.ContextMenu.Items; }
        }

        protected override void OnClick()
        {
            base.OnClick();
            this.ContextMenu.PlacementTarget = this;
            this.ContextMenu.Placement = PlacementMode.Bottom;
            this.ContextMenu.IsOpen = true;
        }
    }
}
