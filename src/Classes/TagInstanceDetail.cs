/*
 * Holds one record of seven values, keyed by an instance id and a tag id, filled by the
 * constructor and afterwards read or replaced through plain properties.
 */
namespace OrganizeYourSearch
{
    public class TagInstanceDetail
    {

        #region ATTRIBUTES

        /// <summary>
        /// Backing fields, one per property; in this class they are written only by the property
        /// setters.
        /// </summary>
        private long m_instanceId;
        private long m_tagId;
        private long m_startPoint;
        private long m_endPoint;
        private string m_location;
        private string m_docTitle;
        private string m_description;

        #endregion

        #region Constructors

        /// <summary>
        /// Assigns through the setters, which store each value unchanged, so a null string or an
        /// EndPoint below StartPoint is kept as passed.
        /// </summary>
        public TagInstanceDetail(long v_instanceId, long v_tagId, long v_startPoint, long v_endPoint, string v_location, string v_docTitle, string v_description)
        {
            this.InstanceId = v_instanceId;
            this.TagId = v_tagId;
            this.StartPoint = v_startPoint;
            this.EndPoint = v_endPoint;
            this.Location = v_location;
            this.DocTitle = v_docTitle;
            this.Description = v_description;
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Each property reads and writes its field directly, with no checks or change
        /// notification, so a later set overwrites the constructor's value.
        /// </summary>
        public long InstanceId
        {
            get { return this.m_instanceId; }
            set { this.m_instanceId = value; }
        }
        public long TagId
        {
            get { return this.m_tagId; }
            set { this.m_tagId = value; }
        }
        public long StartPoint
        {
            get { return this.m_startPoint; }
            set { this.m_startPoint = value; }
        }
        public long EndPoint
        {
            get { return this.m_endPoint; }
            set { this.m_endPoint = value; }
        }
        public string Location
        {
            get { return this.m_location; }
            set { this.m_location = value; }
        }
        public string DocTitle
        {
            get { return this.m_docTitle; }
            set { this.m_docTitle = value; }
        }
        public string Description
        {
            get { return this.m_description; }
            set { this.m_description = value; }
        }

        #endregion
    }
}
