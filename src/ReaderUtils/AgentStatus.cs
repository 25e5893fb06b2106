using System;
using BLSoft;
using MySql.Data.MySqlClient;

namespace ReaderUtils
{
    /// <summary>
    /// Writes a module's heartbeat into the agent_status table of the results database: one row per
    /// module and machine, with its state, its status text, the time of the beat and the number of
    /// seconds within which the next beat is due (0: none is coming).
    /// </summary>
    public class AgentStatus
    {
        private readonly string connectionString;

        public string ModuleName { get; set; }

        public AgentStatus(string server, int port, string database, string user, string password)
        {
            connectionString = string.Format("data source={0};user id={1};password={2};database={3};port={4};Connect Timeout=5;CharSet=utf8mb4", server, user, password, database, port);
        }

        /// <summary>A failed beat is logged; monitoring never stops the reader.</summary>
        public void HeartBeat(bool running, string status, int seconds)
        {
            try
            {
                using (MySqlConnection conn = new MySqlConnection(connectionString))
                using (MySqlCommand cmd = new MySqlCommand("INSERT INTO agent_status (moduleName, machineName, running, status, nextBeatSeconds, lastBeat) VALUES (@module, @machine, @running, @status, @seconds, NOW()) " +
                                                           "ON DUPLICATE KEY UPDATE running=@running, status=@status, nextBeatSeconds=@seconds, lastBeat=NOW()", conn))
                {
                    cmd.Parameters.AddWithValue("@module", ModuleName);
                    cmd.Parameters.AddWithValue("@machine", Environment.MachineName);
                    cmd.Parameters.AddWithValue("@running", running);
                    cmd.Parameters.AddWithValue("@status", status);
                    cmd.Parameters.AddWithValue("@seconds", seconds);
                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.library, "AgentStatus.HeartBeat(): " + ex.Message);
            }
        }
    }
}
