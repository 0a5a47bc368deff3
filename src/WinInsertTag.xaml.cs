using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Fluent;
using OrganizeYourSearch.Helpers;

namespace OrganizeYourSearch
{
    /// <summary>
    /// Interaction logic for WinInsertTag.xaml
    /// </summary>
    public partial class WinInsertTag : Window
    {
        #region FIELDS

        private Tag curTag;
        public Tag CurTag
        {
            get { return curTag; }
            set { curTag = value; }
        }

        private TagInstanceDetail curTagInstance;
        public TagInstanceDetail CurTagInstance
        {
            get { return curTagInstance; }
            set { curTagInstance = value; }
        }

        private TagInstanceDetail buildTagInstance;
        public TagInstanceDetail BuildTagInstance
        {
            get { return buildTagInstance; }
            set { buildTagInstance = value; }
        }

        private ObservableCollection<Tag> tags;
        public ObservableCollection<Tag> Tags
        {
            get { return tags; }
            set { tags = value; }
        }
        #endregion

        #region CTORS
        public WinInsertTag()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds one instance for the selected text. Its TagId is overwritten before each insert,
        /// so every tag applied shares the same span, path, title and text.
        /// </summary>
        public WinInsertTag(String selDocTxt, String title, string locPath, long startPt, long endPt)
        {
            this.buildTagInstance = new TagInstanceDetail(0, 0,
                startPt, endPt, locPath,
                title, selDocTxt);

            try
            {
                InitializeComponent();
                this.tags = new ObservableCollection<Tag>();
                this.curTag = new Tag();

                // The initial list is filtered by whatever text SearchBox starts with.
                this.tags = WPFApplication.Database.GetTags(SearchBox.Text);

                LstTags.ItemsSource = this.Tags;
                LstTags.DisplayMemberPath = "TagName";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region EVENT HANDLERS
        private void LstTags_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedValue turns null when the list is cleared during a refresh, and then nothing
            // is inserted.
            this.CurTag = LstTags.SelectedValue as Tag;

            if (this.CurTag != null)
            {
                this.buildTagInstance.TagId = this.CurTag.TagId;

                try
                {
                    WPFApplication.Database.InsertIntoTagInstanceDetails(this.buildTagInstance);
                    AddCurTagWordToWpInsertedTags();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("From WinInsertTag file, LstTags_Selection Changed" + ex.Message);
                }

                // Clearing the box fires TextChanged, which refills the list and drops the
                // selection, so the next pick raises SelectionChanged again.
                SearchBox.Text = "";
            }
        }


        /// <summary>
        /// Failures are shown, not rethrown, so a database insert that already succeeded stays in
        /// place.
        /// </summary>
        private void AddCurTagWordToWpInsertedTags()
        {
            try
            {
                TextBlock tb = new TextBlock();
                tb.Margin = new Thickness(2, 1, 2, 1);
                tb.Text = this.CurTag.TagName;
                wpInsertedTags.Children.Add(tb);
            }
            catch (Exception ex)
            {
                MessageBox.Show("From AddCurItemToWpInsertedTags() \n" + ex.Message);
            }
        }

        private void btnDoneTagging_Click(object sender, RoutedEventArgs e)
        {
            // Inserts happen on each pick or Tag click, so closing only dismisses the window.
            this.Close();
        }

        private void btnTag_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //Insert into DB
                long newTagId = WPFApplication.Database.InsertIntoTags(SearchBox.Text);

                this.buildTagInstance.TagId = newTagId;

                WPFApplication.Database.InsertIntoTagInstanceDetails(this.buildTagInstance);

                //Update UI 
                Tag newTag = new Tag();
                newTag.TagId = newTagId;
                newTag.TagName = SearchBox.Text;
                newTag.CurrentFreq = 1;
                // A new tag counts as frequency 1, sized against the database's current max and
                // min.
                newTag.SizeFactor = TagHelper.CalculateSizeFactor(1,
                    WPFApplication.Database.MaxFreq, WPFApplication.Database.MinFreq);

                this.CurTag = newTag;

                AddCurTagWordToWpInsertedTags();
                RefreshTagListInListBox();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }



        private void tbSearchBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            RefreshTagListInListBox();

        }
        #endregion

        #region METHODS

        //Updates tags in listview, based on search term
        public void RefreshTagListInListBox()
        {
            try
            {
                // Refills the same collection bound as ItemsSource instead of replacing it, so the
                // list box keeps tracking it.
                Tags.Clear();

                ObservableCollection<Tag> allTags = WPFApplication.Database.GetTags(SearchBox.Text);

                foreach(Tag aTag in allTags)
                {
                    Tags.Add(aTag);
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show("From tbSearchBox_TextChanged\n" + ex.Message);
            }
        }



        #endregion

    }
}
