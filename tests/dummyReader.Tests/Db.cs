/*
 * Test helpers that read and write the test database directly, each query on its own connection
 * opened and closed in Scalar, so that a test can reset the tables and then poll or check what the
 * reader has written.
 */
using MySql.Data.MySqlClient;

namespace dummyReader.Tests
{
    /// <summary>The test database, reached with the settings the form starts with.</summary>
    internal static class Db
    {
        private const string ConnectionString = "data source=localhost;user id=Updater;password=CHANGE_ME;database=superticker;port=3306;CharSet=utf8mb4";

        /// <summary>Empties every table and lists two content groups.</summary>
        public static void Reset()
        {
            foreach (string table in new[] { "elc_office", "elc_type", "elc_source", "sr_users_hub", "elc_event", "elc_area", "elc_party", "elc_candidate", "elc_contest", "elc_choice", "agent_status" })
            {
                Execute("TRUNCATE TABLE " + table);
            }
            // Sport is inserted first; the feed test picks Sport and then counts events with
            // hubID=1.
            Execute("INSERT INTO sr_users_hub (hub_name) VALUES ('Sport'), ('News')");
        }

        public static void Execute(string sql)
        {
            Scalar(sql);
        }

        /// <summary>Waits until the query answers the expected value.</summary>
        public static void WaitFor(string sql, object expected, int seconds = 30)
        {
            // Equals compares the boxed values, so the expected value must have the type the query
            // returns: COUNT(*) gives a long, which is why callers pass 4L and not 4, which would
            // never match.
            Ui.Until(() => Equals(Scalar(sql), expected), seconds, "timed out waiting for " + expected + " from " + sql);
        }

        public static object Scalar(string sql)
        {
            using (MySqlConnection conn = new MySqlConnection(ConnectionString))
            {
                conn.Open();
                return new MySqlCommand(sql, conn).ExecuteScalar();
            }
        }
    }
}
