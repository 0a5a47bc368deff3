/*
 * A search-and-browse panel. Typing filters tags by a name fragment, and picking a tag lists its
 * tagged document spans. Picking a span shows its description and enables a button that asks the
 * enclosing main window to open the file. Both list boxes are bound once to the Tags and
 * TagInstances collections, and the handlers refill those same collections with Clear and Add, so
 * the bindings keep seeing updates. All data comes from WPFApplication.Database, which must be set
 * before this control is built.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace OrganizeYourSearch
{
    public partial class TagCloud : System.Windows.Controls.UserControl
    {
        private ObservableCollection<Tag> tags;
        private ObservableCollection<TagInstanceDetail> tagInstances;

        public ObservableCollection<Tag> Tags
        {
            get { return tags; }
            set { tags = value; }
        }
        public ObservableCollection<TagInstanceDetail> TagInstances
        {
            get { return tagInstances; }
            set { tagInstances = value; }
        }
        public TagCloud()
        {
            try
            {
                InitializeComponent();
                Tags = new ObservableCollection<Tag>();
                TagInstances = new ObservableCollection<TagInstanceDetail>();
                // The initial list uses whatever text the search box holds from XAML. ItemsSource
                // is set after Tags is replaced, so the list binds to the collection returned
                // here.
                this.Tags = WPFApplication.Database.GetTags(SearchBox.Text);
                this.LstTags.ItemsSource = Tags;
                this.LstTags.DisplayMemberPath = "TagName";
                this.LstTagInstances.DisplayMemberPath = "DocTitle";
                this.LstTagInstances.ItemsSource = this.TagInstances;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Re-queries on every keystroke. Tags is cleared first, so if GetTags throws, the list
        /// stays empty and the exception leaves this handler.
        /// </summary>
        private void SearchBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Tags.Clear();
            ObservableCollection<Tag> temp = WPFApplication.Database.GetTags(SearchBox.Text);
            foreach (Tag tempTag in temp)
            {
                Tags.Add(tempTag);
            }
        }

        private void LstTags_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // With no SelectedValuePath set, SelectedValue is the selected Tag object itself.
            Tag selectedTag = LstTags.SelectedValue as Tag;

            // Cleared even when nothing is selected, so deselecting a tag empties the instance
            // list.
            TagInstances.Clear();
            if (selectedTag != null)
            {
                ObservableCollection<TagInstanceDetail> temp = WPFApplication.Database.GetTagInstances(selectedTag.TagId);
                foreach (TagInstanceDetail tempTagInstanceDetail in temp)
                {
                    TagInstances.Add(tempTagInstanceDetail);
                }
            }
        }

        private void LstTagInstances_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            TagInstanceDetail selectedTagInstance = LstTagInstances.SelectedValue as TagInstanceDetail;

            if (selectedTagInstance != null)
            {
                this.tbDetails.Text = selectedTagInstance.Description;
                btnDocOpen.IsEnabled = true;
            }
            else
            {
                this.tbDetails.Text = string.Empty;
                btnDocOpen.IsEnabled = false;
            }
        }

        /// <summary>
        /// Walks up the logical tree from the clicked element until it reaches a MainWindow. This
        /// control must therefore sit inside a MainWindow, or GetParent eventually receives null.
        /// </summary>
        private void btnDocOpen_Click(object sender, RoutedEventArgs e)
        {
            DependencyObject source = e.Source as DependencyObject;
            MainWindow mywin;
            TagInstanceDetail selectedTagInstance = LstTagInstances.SelectedValue as TagInstanceDetail;
            if (selectedTagInstance == null)
                return;
            string location = selectedTagInstance.Location;
            while(true){
                 source = System.Windows.LogicalTreeHelper.GetParent(source);
                mywin = source as MainWindow;
                if (mywin != null)
                    break;
            }
            mywin.OpenFileFromGivenPath(location);
        }
    }
}
