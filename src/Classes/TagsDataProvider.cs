/*
 * Reads and writes a SQLite tag database: tag names live in TagList and each tagged document span
 * lives in TagInstanceDetails. Each query method opens its own connection and disposes it before
 * returning, so calls share no connection state. The constructor loads the highest and lowest
 * per-tag instance counts once. GetTags hands these to every Tag it builds so sizes are scaled
 * against them, and rows inserted later do not refresh them. The public query and insert methods
 * rethrow failures as new exceptions that carry only a text prefix and the inner message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data.SQLite;
using System.Windows;

namespace OrganizeYourSearch
{
    public class TagsDataProvider
    {
        /// <summary>
        /// The SQLite provider expands the |DataDirectory| token in this connection string each
        /// time a connection opens.
        /// </summary>
        private string dbConnection;
        /// <summary>
        /// Largest number of instance rows held by any one tag. With three instances of tag 1 and
        /// one of tag 2, this is 3.
        /// </summary>
        private long maxFreq;
        /// <summary>
        /// Smallest count among tags that have at least one instance, because the grouped query
        /// never yields a zero count. In the example for maxFreq this is 1.
        /// </summary>
        private long minFreq;

        public long MaxFreq
        {
            get { return this.maxFreq; }
            set { this.maxFreq = value; }
        }
        public long MinFreq
        {
            get { return this.minFreq; }
            set { this.minFreq = value; }
        }

        public TagsDataProvider()
        {
            this.dbConnection =  "Data Source=|DataDirectory|OrgYrSrch.s3db";

            try
            {
                // With an empty TagInstanceDetails, max() returns NULL, which ExecuteScalar maps
                // to 0L, so both bounds become 0. The cast relies on SQLite returning aggregates
                // as 64-bit integers.
                MaxFreq = (long)ExecuteScalar("select max(count) as max from (select count(TagId)  as count from TagInstanceDetails group by TagId)");
                MinFreq = (long)ExecuteScalar("select min(count) as min from (select count(TagId)  as count from TagInstanceDetails group by TagId)");

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Matches the fragment anywhere in the name through LIKE with % on both sides. An empty or
        /// null fragment gives "%%" and matches every name. The inner join with the count table
        /// means a tag with no instance rows is never returned.
        /// </summary>
        public ObservableCollection<Tag> GetTags(string tagNamePart)
        {
            ObservableCollection<Tag> results = new ObservableCollection<Tag>();
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(dbConnection))
                using (SQLiteCommand cmd = new SQLiteCommand(conn))
                {
                    conn.Open();
                    cmd.CommandText = "select TagList.TagId,TagName,CurFreq from TagList, (select TagId,count(TagId) as CurFreq from TagInstanceDetails group by TagId) as CountTable where TagList.TagId=CountTable.TagId and TagList.TagName like @tagNamePart";
                    cmd.Parameters.AddWithValue("@tagNamePart", "%" + tagNamePart + "%");
                    SQLiteDataReader reader = null;

                    using (reader = cmd.ExecuteReader())
                    {
                        results.Clear();
                        while (reader.Read())
                        {
                            // Every column is cast directly, so a NULL TagName would throw and
                            // surface as the wrapped exception below.
                            Tag temp = new Tag((long)reader["TagId"], (long)reader["CurFreq"], (string)reader["TagName"], MaxFreq, MinFreq);
                            results.Add(temp);
                        }
                        reader.Close();
                    }
                    conn.Close();
                }

            }
            catch (Exception ex)
            {
                throw new Exception("From SQLiteDatabase.GetTags()\n" + ex.Message);
            }
            finally
            {
            }
            return results;
        }

        /// <summary>
        /// Builds one TagInstanceDetail per row with the given tag id. The direct casts require
        /// each of the seven columns to be non-NULL. A NULL Description, for example, throws an
        /// InvalidCastException that is rethrown with the prefix.
        /// </summary>
        public ObservableCollection<TagInstanceDetail> GetTagInstances(long tagId)
        {

            ObservableCollection<TagInstanceDetail> results = new ObservableCollection<TagInstanceDetail>();
            try
            {

                using (SQLiteConnection conn = new SQLiteConnection(dbConnection))
                using (SQLiteCommand cmd = new SQLiteCommand(conn))
                {
                    conn.Open();
                    cmd.CommandText = string.Format("select * from TagInstanceDetails where TagId={0}", tagId);
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        results.Clear();
                        while (reader.Read())
                        {
                            TagInstanceDetail temp = new TagInstanceDetail((long)reader["InstanceId"], (long)reader["TagId"], (long)reader["StartPoint"], (long)reader["EndPoint"], (string)reader["Location"], (string)reader["DocTitle"], (string)reader["Description"]);
                    
                            results.Add(temp);
                        }
                        reader.Close();
                    }
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("From SQLiteDatabase.GetTagInstances()\n" + ex.Message);
            }

            return results;
        }
        /// <summary>
        /// Returns 0 when no tag has exactly this name. If several rows share the name, the loop
        /// keeps the id of the last row read.
        /// </summary>
        public long SelectTagId(string TagName)
        {
            long tagId = 0;

            try
            {
                
                using (SQLiteConnection conn = new SQLiteConnection(dbConnection))
                using (SQLiteCommand cmd = new SQLiteCommand(conn))
                {
                    conn.Open();
                    cmd.CommandText = "select * from TagList where TagName=@TagName";
                    cmd.Parameters.AddWithValue("@TagName", TagName);
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            tagId = (long)reader["TagId"];
                        }
                        reader.Close();
                    }
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("From SQLiteDatabase.GetTagInstances()\n" + ex.Message);
            }
            
            return tagId;
        }

        /// <summary>
        /// Inserts the name and then reads back its id on a second connection. If the name already
        /// existed, the id returned is whichever matching row SQLite yields first.
        /// </summary>
        public long InsertIntoTags(string Tagname)
        {
            try
            {
                string sql = "insert into TagList (TagName) values (@TagName)";
                ExecuteNonQuery(sql, new SQLiteParameter("@TagName", Tagname));

                sql = "select TagId from TagList where TagName = @TagName";
                long tagId =(long)ExecuteScalar(sql, new SQLiteParameter("@TagName", Tagname));

                return tagId;
            }
            catch (Exception ex)
            {
                throw new Exception("From SQLiteDatabase.GetTagInstances()\n" + ex.Message);
            }
        }

        /// <summary>
        /// InstanceId is not supplied, so the database assigns it for the new row.
        /// </summary>
        public void InsertIntoTagInstanceDetails(TagInstanceDetail curInstance)
        {
            try
            {
                string sql = "insert into TagInstanceDetails (TagId, Location,DocTitle,Description,StartPoint,EndPoint) values (@TagId,@Location,@DocTitle,@Description,@StartPoint,@EndPoint)";

                ExecuteNonQuery(sql,
                                    new SQLiteParameter("@TagId", curInstance.TagId),
                                    new SQLiteParameter("@Location", curInstance.Location),
                                    new SQLiteParameter("@DocTitle", curInstance.DocTitle),
                                    new SQLiteParameter("@Description", curInstance.Description),
                                    new SQLiteParameter("@StartPoint", curInstance.StartPoint),
                                    new SQLiteParameter("@EndPoint", curInstance.EndPoint));
            }
            catch (Exception ex)
            {
                throw new Exception("From SQLiteDatabase.GetTagInstances()\n" + ex.Message);
            }


        }

        

        /// <summary>
        /// Despite its name, this runs a scalar count and returns the number of instance rows for
        /// tagId, for example 3 for a tag tagged three times. Convert.ToInt32 narrows the 64-bit
        /// count SQLite returns.
        /// </summary>
        public int ExecuteNonQuery(int tagId)
        {
            using (SQLiteConnection conn = new SQLiteConnection(dbConnection))
            using (SQLiteCommand cmd = new SQLiteCommand(conn))
            {
                conn.Open();
                cmd.CommandText = "select count(*) from TagInstanceDetails where TagId=" + tagId;

                int rowsUpdated = Convert.ToInt32(cmd.ExecuteScalar());
                return rowsUpdated;
            }

        }

        /// <summary>
        /// Runs the given SQL text unchanged and returns the affected-row count the provider
        /// reports.
        /// </summary>
        public int ExecuteNonQuery(string str)
        {
            using (SQLiteConnection conn = new SQLiteConnection(dbConnection))
            using (SQLiteCommand cmd = new SQLiteCommand(conn))
            {
                conn.Open();
                cmd.CommandText = str;
                int rowsUpdated = cmd.ExecuteNonQuery();
                return rowsUpdated;
            }
        }

        /// <summary>
        /// Parameterized form used by the insert methods; the parameters are attached to this
        /// command only.
        /// </summary>
        private int ExecuteNonQuery(string str, params SQLiteParameter[] parameters)
        {
            using (SQLiteConnection conn = new SQLiteConnection(dbConnection))
            using (SQLiteCommand cmd = new SQLiteCommand(conn))
            {
                conn.Open();
                cmd.CommandText = str;
                cmd.Parameters.AddRange(parameters);
                int rowsUpdated = cmd.ExecuteNonQuery();
                return rowsUpdated;
            }
        }

        /// <summary>
        /// Returns the first column of the first row. DBNull becomes 0L, so callers that cast to
        /// long get 0 for aggregates over no rows. A query that returns no rows still yields null.
        /// </summary>
        public Object ExecuteScalar(string sql)
        {
            using (SQLiteConnection conn = new SQLiteConnection(dbConnection))
            using (SQLiteCommand cmd = new SQLiteCommand(conn))
            {
                conn.Open();
                cmd.CommandText = sql;
                Object value = cmd.ExecuteScalar();
                value = (value == DBNull.Value) ? 0L : value;
                return value;
            }
        }

        /// <summary>
        /// Parameterized form used by InsertIntoTags, with the same DBNull-to-0L mapping.
        /// </summary>
        private Object ExecuteScalar(string sql, params SQLiteParameter[] parameters)
        {
            using (SQLiteConnection conn = new SQLiteConnection(dbConnection))
            using (SQLiteCommand cmd = new SQLiteCommand(conn))
            {
                conn.Open();
                cmd.CommandText = sql;
                cmd.Parameters.AddRange(parameters);
                Object value = cmd.ExecuteScalar();
                value = (value == DBNull.Value) ? 0L : value;
                return value;
            }
        }
    }
}
