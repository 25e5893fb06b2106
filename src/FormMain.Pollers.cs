/*
 * Three BackgroundWorker loops poll MySQL for one election event's choice and contest rows and
 * push them out through UpdateMuniEvent, UpdateRegionValgstederEvent and
 * UpdateMuniValgstederEvent, for the regions passed in as the worker argument. Each pass rebuilds
 * two maps from a single joined query: candidate contests and party contests, each keyed by
 * contest datafeedID and then by choice datafeedID. Each worker keeps one connection and one
 * command for its whole run and reopens the connection when it has dropped. Work happens only
 * while a shared update flag is set, and every worker stops at its next CancellationPending check.
 * The rest of the file holds UI handlers that rename parties or set their colours through the GUI
 * command, and a timer that sends a heartbeat.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Telerik.WinControls;
using BLSoft;
using MySql.Data.MySqlClient;
using ReaderUtils;

namespace dummyReader
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Worker loop for municipality results. Each pass waits 1 second, reads every row for the
        /// event and sends the rows to each chosen municipality. It then waits `sleep` seconds, so
        /// a full cycle takes about 61 seconds plus query and send time. When the flag or key is
        /// off, the loop only waits 1 second and checks again.
        /// </summary>
        private void bgWorkerMuniEvent_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // This wait starts only after a full send round has finished. It is counted one second
            // at a time so that cancellation can still be seen while it runs.
            int sleep = 60;  // seconds between DB queries

            // The caller must pass a HashSet<string> of region names, or this cast throws. Regions
            // are matched against area names, so a name that matches no area sends nothing.
            HashSet<string> regions = (HashSet<string>)e.Argument;

            // Built from the form's MySQL settings each time a worker starts, so changed settings
            // take effect only on the next start. Default Command Timeout=60 limits each query and
            // update.
            string connectionString = "data source=" + MySQLServer + ";user id=" + MySQLUserid + ";password=" + MySQLPassword + ";database=" + DatabaseName +
                            ";port=" + MySQLPort + ";Connect Timeout=30;Default Command Timeout=60;CharSet=utf8mb4";

            using (MySqlConnection dbConn = new MySqlConnection(connectionString))
            {
                // This first Open is outside the try block. If it fails, the exception leaves
                // DoWork, and BackgroundWorker reports it in RunWorkerCompleted instead of it
                // being logged here.
                dbConn.Open();

                int eventID = 0;

                using (MySqlCommand dbCommand = new MySqlCommand())
                {
                    dbCommand.CommandType = System.Data.CommandType.Text;
                    dbCommand.Connection = dbConn;

                    // With no event ID stored for muniEvent, the worker ends at once, and the
                    // using blocks dispose the command and the connection.
                    if (!currentEventIDs.TryGetValue(muniEvent, out eventID)) {
                        return;
                    }

                    // CancellationPending becomes true after CancelAsync is called on this worker.
                    // It is also checked after each municipality and during each post-send wait,
                    // so a stop takes effect within about a second of the current send.
                    while (!bgWorkerMuniEvent.CancellationPending)
                    {
                        // Pause (1 second)
                        System.Threading.Thread.Sleep(1000);

                        try
                        {
                            // A connection that dropped in an earlier pass is opened again.
                            if (dbConn.State != System.Data.ConnectionState.Open)
                            {
                                dbConn.Open();
                            }
                            // Both updateMuniEvent and muniKey are read fresh on each pass, so a
                            // change from the UI applies from the next pass. An empty key skips
                            // the whole pass as if updating were off.
                            if (updateMuniEvent && muniKey.Length > 0)
                            {
                                // New maps are made on every pass, so no contest or choice from an
                                // earlier read is carried into this one.
                                Dictionary<int, Contest> currentContestIDs = new Dictionary<int, Contest>();

                                Dictionary<int, Contest> currentPartyContestIDs = new Dictionary<int, Contest>();

                                // eventID is an int taken from currentEventIDs and formatted
                                // straight into the SQL. Rows without a contest or choice
                                // datafeedID are left out, so GetInt32 on columns 1 and 5 never
                                // sees NULL here.
                                dbCommand.CommandText = string.Format("SELECT CHOICE.ID, CHOICE.datafeedID, CHOICE.votes, CHOICE.elected, " +
                                                                  "CONTEST.ID, CONTEST.datafeedID, CONTEST.pollsReported, CONTEST.datafeedChar, CONTEST.manual, " +
                                                                  "CHOICE.votes2, CONTEST.votes, CONTEST.votesPrevious, CONTEST.votesPercent, CONTEST.votesPercentPrevious " +
                                                                  "FROM elc_choice CHOICE JOIN elc_contest CONTEST ON CONTEST.ID = CHOICE.contestID " +
                                                                  "WHERE CONTEST.eventID={0} AND CONTEST.datafeedID IS NOT NULL AND CHOICE.datafeedID IS NOT NULL", eventID);
                                // The reader must be disposed before UpdateMuniEvent reuses
                                // dbCommand on the same connection, because MySQL allows only one
                                // open reader per connection.
                                using (MySqlDataReader reader = dbCommand.ExecuteReader())
                                {

                                    while (reader.Read())
                                    {
                                        int choiceDatafeedID;
                                        int datafeedID;

                                        // A new Contest is built for every row. Only the first row
                                        // seen for a datafeedID is stored, and later rows for that
                                        // contest add just their Choice.
                                        Contest contest = new Contest();
                                        Choice choice = new Choice();

                                        choice.id = reader.GetInt32(0);
                                        choiceDatafeedID = reader.GetInt32(1);
                                        choice.votes = reader.GetInt32(2);
                                        // Columns 2, 3, 6 and 8 are read with no NULL check, so a
                                        // NULL in any of them throws. The pass then ends in the
                                        // catch block below.
                                        choice.elected = reader.GetBoolean(3);

                                        contest.id = reader.GetInt32(4);
                                        datafeedID = reader.GetInt32(5);
                                        contest.pollsReported = reader.GetInt32(6);
                                        contest.manual = reader.GetBoolean(8);

                                        // votes2 is left at its default when the column is NULL.
                                        // The contest columns 10 to 13 follow the same rule.
                                        if (!reader.IsDBNull(9))
                                        {
                                            choice.votes2 = reader.GetInt32(9);
                                        }

                                        // A null datafeedChar puts the row in the candidate
                                        // contests, and any value puts it in the party contests
                                        // ('p'). Both sets are keyed by the contest's datafeedID,
                                        // then by the choice's datafeedID, and both are passed to
                                        // every update call.
                                        if (reader.IsDBNull(7))
                                        {
                                            // The first row per contest datafeedID decides which
                                            // Contest object is kept. For example, rows (contest
                                            // 7, choice 1) and (contest 7, choice 2) leave one
                                            // Contest holding both choices. A repeated (contest,
                                            // choice) pair keeps the first Choice.
                                            if (!currentContestIDs.ContainsKey(datafeedID))
                                            {
                                                currentContestIDs.Add(datafeedID, contest);
                                            }

                                            if (!currentContestIDs[datafeedID].choices.ContainsKey(choiceDatafeedID))
                                            {
                                                currentContestIDs[datafeedID].choices.Add(choiceDatafeedID, choice);
                                            }
                                        }
                                        else
                                        {
                                            if (!currentPartyContestIDs.ContainsKey(datafeedID))
                                            {
                                                currentPartyContestIDs.Add(datafeedID, contest);
                                            }

                                            if (!currentPartyContestIDs[datafeedID].choices.ContainsKey(choiceDatafeedID))
                                            {
                                                currentPartyContestIDs[datafeedID].choices.Add(choiceDatafeedID, choice);
                                            }
                                        }

                                        // These fields are set after the Contest may already be in
                                        // a map. That works because the map holds the same
                                        // reference. For a contest that was already stored, they
                                        // are set on a discarded object, so the kept values come
                                        // from the contest's first row.
                                        if (!reader.IsDBNull(10))
                                        {
                                            contest.votes = reader.GetInt32(10);
                                        }

                                        if (!reader.IsDBNull(11))
                                        {
                                            contest.votesPrevious = reader.GetInt32(11);
                                        }

                                        if (!reader.IsDBNull(12))
                                        {
                                            contest.votesPercent = reader.GetDouble(12);
                                        }
                                        if (!reader.IsDBNull(13))
                                        {
                                            contest.votesPercentPrevious = reader.GetDouble(13);
                                        }
                                    }
                                }

                                // Only areas with an entry in muniCandidateIDs are walked. Each is
                                // then matched by its name in areaIDs against the chosen regions.
                                foreach (int areaid in muniCandidateIDs.Keys)
                                {
                                    if (regions.Contains(areaIDs[areaid].name))
                                    {
                                        // muniAreaIDs and muniFilters must both hold an entry for
                                        // every such area id. A missing one throws
                                        // KeyNotFoundException, which the catch below logs before
                                        // the pass starts over.
                                        foreach (int muniID in muniAreaIDs[areaid].Keys)
                                        {
                                            // An empty filter list means no filtering: every
                                            // municipality in the region is sent. Once the list has
                                            // entries, only the listed municipality IDs are sent.
                                            if (muniFilters[areaid].Count <= 0 || muniFilters[areaid].Contains(muniID))
                                            {
                                                // A municipality without candidate IDs is skipped,
                                                // but it still gets the cancellation check below.
                                                if (muniCandidateIDs[areaid].ContainsKey(muniID))
                                                {
                                                    // The same two maps are passed to every
                                                    // municipality, so all of them are sent the results
                                                    // of this pass's single query.
                                                    UpdateMuniEvent(dbConn, dbCommand, areaid, muniID, eventID, currentContestIDs, currentPartyContestIDs);
                                                }

                                                // Cancellation is checked after each municipality,
                                                // so stopping does not wait for the whole region set
                                                // to be sent.
                                                if (bgWorkerMuniEvent.CancellationPending)
                                                {
                                                    // Closing here and then returning leaves the using
                                                    // blocks to dispose the command and the connection.
                                                    dbConn.Close();
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                }

                                // Post sleep for 'sleep'
                                for (int i = 0; i < sleep; i++)
                                {
                                    // With sleep = 60, this loop makes up to 60 one-second pauses
                                    // and checks for cancellation before each one.
                                    if (bgWorkerMuniEvent.CancellationPending)
                                    {
                                        dbConn.Close();
                                        return;
                                    }

                                    // Pause (1 second)
                                    System.Threading.Thread.Sleep(1000);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Only the message is logged. The loop then goes on with a new
                            // 1-second pause and a full new pass, because no partial state is kept
                            // between passes.
                            ErrorLog.Log(ErrorLogType.Error, instanceName + ": bgWorkerMuniEvent_DoWork(): " + ex.Message);
                        }
                    }
                }
                // Reached when cancellation ends the while loop at its top check.
                dbConn.Close();
            }
        }

        /// <summary>
        /// Worker loop for polling-place results per region. It runs the same query and grouping as
        /// the municipality worker, then walks each chosen region's valgsted areas. It waits
        /// `sleep` seconds after each area instead of once per pass.
        /// </summary>
        private void bgWorkerValgstederRegionEvent_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // With 5 seconds per valgsted area, a region with 40 areas takes at least 200 seconds
            // per pass, plus the 1-second pause and the send time.
            int sleep = 5;  // seconds between DB queries

            HashSet<string> regions = (HashSet<string>)e.Argument;

            string connectionString = "data source=" + MySQLServer + ";user id=" + MySQLUserid + ";password=" + MySQLPassword + ";database=" + DatabaseName +
                            ";port=" + MySQLPort + ";Connect Timeout=30;Default Command Timeout=60;CharSet=utf8mb4";

            using (MySqlConnection dbConn = new MySqlConnection(connectionString))
            {
                dbConn.Open();
                
                int eventID = 0;

                using (MySqlCommand dbCommand = new MySqlCommand())
                {
                    dbCommand.CommandType = System.Data.CommandType.Text;
                    dbCommand.Connection = dbConn;

                    // Without an event ID for regionValgstederEvent, the worker returns before
                    // looping, and the connection is disposed by the using block.
                    if (!currentEventIDs.TryGetValue(regionValgstederEvent, out eventID))
                    {
                        return;
                    }

                    while (!bgWorkerValgstederRegionEvent.CancellationPending)
                    {
                        // Pause (1 second)
                        System.Threading.Thread.Sleep(1000);

                        try
                        {
                            // A connection that dropped in an earlier pass is opened again.
                            if (dbConn.State != System.Data.ConnectionState.Open)
                            {
                                dbConn.Open();
                            }
                            // This pass runs only if updateRegionValgstederEvent is set and
                            // regionKey is not empty. These are different from the flag and key
                            // that the two municipality workers use.
                            if (updateRegionValgstederEvent && regionKey.Length > 0)
                            {
                                Dictionary<int, Contest> currentContestIDs = new Dictionary<int, Contest>();

                                Dictionary<int, Contest> currentPartyContestIDs = new Dictionary<int, Contest>();

                                // Same query as in the municipality worker. Each pass reads the
                                // whole event again, even though the sends are spread over several
                                // seconds per area.
                                dbCommand.CommandText = string.Format("SELECT CHOICE.ID, CHOICE.datafeedID, CHOICE.votes, CHOICE.elected, " +
                                                                  "CONTEST.ID, CONTEST.datafeedID, CONTEST.pollsReported, CONTEST.datafeedChar, CONTEST.manual, " +
                                                                  "CHOICE.votes2, CONTEST.votes, CONTEST.votesPrevious, CONTEST.votesPercent, CONTEST.votesPercentPrevious " +
                                                                  "FROM elc_choice CHOICE JOIN elc_contest CONTEST ON CONTEST.ID = CHOICE.contestID " +
                                                                  "WHERE CONTEST.eventID={0} AND CONTEST.datafeedID IS NOT NULL AND CHOICE.datafeedID IS NOT NULL", eventID);
                                using (MySqlDataReader reader = dbCommand.ExecuteReader())
                                {
                                    while (reader.Read())
                                    {
                                        int choiceDatafeedID;
                                        int datafeedID;

                                        Contest contest = new Contest();
                                        Choice choice = new Choice();

                                        choice.id = reader.GetInt32(0);
                                        choiceDatafeedID = reader.GetInt32(1);
                                        choice.votes = reader.GetInt32(2);
                                        choice.elected = reader.GetBoolean(3);

                                        contest.id = reader.GetInt32(4);
                                        datafeedID = reader.GetInt32(5);
                                        contest.pollsReported = reader.GetInt32(6);
                                        contest.manual = reader.GetBoolean(8);

                                        if (!reader.IsDBNull(9))
                                        {
                                            choice.votes2 = reader.GetInt32(9);
                                        }

                                        // A NULL datafeedChar sorts the row into candidate
                                        // contests and any value sorts it into party contests,
                                        // with the same keying and first-row-wins rule as above.
                                        if (reader.IsDBNull(7))
                                        {
                                            if (!currentContestIDs.ContainsKey(datafeedID))
                                            {
                                                currentContestIDs.Add(datafeedID, contest);
                                            }

                                            if (!currentContestIDs[datafeedID].choices.ContainsKey(choiceDatafeedID))
                                            {
                                                currentContestIDs[datafeedID].choices.Add(choiceDatafeedID, choice);
                                            }
                                        }
                                        else
                                        {
                                            if (!currentPartyContestIDs.ContainsKey(datafeedID))
                                            {
                                                currentPartyContestIDs.Add(datafeedID, contest);
                                            }

                                            if (!currentPartyContestIDs[datafeedID].choices.ContainsKey(choiceDatafeedID))
                                            {
                                                currentPartyContestIDs[datafeedID].choices.Add(choiceDatafeedID, choice);
                                            }
                                        }

                                        // These fields are set on this row's Contest object. They
                                        // reach the map only when this row was the first one for
                                        // its contest datafeedID.
                                        if (!reader.IsDBNull(10))
                                        {
                                            contest.votes = reader.GetInt32(10);
                                        }

                                        if (!reader.IsDBNull(11))
                                        {
                                            contest.votesPrevious = reader.GetInt32(11);
                                        }

                                        if (!reader.IsDBNull(12))
                                        {
                                            contest.votesPercent = reader.GetDouble(12);
                                        }

                                        if (!reader.IsDBNull(13))
                                        {
                                            contest.votesPercentPrevious = reader.GetDouble(13);
                                        }
                                    }
                                }

                                // Every area is walked and kept only if its name is in the chosen
                                // set. Its id is then taken from the entry stored under that name
                                // in areas.
                                foreach (Area region in areas.Values)
                                {
                                    if (regions.Contains(region.name))
                                    {
                                        int areaid = areas[region.name].id;

                                        // The region's id must be a key in valgstedAreaIDs.
                                        // Otherwise KeyNotFoundException ends this pass, the catch
                                        // block logs it, and the pass starts over from the query.
                                        foreach (Area area in valgstedAreaIDs[areaid].Values)
                                        {
                                            // The region's id and the valgsted area's id are both
                                            // passed, along with this pass's maps. Every area in
                                            // the same pass gets the same snapshot, even when it
                                            // is sent many seconds after the query.
                                            UpdateRegionValgstederEvent(dbConn, dbCommand, areaid, area.id, eventID, currentContestIDs, currentPartyContestIDs);

                                            // Post sleep for 'sleep'
                                            for (int i = 0; i < sleep; i++)
                                            {
                                                // Checked before each one-second pause, so a cancel
                                                // can take effect between two areas without waiting
                                                // for the rest of the regions.
                                                if (bgWorkerValgstederRegionEvent.CancellationPending)
                                                {
                                                    dbConn.Close();
                                                    return;
                                                }

                                                // Pause (1 second)
                                                System.Threading.Thread.Sleep(1000);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // After an error the loop starts a new pass, and it queries again from
                            // the first region instead of resuming where it failed.
                            ErrorLog.Log(ErrorLogType.Error, instanceName + ": bgWorkerValgstederRegionEvent_DoWork(): " + ex.Message);
                        }
                    }
                }
                dbConn.Close();
            }
        }

        /// <summary>
        /// Worker loop for polling-place results per municipality. It reads the event's rows each
        /// pass, then walks region, then municipality, then that municipality's valgsted areas, and
        /// waits `sleep` seconds after each area.
        /// </summary>
        private void bgWorkerValgstederMuniEvent_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // With 5 seconds per area, a municipality with 12 valgsted areas adds at least 60
            // seconds to the pass.
            int sleep = 5;  // seconds between DB queries

            HashSet<string> regions = (HashSet<string>)e.Argument;

            string connectionString = "data source=" + MySQLServer + ";user id=" + MySQLUserid + ";password=" + MySQLPassword + ";database=" + DatabaseName +
                            ";port=" + MySQLPort + ";Connect Timeout=30;Default Command Timeout=60;CharSet=utf8mb4";

            using (MySqlConnection dbConn = new MySqlConnection(connectionString))
            {
                dbConn.Open();

                int eventID = 0;

                using (MySqlCommand dbCommand = new MySqlCommand())
                {
                    dbCommand.CommandType = System.Data.CommandType.Text;
                    dbCommand.Connection = dbConn;

                    // muniValgstederEvent must have an entry in currentEventIDs. Otherwise the
                    // worker ends before doing any work.
                    if (!currentEventIDs.TryGetValue(muniValgstederEvent, out eventID))
                    {
                        return;
                    }

                    while (!bgWorkerValgstederMuniEvent.CancellationPending)
                    {
                        // Pause (1 second)
                        System.Threading.Thread.Sleep(1000);

                        // Unlike the other two workers, these maps are made before the try block
                        // on every pass, including passes where updating is off. Either way, each
                        // pass starts empty.
                        Dictionary<int, Contest> currentContestIDs = new Dictionary<int, Contest>();

                        Dictionary<int, Contest> currentPartyContestIDs = new Dictionary<int, Contest>();
                        
                        try
                        {
                            // A connection that dropped in an earlier pass is opened again.
                            if (dbConn.State != System.Data.ConnectionState.Open)
                            {
                                dbConn.Open();
                            }
                            // The gate is updateMuniValgstederEvent, which is set from its
                            // checkbox, together with muniKey, the same key the municipality
                            // worker uses.
                            if (updateMuniValgstederEvent && muniKey.Length > 0)
                            {
                                // Identical to the query in the other workers. It lists the
                                // event's choices joined to their contests, limited to rows with
                                // both datafeedIDs set.
                                dbCommand.CommandText = string.Format("SELECT CHOICE.ID, CHOICE.datafeedID, CHOICE.votes, CHOICE.elected, " +
                                                                  "CONTEST.ID, CONTEST.datafeedID, CONTEST.pollsReported, CONTEST.datafeedChar, CONTEST.manual, " +
                                                                  "CHOICE.votes2, CONTEST.votes, CONTEST.votesPrevious, CONTEST.votesPercent, CONTEST.votesPercentPrevious " +
                                                                  "FROM elc_choice CHOICE JOIN elc_contest CONTEST ON CONTEST.ID = CHOICE.contestID " +
                                                                  "WHERE CONTEST.eventID={0} AND CONTEST.datafeedID IS NOT NULL AND CHOICE.datafeedID IS NOT NULL", eventID);
                                using (MySqlDataReader reader = dbCommand.ExecuteReader())
                                {
                                    while (reader.Read())
                                    {
                                        int choiceDatafeedID;
                                        int datafeedID;

                                        Contest contest = new Contest();
                                        Choice choice = new Choice();

                                        // Column order matters: indices 0 to 13 must match the
                                        // SELECT list above, and datafeedChar (7) is checked only
                                        // for NULL.
                                        choice.id = reader.GetInt32(0);
                                        choiceDatafeedID = reader.GetInt32(1);
                                        choice.votes = reader.GetInt32(2);
                                        choice.elected = reader.GetBoolean(3);
                                        contest.id = reader.GetInt32(4);
                                        datafeedID = reader.GetInt32(5);

                                        contest.pollsReported = reader.GetInt32(6);
                                        contest.manual = reader.GetBoolean(8);

                                        if (!reader.IsDBNull(9))
                                        {
                                            choice.votes2 = reader.GetInt32(9);
                                        }

                                        // Rows go into party contests whenever datafeedChar has
                                        // any value, and into candidate contests otherwise.
                                        if (reader.IsDBNull(7))
                                        {
                                            if (!currentContestIDs.ContainsKey(datafeedID))
                                            {
                                                currentContestIDs.Add(datafeedID, contest);
                                            }

                                            if (!currentContestIDs[datafeedID].choices.ContainsKey(choiceDatafeedID))
                                            {
                                                currentContestIDs[datafeedID].choices.Add(choiceDatafeedID, choice);
                                            }
                                        }
                                        else
                                        {
                                            if (!currentPartyContestIDs.ContainsKey(datafeedID))
                                            {
                                                currentPartyContestIDs.Add(datafeedID, contest);
                                            }

                                            if (!currentPartyContestIDs[datafeedID].choices.ContainsKey(choiceDatafeedID))
                                            {
                                                currentPartyContestIDs[datafeedID].choices.Add(choiceDatafeedID, choice);
                                            }
                                        }

                                        // Contest totals are kept only from the row that created
                                        // the map entry. NULL columns leave the defaults in place.
                                        if (!reader.IsDBNull(10))
                                        {
                                            contest.votes = reader.GetInt32(10);
                                        }

                                        if (!reader.IsDBNull(11))
                                        {
                                            contest.votesPrevious = reader.GetInt32(11);
                                        }

                                        if (!reader.IsDBNull(12))
                                        {
                                            contest.votesPercent = reader.GetDouble(12);
                                        }

                                        if (!reader.IsDBNull(13))
                                        {
                                            contest.votesPercentPrevious = reader.GetDouble(13);
                                        }
                                    }
                                }

                                foreach (Area region in areas.Values)
                                {
                                    if (regions.Contains(region.name))
                                    {
                                        // Every municipality of the region must appear in
                                        // muniAreaIDs under this id, and the region must have a
                                        // muniFilters entry, or the pass ends in the catch block.
                                        int areaid = areas[region.name].id;

                                        // The same muniFilters rule applies: an empty list sends
                                        // every municipality of the region, and a non-empty list
                                        // sends only the listed ones.
                                        foreach (int muniID in muniAreaIDs[areaid].Keys)
                                        {
                                            // An empty filter sends every municipality. A filter
                                            // holding, for example, {101, 205} sends only those
                                            // two municipalities and skips the others in the
                                            // region.
                                            if (muniFilters[areaid].Count <= 0 || muniFilters[areaid].Contains(muniID))
                                            {
                                                // valgstedMuniAreaIDs must hold an entry for each
                                                // municipality that passes the filter. That
                                                // municipality's valgsted areas are sent one at a
                                                // time.
                                                foreach (KeyValuePair<int, Area> area in valgstedMuniAreaIDs[muniID])
                                                {
                                                    // The region id, municipality id and valgsted area
                                                    // id are all passed, together with the maps from
                                                    // this pass.
                                                    UpdateMuniValgstederEvent(dbConn, dbCommand, areaid, muniID, area.Value.id, eventID, currentContestIDs, currentPartyContestIDs);

                                                    // Post sleep for 'sleep'
                                                    for (int i = 0; i < sleep; i++)
                                                    {
                                                        // The check comes before each one-second pause, so
                                                        // cancelling takes effect within about a second
                                                        // while this loop is running.
                                                        if (bgWorkerValgstederMuniEvent.CancellationPending)
                                                        {
                                                            dbConn.Close();
                                                            return;
                                                        }

                                                        // Pause (1 second)
                                                        System.Threading.Thread.Sleep(1000);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The error is logged and the loop goes on, so a failing municipality
                            // stops the current pass but not the worker.
                            ErrorLog.Log(ErrorLogType.Error, instanceName + ": bgWorkerValgstederMuniEvent_DoWork(): " + ex.Message);
                        }
                    }
                }
                dbConn.Close();
            }
        }

        /// <summary>
        /// The flag is copied only when ignoreEvents is false, so changes made while events are
        /// ignored leave updateMuniValgstederEvent as it was. The worker reads the flag at the
        /// start of each pass.
        /// </summary>
        private void checkBoxUpdateMuniValgstederEvent_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!ignoreEvents)
            {
                updateMuniValgstederEvent = checkBoxUpdateMuniValgstederEvent.Checked;
            }
        }

        /// <summary>
        /// Writes each grid row's colour to elc_party, matched by name. Rows whose name matches no
        /// party change nothing.
        /// </summary>
        private void radButtonUpdatePartiColours_Click(object sender, System.EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            // Nothing is written if DBConnectGUI returns false. The cursor is still put back
            // afterwards.
            if (DBConnectGUI())
            {
                for (int i = 0; i < radGridParti.Rows.Count; i++)
                {
                    // Each row has its own try, so one failed update is logged and the rest of the
                    // rows are still written.
                    try
                    {
                        // The direct casts expect string or null cell values. A value of any other
                        // type throws and is logged for that row.
                        string name = (string)radGridParti.Rows[i].Cells[0].Value;
                        string color = (string)radGridParti.Rows[i].Cells[1].Value;

                        dbCommandGUI.CommandText = "UPDATE elc_party SET color=@color WHERE name=@name";
                        // The shared GUI command keeps its parameters between uses, so they are
                        // cleared before each row's pair is added.
                        dbCommandGUI.Parameters.Clear();
                        // A null cell is sent as an empty string, so an empty colour cell clears
                        // the stored colour of that party.
                        dbCommandGUI.Parameters.AddWithValue("@color", color ?? string.Empty);
                        dbCommandGUI.Parameters.AddWithValue("@name", name ?? string.Empty);
                        dbCommandGUI.ExecuteNonQuery();
                    }
                    catch(Exception ex)
                    {
                        ErrorLog.Log(ErrorLogType.Error, instanceName + ": radButtonUpdatePartiColours_Click(): " + ex.Message);
                    }
                }
                // The parameters are cleared after the loop too, so the last row's values do not
                // stay on the shared command.
                dbCommandGUI.Parameters.Clear();
                DBDisconnectGUI();
            }

            Cursor = Cursors.Default;
        }

        private void timerUpdateAgentStatus_Tick(object sender, EventArgs e)
        {
            // Runs on each tick of timerUpdateAgentStatus, so the timer's interval sets how often
            // the heartbeat is sent.
            agentStatus.HeartBeat(true, "Reader Active", 2);
        }

        /// <summary>
        /// The selected party row's name (column 0) is the Former Name that Update Party Name
        /// renames.
        /// </summary>
        private void radGridParti_SelectionChanged(object sender, EventArgs e)
        {
            if (radGridParti.CurrentRow != null)
            {
                // Convert.ToString turns a null cell into an empty string, which keeps the rename
                // button from running.
                textBoxCurrentPartiName.Text = Convert.ToString(radGridParti.CurrentRow.Cells[0].Value);
            }
        }

        /// <summary>
        /// Renames a party from the Former Name box to the New Name box. It also changes candidates
        /// whose lastname equals the old name and whose firstname is empty.
        /// </summary>
        private void radButtonUpdatePartiName_Click(object sender, EventArgs e)
        {
            string current = textBoxCurrentPartiName.Text;
            string partyname = textBoxNewPartiName.Text;

            // Both boxes must be non-empty, or nothing happens, not even the wait cursor.
            if (current.Length > 0 && partyname.Length > 0)
            {
                Cursor = Cursors.WaitCursor;

                if (DBConnectGUI())
                {
                    try
                    {
                        // The parameters are added before the first CommandText is set and stay
                        // bound for both UPDATE statements.
                        dbCommandGUI.Parameters.Clear();
                        dbCommandGUI.Parameters.AddWithValue("@partyname", partyname);
                        dbCommandGUI.Parameters.AddWithValue("@current", current);

                        // The two updates run one after the other with no transaction. If the
                        // first throws, the second is skipped. If the second throws, the party
                        // rename stays.
                        dbCommandGUI.CommandText = "UPDATE elc_party SET name=@partyname WHERE name=@current";
                        dbCommandGUI.ExecuteNonQuery();

                        // Only rows with firstname = '' match, so named candidates with a lastname
                        // equal to the old party name stay unchanged.
                        dbCommandGUI.CommandText = "UPDATE elc_candidate SET lastname=@partyname WHERE lastname=@current AND firstname=''";
                        dbCommandGUI.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.Log(ErrorLogType.Error, instanceName + ": radButtonUpdatePartiName_Click(): " + ex.Message);
                    }

                    // This clear runs after both a successful run and a logged error, so the
                    // shared command goes back without parameters before disconnecting.
                    dbCommandGUI.Parameters.Clear();
                    DBDisconnectGUI();
                }

                Cursor = Cursors.Default;
            }
        }
    }
}
