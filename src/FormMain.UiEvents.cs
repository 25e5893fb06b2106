/*
 * Handles the reader form's UI events and runs two feed-to-database tasks. The control handlers
 * copy their values into form fields unless ignoreEvents is set. The read button turns those
 * fields into region filter sets before it starts the datafeed worker. The region worker opens its
 * own MySQL connection and, on each pass, loads the event's existing contests and choices, splits
 * them by datafeedChar into regular and party maps, and passes them to UpdateRegionEvent for each
 * filtered area. UpdateMuniValgstederEvent fetches one polling place's totals and party results as
 * JSON, then updates or inserts the matching rows inside one transaction.
 */
using BLSoft;
using MySql.Data.MySqlClient;

using Newtonsoft.Json.Linq;

using ReaderUtils;

using RestSharp;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Windows.Forms;

using Telerik.WinControls.UI;

namespace dummyReader {
  public partial class FormMain : Form {

    /// <summary>
    /// Refreshes one polling place's party contest for an event. Both feed requests must succeed
    /// before any database work starts. currentPartyContestIDs, keyed by contest datafeedID,
    /// decides whether an existing contest is updated or a new one is inserted. If either phase
    /// fails, the error is logged and the call ends.
    /// </summary>
    private void UpdateMuniValgstederEvent(MySqlConnection     dbConn,
                                           MySqlCommand        dbCommand,
                                           int                 regionID,
                                           int                 muniID,
                                           int                 valgstedID,
                                           int                 eventID,
                                           Dictionary<int, Contest> currentContestIDs,
                                           Dictionary<int, Contest> currentPartyContestIDs) {
      // The totals stay at zero until the summary response parses, and parties is keyed by feed
      // party id.
      int pollsReported = 0, votes = 0, votesPrevious = 0;
      double votesPercent = 0, votesPercentPrevious = 0;
      Dictionary<int, PartySummary> parties = new Dictionary<int, PartySummary>();
      try {
        // This is the summary endpoint for this municipality and polling place, and the client
        // gives up after 5000 ms.
        string URL = string.Format(URL_VALGSTEDER_SUMMARY_RESULTS, feedURL, muniKey, valgstedID);
        RestClient client = new RestClient(URL);
        client.Timeout = 5000;
        RestRequest request = new RestRequest(Method.GET);
        IRestResponse response = client.Execute(request);
        // Any JSON carrying a "message" property is treated as a server error: it is logged with
        // the URL, and the method returns before the party request or any database write.
        JObject evt = JObject.Parse(response.Content);
        if (evt["message"] != null) {
          string status_msg = (string)(evt["message"]);
          ErrorLog.Log("Server Error for url: " + URL);
          ErrorLog.Log("Error: " + status_msg);
          return;
        }
        else {
          // These casts throw if a field is missing or not numeric, and the catch below then logs
          // the error and skips the whole update.
          pollsReported = (int)(evt["electionProgress"]);
          votes = (int)(evt["votesGiven"]);
          votesPrevious = (int)(evt["lastVotesGiven"]);
          votesPercent = (double)(evt["votesProcent"]);
          votesPercentPrevious = (double)(evt["lastVotesProcent"]);
        }

        // The second request fetches party results for the same polling place and is checked the
        // same way for a "message" property.
        URL = string.Format(URL_VALGSTEDER_PARTI_RESULTS, feedURL, muniKey, valgstedID);
        client = new RestClient(URL);
        client.Timeout = 5000;
        request = new RestRequest(Method.GET);
        response = client.Execute(request);
        evt = JObject.Parse(response.Content);
        if (evt["message"] != null) {
          string status_msg = (string)(evt["message"]);
          ErrorLog.Log("Server Error for url: " + URL);
          ErrorLog.Log("Error: " + status_msg);
          return;
        }
        else {
          // Each entry of the "parti" array becomes one PartySummary. A repeated party id makes
          // Add throw, which abandons the whole update through the catch.
          foreach (JObject party in (JArray)evt["parti"]) {
            PartySummary partySummary = new PartySummary();
            partySummary.id = (int)party["id"];
            partySummary.votes = (int)party["votesGiven"];
            partySummary.votesPrevious = (int)party["lastVotesGiven"];
            partySummary.seats = (int)party["seats"];
            partySummary.seatsPrevious = (int)party["lastSeats"];
            partySummary.votesPercent = (double)party["votesProcent"];
            partySummary.votesPercentPrevious = (double)party["lastVotesProcent"];
            parties.Add(partySummary.id, partySummary);
          }
        }

      }
      catch (Exception e) {
        ErrorLog.Log(ErrorLogType.TotalError, instanceName + ": UpdateMuniValgstederEvent(): " + e.Message);
        return;
      }
      // All database writes for this polling place share one transaction, committed only at the
      // end. An exception or an early return disposes it uncommitted, so it is rolled back.
      try {
        using (MySqlTransaction tr = dbConn.BeginTransaction()) {
          int contestID = 0;
          // A known contest is written only when its manual flag is false, so manual contests are
          // left exactly as stored.
          if (currentPartyContestIDs.TryGetValue(valgstedID, out Contest c)) {
            if (c.manual == false) {
              contestID = c.id;
              // If either stored previous value is -1, every figure is written, the previous ones
              // included. Otherwise only the current figures are written, and only when
              // pollsReported, votes or votesPercent differ; for example, stored votes of 1200
              // against feed votes of 1250 trigger the update.
              if (c.votesPrevious == -1 || c.votesPercentPrevious == -1) {
                dbCommand.CommandText = "UPDATE elc_contest SET pollsReported=@pollsReported, votes=@votes, votesPrevious=@votesPrevious, votesPercent=@votesPercent, votesPercentPrevious=@votesPercentPrevious WHERE ID=@id";
                dbCommand.Parameters.Clear();
                dbCommand.Parameters.AddWithValue("@pollsReported", pollsReported);
                dbCommand.Parameters.AddWithValue("@votes", votes);
                dbCommand.Parameters.AddWithValue("@votesPrevious", votesPrevious);
                dbCommand.Parameters.AddWithValue("@votesPercent", votesPercent);
                dbCommand.Parameters.AddWithValue("@votesPercentPrevious", votesPercentPrevious);
                dbCommand.Parameters.AddWithValue("@id", contestID);
                dbCommand.ExecuteNonQuery();
              }
              else if (c.pollsReported != pollsReported || c.votes != votes || c.votesPercent != votesPercent) {
                dbCommand.CommandText = "UPDATE elc_contest SET pollsReported=@pollsReported, votes=@votes, votesPercent=@votesPercent WHERE ID=@id";
                dbCommand.Parameters.Clear();
                dbCommand.Parameters.AddWithValue("@pollsReported", pollsReported);
                dbCommand.Parameters.AddWithValue("@votes", votes);
                dbCommand.Parameters.AddWithValue("@votesPercent", votesPercent);
                dbCommand.Parameters.AddWithValue("@id", contestID);
                dbCommand.ExecuteNonQuery();
              }
              // Feed parties with no choice in the loaded contest are skipped. A choice is
              // rewritten only when its votes or votes2 (the seat count) differ, and votesPercent
              // is written along with them.
              foreach (KeyValuePair<int, PartySummary> p in parties) {
                if (c.choices.TryGetValue(p.Key, out Choice choice)) {
                  int newVotes = p.Value.votes;
                  int newSeats = p.Value.seats;
                  if (choice.votes != newVotes || choice.votes2 != newSeats) {
                    dbCommand.CommandText = "UPDATE elc_choice SET votes=@votes, votes2=@votes2, votesPercent=@votesPercent WHERE ID=@id";
                    dbCommand.Parameters.Clear();
                    dbCommand.Parameters.AddWithValue("@votes", newVotes);
                    dbCommand.Parameters.AddWithValue("@votes2", p.Value.seats);
                    dbCommand.Parameters.AddWithValue("@votesPercent", p.Value.votesPercent);
                    dbCommand.Parameters.AddWithValue("@id", choice.id);
                    dbCommand.ExecuteNonQuery();
                  }
                }
              }
            }
          }
          else {
            // When no contest exists yet, positions is the number of parties known for the
            // municipality. If the polling place maps to an Area, that area's name must resolve in
            // currentAreaIDs or nothing is inserted; if it has no mapping, areaID stays 0.
            int areaID = 0, positions = muniPartyIDs[muniID].Count;
            if (valgstedMuniAreaIDs[muniID].ContainsKey(valgstedID)) {
              Area a = valgstedMuniAreaIDs[muniID][valgstedID];
              if (currentAreaIDs.TryGetValue(a.name, out areaID) == false)
                return;
            }
            // The new contest gets datafeedChar 'p', which puts it into the party map the next
            // time the region worker loads contests; pollsTotal is fixed at 100.
            dbCommand.CommandText  = "INSERT INTO elc_contest (pollsTotal, pollsReported, positions, datafeedID, eventID, officeID, areaID, datafeedChar, votes, votesPrevious, votesPercent, votesPercentPrevious) ";
            dbCommand.CommandText += "VALUES (100, @pollsReported, @positions, @datafeedID, @eventID, @officeID, @areaID, 'p', @votes, @votesPrevious, @votesPercent, @votesPercentPrevious)";
            dbCommand.Parameters.Clear();
            dbCommand.Parameters.AddWithValue("@pollsReported", pollsReported);
            dbCommand.Parameters.AddWithValue("@positions", positions);
            dbCommand.Parameters.AddWithValue("@datafeedID", valgstedID);
            dbCommand.Parameters.AddWithValue("@eventID", eventID);
            dbCommand.Parameters.AddWithValue("@officeID", officePartiID);
            dbCommand.Parameters.AddWithValue("@areaID", areaID);
            dbCommand.Parameters.AddWithValue("@votes", votes);
            dbCommand.Parameters.AddWithValue("@votesPrevious", votesPrevious);
            dbCommand.Parameters.AddWithValue("@votesPercent", votesPercent);
            dbCommand.Parameters.AddWithValue("@votesPercentPrevious", votesPercentPrevious);
            dbCommand.ExecuteNonQuery();
            // The new row's id links the choices inserted below to this contest.
            contestID = (int)dbCommand.LastInsertedId;

            foreach (KeyValuePair<int, PartySummary> p in parties) {
              // A party gets a choice only if a candidate id exists for it in
              // currentMuniSummaryCandidateIDs. It must also be either absent from the
              // municipality's known parties or present in currentPartyIDs. Seats go into votes2
              // and votes2Previous.
              if (!muniPartyIDs[muniID].ContainsKey(p.Value.id) || currentPartyIDs[muniID].ContainsKey(p.Value.id)) {
                int candidateID = 0;
                if (currentMuniSummaryCandidateIDs[muniID].TryGetValue(p.Value.id, out candidateID)) {
                  dbCommand.CommandText = "INSERT INTO elc_choice (votes, votesPrevious, votes2, votes2Previous, datafeedID, contestID, candidateID, votesPercent, votesPercentPrevious) ";
                  dbCommand.CommandText += "VALUES (@votes, @votesPrevious, @votes2, @votes2Previous, @datafeedID, @contestID, @candidateID, @votesPercent, @votesPercentPrevious)";
                  dbCommand.Parameters.Clear();
                  dbCommand.Parameters.AddWithValue("@votes", p.Value.votes);
                  dbCommand.Parameters.AddWithValue("@votesPrevious", p.Value.votesPrevious);
                  dbCommand.Parameters.AddWithValue("@votes2", p.Value.seats);
                  dbCommand.Parameters.AddWithValue("@votes2Previous", p.Value.seatsPrevious);
                  dbCommand.Parameters.AddWithValue("@datafeedID", p.Key);
                  dbCommand.Parameters.AddWithValue("@contestID", contestID);
                  dbCommand.Parameters.AddWithValue("@candidateID", candidateID);
                  dbCommand.Parameters.AddWithValue("@votesPercent", p.Value.votesPercent);
                  dbCommand.Parameters.AddWithValue("@votesPercentPrevious", p.Value.votesPercentPrevious);
                  dbCommand.ExecuteNonQuery();
                }
              }
            }
          }
          tr.Commit();
        }
      }
      catch (Exception e) {
        // Database errors are logged with the same prefix as feed errors, and by this point the
        // transaction has already been discarded.
        ErrorLog.Log(ErrorLogType.TotalError, instanceName + ": UpdateMuniValgstederEvent(): " + e.Message);
        return;
      }
    }

    // UI EVENTS
    private void buttonReadNow_Click(object sender, EventArgs e) {
      // The pages take the value readingFeed had before the toggle. Starting a read (false before)
      // disables the setup pages, and stopping re-enables them.
      radPageElection.Enabled = radPageDatafeed.Enabled = radPageSetup.Enabled = radPageFilters.Enabled = radPageKommuner.Enabled = radPageParti.Enabled = readingFeed;

      readingFeed = !readingFeed;
      // The agent status timer runs only while reading, and a heartbeat reports the new state
      // straight away.
      timerUpdateAgentStatus.Enabled = readingFeed;
      if (readingFeed)
        agentStatus.HeartBeat(true, "Reader Active", 2);
      else
        agentStatus.HeartBeat(true, "Reader Inactive", 2);
      // On stop, if the worker is still busy, cancellation is requested and the button is disabled
      // so it cannot be pressed again while cancellation is pending.
      if (readingFeed == false) {
        Cursor = Cursors.WaitCursor;
        radButtonReadNow.Text = "Start Reading Feed";
        if (bgWorkerDatafeed.IsBusy) {
          bgWorkerDatafeed.CancelAsync();
          radButtonReadNow.Enabled = false;
        }
        return;
      }
      radButtonReadNow.Text = "Stop Reading Feed";
      // These are the region names whose flag is set, and they are passed to the worker as its
      // argument.
      HashSet<string> optionsFilters = new HashSet<string>();
      if (Hovedstaden)
        optionsFilters.Add("Hovedstaden");
      if (Midtjylland)
        optionsFilters.Add("Midtjylland");
      if (Nordjylland)
        optionsFilters.Add("Nordjylland");
      if (Sjælland)
        optionsFilters.Add("Sjælland");
      if (Syddanmark)
        optionsFilters.Add("Syddanmark");

      // The filters are rebuilt from scratch on every start, one set per region, from the first
      // cell of each grid row. Null or empty cells are skipped, and the HashSet drops duplicates.
      filters.Clear();
      filters.Add("Hovedstaden", new HashSet<string>());
      filters.Add("Midtjylland", new HashSet<string>());
      filters.Add("Nordjylland", new HashSet<string>());
      filters.Add("Sjælland", new HashSet<string>());
      filters.Add("Syddanmark", new HashSet<string>());
      for (int i = 0; i < radGridHovedstaden.Rows.Count; i++) {
        string v = (string)radGridHovedstaden.Rows[i].Cells[0].Value;
        if (v != null && v.Length > 0)
          filters["Hovedstaden"].Add(v);
      }
      for (int i = 0; i < radGridMidtjylland.Rows.Count; i++) {
        string v = (string)radGridMidtjylland.Rows[i].Cells[0].Value;
        if (v != null && v.Length > 0)
          filters["Midtjylland"].Add(v);
      }
      for (int i = 0; i < radGridNordjylland.Rows.Count; i++) {
        string v = (string)radGridNordjylland.Rows[i].Cells[0].Value;
        if (v != null && v.Length > 0)
          filters["Nordjylland"].Add(v);
      }
      for (int i = 0; i < radGridSjælland.Rows.Count; i++) {
        string v = (string)radGridSjælland.Rows[i].Cells[0].Value;
        if (v != null && v.Length > 0)
          filters["Sjælland"].Add(v);
      }
      for (int i = 0; i < radGridSyddanmark.Rows.Count; i++) {
        string v = (string)radGridSyddanmark.Rows[i].Cells[0].Value;
        if (v != null && v.Length > 0)
          filters["Syddanmark"].Add(v);
      }
      // BackgroundWorker refuses a second start while busy, so the previous run must have
      // finished.
      bgWorkerDatafeed.RunWorkerAsync(optionsFilters);
    }

    /// <summary>
    /// Runs database setup and the connection attempt on the worker thread, and the result is
    /// checked in RunWorkerCompleted.
    /// </summary>
    private void bgWorkerLoading_DoWork(object sender, DoWorkEventArgs e) {
      DBInitGUI();
      DBConnectGUI();
    }

    private void bgWorkerLoading_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
      // An open connection counts as success: the status shows connected and the test connection
      // is closed again. Otherwise the status shows failure.
      if (dbConnGUI.State == ConnectionState.Open) {
        ToggleDBStatus(true);
        DBDisconnectGUI();
        return;
      }
      ToggleDBStatus(false);
    }

    private void textBoxInstance_TextChanged(object sender, EventArgs e) {
      // The instance name also becomes the window title and prefixes every error log line written
      // here.
      instanceName = this.Text = textBoxInstance.Text;
    }

    /// <summary>
    /// Reads database settings through FlowConnect from the entered URL. DBLocation and DBName must
    /// both be non-empty and DBPort must parse as a number; only then are the MySQL fields filled
    /// and the connection test button clicked.
    /// </summary>
    private void radButtonGetDBInfo_Click(object sender, EventArgs e) {
      if (textBoxFlowURL.Text.Length == 0) {
        MessageBox.Show("Please enter a Flow URL");
        return;
      }

      flowURL = textBoxFlowURL.Text;
      FlowConnect fc = new FlowConnect(flowURL);
      if (fc != null) {
        ICollection<FlowPreferenceItem> flowPreferenceItems = fc.GetPreferences();
        string DBLocation = flowPreferenceItems.GetValue("DBLocation");
        string DBName = flowPreferenceItems.GetValue("DBName");
        int DBPort = 3306;
        string DBPortString = flowPreferenceItems.GetValue("DBPort");
        if ((DBLocation.Length > 0) && (DBName.Length > 0) && (int.TryParse(DBPortString, out DBPort))) {
          textBoxMysqlServer.Text = DBLocation;
          textBoxMysqlDatabase.Text = DBName;
          // Setting these controls fires their change handlers, which copy the values into the
          // connection fields unless ignoreEvents is set.
          numericUpDownMySQLPort.Value = DBPort;
          radButtonTestDBConnect.PerformClick();
        }
        else {
          MessageBox.Show("Couldn't get attributes from that url");
        }
      }
      else
        MessageBox.Show("Couldn't get attributes from that url");
    }

    private void comboBoxContentGroup_SelectedIndexChanged(object sender, EventArgs e) {
      contentGroup = comboBoxContentGroup.Text;
      // If the selected group is not in contentGroups, TryGetValue sets hubID to its type's
      // default value.
      contentGroups.TryGetValue(contentGroup, out hubID);
    }

    /// <summary>
    /// Each change handler from here on copies its control's value into the matching field, except
    /// while ignoreEvents is set, so the field keeps its value during those updates.
    /// </summary>
    void textBoxMysqlServer_TextChanged(object sender, EventArgs e) {
      if (ignoreEvents == false)
        MySQLServer = textBoxMysqlServer.Text;
    }

    void textBoxMysqlDatabase_TextChanged(object sender, EventArgs e) {
      if (ignoreEvents == false)
        DatabaseName = textBoxMysqlDatabase.Text;
    }

    void textBoxMysqlUserid_TextChanged(object sender, EventArgs e) {
      if (ignoreEvents == false)
        MySQLUserid = textBoxMysqlUserid.Text;
    }

    void textBoxMysqlPassword_TextChanged(object sender, EventArgs e) {
      if (ignoreEvents == false)
        MySQLPassword = textBoxMysqlPassword.Text;
    }

    /// <summary>
    /// Runs the same connect test as the loading worker, and its completion handler reports the
    /// result the same way.
    /// </summary>
    private void bgWorkerTestDatabase_DoWork(object sender, DoWorkEventArgs e) {
      DBInitGUI();
      DBConnectGUI();
    }

    private void bgWorkerTestDatabase_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
      if (dbConnGUI.State == ConnectionState.Open) {
        ToggleDBStatus(true);
        DBDisconnectGUI();
      }
      else
        ToggleDBStatus(false);
    }

    private void numericUpDownMySQLPort_ValueChanged(object sender, EventArgs e) {
      if (ignoreEvents == false)
        MySQLPort = (int)numericUpDownMySQLPort.Value;
    }

    private void textBoxFeedURL_TextChanged(object sender, EventArgs e) {
      if (ignoreEvents == false)
        feedURL = textBoxFeedURL.Text;
    }

    private void textBoxRegionKey_TextChanged(object sender, EventArgs e) {
      if (ignoreEvents == false)
        regionKey = textBoxRegionKey.Text;
    }

    private void checkBoxNordjylland_CheckedChanged(object sender, EventArgs e) {
      if (ignoreEvents == false)
        Nordjylland = checkBoxNordjylland.Checked;
    }

    private void checkBoxMidtjylland_CheckedChanged(object sender, EventArgs e) {
      if (ignoreEvents == false)
        Midtjylland = checkBoxMidtjylland.Checked;
    }

    private void checkBoxSyddanmark_CheckedChanged(object sender, EventArgs e) {
      if (ignoreEvents == false)
        Syddanmark = checkBoxSyddanmark.Checked;
    }

    private void checkBoxSjælland_CheckedChanged(object sender, EventArgs e) {
      if (ignoreEvents == false)
        Sjælland = checkBoxSjælland.Checked;
    }

    private void checkBoxHovedstaden_CheckedChanged(object sender, EventArgs e) {
      if (ignoreEvents == false)
        Hovedstaden = checkBoxHovedstaden.Checked;
    }

    private void textBoxMuniKey_TextChanged(object sender, EventArgs e) {
      if (ignoreEvents == false)
        muniKey = textBoxMuniKey.Text;
    }

    private void dateTimePickerElectionDate_ValueChanged(object sender, EventArgs e) {
      if (ignoreEvents == false)
        electionDate = dateTimePickerElectionDate.Value;
    }

    private void textBoxRegionEvent_TextChanged(object sender, EventArgs e) {
      if (ignoreEvents == false)
        regionEvent = textBoxRegionEvent.Text;
    }

    private void textBoxMuniEvent_TextChanged(object sender, EventArgs e) {
      if (ignoreEvents == false)
        muniEvent = textBoxMuniEvent.Text;
    }

    private void textBoxRegionValgstederEvent_TextChanged(object sender, EventArgs e) {
      if (ignoreEvents == false)
        regionValgstederEvent = textBoxRegionValgstederEvent.Text;
    }

    private void textBoxMuniValgstederEvent_TextChanged(object sender, EventArgs e) {
      if (ignoreEvents == false)
        muniValgstederEvent = textBoxMuniValgstederEvent.Text;
    }

    private void checkBoxUpdateRegionEvent_CheckedChanged(object sender, EventArgs e) {
      if (ignoreEvents == false)
        updateRegionEvent = checkBoxUpdateRegionEvent.Checked;
    }

    private void checkBoxUpdateMuniEvent_CheckedChanged(object sender, EventArgs e) {
      if (ignoreEvents == false)
        updateMuniEvent = checkBoxUpdateMuniEvent.Checked;
    }

    private void checkBoxUpdateRegionValgstederEvent_CheckedChanged(object sender, EventArgs e) {
      if (ignoreEvents == false)
        updateRegionValgstederEvent = checkBoxUpdateRegionValgstederEvent.Checked;
    }

    /// <summary>
    /// Runs the background loop for region results. It builds its own connection from the current
    /// fields, resolves the event id once, and repeats passes until cancellation. It returns at
    /// once if regionEvent is not a known event.
    /// </summary>
    private void bgWorkerRegionEvent_DoWork(object sender, DoWorkEventArgs e) {
      int totalSleep = 60; // seconds
      // These are the region names chosen by the caller, and only areas with these names are
      // updated.
      HashSet<string> optionsFilters = (HashSet<string>)e.Argument;

      string connectionString = string.Format("data source={0};user id={1};password={2};database={3};port={4};Connect Timeout=30;" +
                                              "Default Command Timeout=60;CharSet=utf8mb4",
                                              MySQLServer, MySQLUserid, MySQLPassword, DatabaseName, MySQLPort);
      using (MySqlConnection dbConn = new MySqlConnection(connectionString)) {
        dbConn.Open();
        int eventID = 0;
        using (MySqlCommand dbCommand = new MySqlCommand()) {
          dbCommand.CommandType = CommandType.Text;
          dbCommand.Connection = dbConn;

          if (currentEventIDs.TryGetValue(regionEvent, out eventID) == false)
            return;

          // Each iteration waits one second. While updateRegionEvent is off or regionKey is empty,
          // nothing else happens, so the loop only polls the flags.
          while (bgWorkerRegionEvent.CancellationPending == false) {
            Thread.Sleep(1000);
            try {
              // A connection that dropped in an earlier pass is opened again.
              if (dbConn.State != ConnectionState.Open)
                dbConn.Open();
              if (updateRegionEvent && (regionKey.Length > 0)) {
                Dictionary<int, Contest> datafeedIDContestIDs = new Dictionary<int, Contest>();
                Dictionary<int, Contest> datafeedIDPartyContestIDs = new Dictionary<int, Contest>();
                // Loads every choice of the event whose contest and choice both have a datafeedID,
                // one row per choice, joined with its contest.
                dbCommand.CommandText = "SELECT CHOICE.ID, CHOICE.datafeedID, CHOICE.votes, CHOICE.elected, " +
                                        "CONTEST.ID, CONTEST.datafeedID, CONTEST.pollsReported, CONTEST.datafeedChar, CONTEST.manual, " +
                                        "CHOICE.votes2, CONTEST.votes, CONTEST.votesPrevious, CONTEST.votesPercent, CONTEST.votesPercentPrevious " +
                                        "FROM elc_choice CHOICE JOIN elc_contest CONTEST ON CONTEST.ID = CHOICE.contestID " +
                                        "WHERE CONTEST.eventID=@eventID AND CONTEST.datafeedID IS NOT NULL AND CHOICE.datafeedID IS NOT NULL";
                dbCommand.Parameters.Clear();
                dbCommand.Parameters.AddWithValue("@eventID", eventID);
                using (MySqlDataReader dbReader = dbCommand.ExecuteReader()) {
                  while (dbReader.Read()) {
                    // A new Contest is built for every row, but only the first row for a given
                    // contest datafeedID is stored. Later rows just add their choice, so the
                    // contest-level figures come from that first row.
                    Contest c = new Contest();
                    Choice choice = new Choice();
                    choice.id = dbReader.GetInt32(0);
                    int choiceDatafeedID = dbReader.GetInt32(1);
                    choice.votes = dbReader.GetInt32(2);
                    choice.elected = dbReader.GetBoolean(3);
                    c.id = dbReader.GetInt32(4);
                    int datafeedID = dbReader.GetInt32(5);
                    c.pollsReported = dbReader.GetInt32(6);
                    c.manual = dbReader.GetBoolean(8);
                    if (!dbReader.IsDBNull(9))
                      choice.votes2 = dbReader.GetInt32(9);
                    // A NULL datafeedChar marks a regular contest. Any value, such as the 'p'
                    // written by UpdateMuniValgstederEvent, marks a party contest. If a choice
                    // datafeedID repeats within a contest, the first one is kept.
                    if (dbReader.IsDBNull(7)) {
                      if (datafeedIDContestIDs.ContainsKey(datafeedID) == false)
                        datafeedIDContestIDs.Add(datafeedID, c);
                      if (datafeedIDContestIDs[datafeedID].choices.ContainsKey(choiceDatafeedID) == false)
                        datafeedIDContestIDs[datafeedID].choices.Add(choiceDatafeedID, choice);
                    }
                    else {
                      if (datafeedIDPartyContestIDs.ContainsKey(datafeedID) == false)
                        datafeedIDPartyContestIDs.Add(datafeedID, c);
                      if (datafeedIDPartyContestIDs[datafeedID].choices.ContainsKey(choiceDatafeedID) == false)
                        datafeedIDPartyContestIDs[datafeedID].choices.Add(choiceDatafeedID, choice);
                    }
                    // These fields are set after the Add, and for a first row they still reach the
                    // stored contest because the dictionary holds the same object.
                    if (!dbReader.IsDBNull(10))
                      c.votes = dbReader.GetInt32(10);
                    if (!dbReader.IsDBNull(11))
                      c.votesPrevious = dbReader.GetInt32(11);
                    if (!dbReader.IsDBNull(12))
                      c.votesPercent = dbReader.GetDouble(12);
                    if (!dbReader.IsDBNull(13))
                      c.votesPercentPrevious = dbReader.GetDouble(13);
                  }
                }
                // Areas are updated one at a time, with a cancellation check after each, so a stop
                // takes effect before the next area.
                foreach (Area a in areas.Values) {
                  if (optionsFilters.Contains(a.name)) {
                    int areaID = areas[a.name].id;
                    UpdateRegionEvent(dbConn, dbCommand, areaID, eventID, datafeedIDContestIDs, datafeedIDPartyContestIDs);
                    if (bgWorkerRegionEvent.CancellationPending) {
                      dbConn.Close();
                      return;
                    }
                  }
                }
                // Waits totalSleep seconds in one-second steps, so a pass starts about every 61
                // seconds plus work time, and cancellation is noticed within a second.
                for (int sleep = 0; sleep < totalSleep; sleep++) {
                  if (bgWorkerRegionEvent.CancellationPending) {
                    dbConn.Close();
                    return;
                  }
                  System.Threading.Thread.Sleep(1000);
                }
              }
            }
            catch (Exception x) {
              // Errors in a pass are logged and the loop carries on, and the next pass reopens the
              // connection if it has closed.
              ErrorLog.Log(ErrorLogType.TotalError, instanceName + ": bgWorkerRegionEvent_DoWork(): " + x.Message);
              continue;
            }
          }
        }
        dbConn.Close();
      }
    }

  }
}
