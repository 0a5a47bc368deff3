/*
 * A ListView view whose default style and item container style are looked up by
 * ComponentResourceKeys built from the view's runtime type, so a theme can supply both.
 * ItemTemplate is a plain stored property that those styles can read.
 */
using System.Windows;
using System.Windows.Controls;

namespace OrganizeYourSearch
{
    public class TileView : ViewBase
    {
        #region Properties
        private DataTemplate itemTemplate;
        public DataTemplate ItemTemplate 
        {
            get { return itemTemplate; }
            set { itemTemplate = value; }
        }
     
        #endregion Properties
   
        #region Constructors
        public TileView()
        {
           
            
        }

        /// <summary>
        /// GetType() returns the runtime type, so a subclass gets keys built from its own type
        /// rather than TileView's.
        /// </summary>
        protected override object DefaultStyleKey
        {
            get
            {
                // Support the ability to theme this view
                return new ComponentResourceKey(GetType(),
                  "TileView");
            }
        }

        protected override object ItemContainerDefaultStyleKey
        {
            get
            {
                // Support the ability to theme the items in this view
                return new ComponentResourceKey(GetType(),
                  "TileViewItem");
            }
        }


        #endregion Constructors
    }
}
