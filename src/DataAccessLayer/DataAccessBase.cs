/*
 * Defines an empty public class whose only constructor takes no arguments and does nothing.
 */
using System.Data.SQLite;

namespace OrganizeYourSearch.DataAccessLayer
{
    public class DataAccessBase
    {
        public DataAccessBase()
        {

        }
       
    }
}
