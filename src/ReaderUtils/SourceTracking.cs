using System;
using MySql.Data.MySqlClient;

namespace ReaderUtils
{
    /// <summary>
    /// Registers where data comes from in the elc_source table, so that the rows a reader writes
    /// can name their source.
    /// </summary>
    public class SourceTracking
    {
        public enum SourceType
        {
            API
        }

        private readonly MySqlConnection connection;
        private readonly string table;

        /// <summary>An empty schema means the connection's own database. The connection is open.</summary>
        public SourceTracking(MySqlConnection connection, string schema)
        {
            this.connection = connection;
            table = schema.Length > 0 ? "`" + schema + "`.elc_source" : "elc_source";
        }

        /// <summary>The id of the source with that name, inserted first when it is missing.</summary>
        public int GetSourceId(string name, string nameShort, SourceType type, string url, string note)
        {
            using (MySqlCommand cmd = new MySqlCommand("SELECT ID FROM " + table + " WHERE name=@name", connection))
            {
                cmd.Parameters.AddWithValue("@name", name);
                object id = cmd.ExecuteScalar();
                if (id != null)
                {
                    return Convert.ToInt32(id);
                }
                cmd.CommandText = "INSERT INTO " + table + " (name, nameShort, type, url, note) VALUES (@name, @nameShort, @type, @url, @note)";
                cmd.Parameters.AddWithValue("@nameShort", nameShort);
                cmd.Parameters.AddWithValue("@type", type.ToString());
                cmd.Parameters.AddWithValue("@url", url);
                cmd.Parameters.AddWithValue("@note", note);
                cmd.ExecuteNonQuery();
                return (int)cmd.LastInsertedId;
            }
        }
    }
}
