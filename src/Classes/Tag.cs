/*
 * Holds one tag for display: its id, its name, how many instance rows it has, and a size factor.
 * The full constructor computes the size factor once through TagHelper, scaling the count between
 * the largest and smallest counts it is given. The properties are plain fields. Their setters
 * never call OnPropertyChanged, so a change is announced only if a caller invokes that method
 * itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using OrganizeYourSearch.Helpers;

namespace OrganizeYourSearch
{
    public class Tag:INotifyPropertyChanged
    {

        #region ATTRIBUTES

        private long m_tagId;
        private string m_tagName;

        private long m_currentFrequency;
        private int m_sizeFactor;

        #endregion

        #region Constructors

        public Tag()
        {
        }

        /// <summary>
        /// TagsDataProvider passes its stored MaxFreq and MinFreq here. SizeFactor is fixed at this
        /// point, and setting CurrentFreq later does not recompute it.
        /// </summary>
        public Tag(long v_tagId, long curFreq, string v_tagName, long maxFreq, long minFreq)
        {
            this.TagId = v_tagId;
            this.TagName = v_tagName;

            this.CurrentFreq = curFreq;
            this.SizeFactor = TagHelper.CalculateSizeFactor(curFreq, maxFreq, minFreq);
        }

        #endregion

        #region PROPERTIES

        public long TagId
        {
            get { return this.m_tagId; }
            set { this.m_tagId = value; }
        }
        public string TagName
        {
            get { return this.m_tagName; }
            set { this.m_tagName = value; }
        }
        public long CurrentFreq
        {
            get { return this.m_currentFrequency; }
            set { this.m_currentFrequency = value; }
        }
        public int SizeFactor
        {
            get { return this.m_sizeFactor; }
            set { this.m_sizeFactor = value; }
        }

        #endregion


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the caller's arguments. The null check skips raising it when
        /// nothing has subscribed.
        /// </summary>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }
        #endregion
    }
}
