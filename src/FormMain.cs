/*
 * Holds the settings of one election-feed reader instance, shows them in a tabbed form, tests the
 * MySQL connection and runs the feed readers on background workers. Settings copies an Instance
 * into the fields, FormMain_Load then pushes those fields into the controls, and GetInstance reads
 * the fields and the filter grids back out. A successful Test Connection calls ToggleDBStatus,
 * which creates the agent status, looks up the data source and hub list, and enables Start. The
 * datafeed worker runs the initial load, starts up to four event workers with the same filter set,
 * and waits for all of them to stop once cancelled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using RestSharp;
using ReaderUtils;
using BLSoft;

namespace dummyReader
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Format string for DateTime.ToString that gives MySQL DATETIME text, e.g. 21 November
        /// 2017 at midnight becomes "2017-11-21 00:00:00".
        /// </summary>
        private const string MYSQL_DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Composite format strings; each takes two arguments, and the ones containing {2} also
        /// take a third.
        /// </summary>
        private const string URL_REGIONS = "{0}/v1/elections/proxy/{1}/resultat/region";
        private const string URL_MUNIS = "{0}/v1/elections/proxy/{1}/kommune";
        private const string URL_MUNIS_RESULTS = "{0}/v1/elections/proxy/{1}/resultat/kommune";
        private const string URL_VALGSTEDER = "{0}/v1/elections/proxy/{1}/region/{2}/valgsted";
        private const string URL_MUNI_VALGSTEDER = "{0}/v1/elections/proxy/{1}/kommune/{2}/valgsted";
        private const string URL_PARTIES_REGIONS = "{0}/v1/elections/proxy/{1}/region/{2}/parti";
        private const string URL_PARTIES_MUNIS = "{0}/v1/elections/proxy/{1}/kommune/{2}/parti";
        private const string URL_CANDIDATES = "{0}/v1/elections/proxy/{1}/kandidat";
        private const string URL_REGION_CANDIDATE_RESULTS = "{0}/v1/elections/proxy/{1}/resultat/region/{2}/kandidat";
        private const string URL_REGION_SUMMARY_RESULTS = "{0}/v1/elections/proxy/{1}/resultat/region/{2}";
        private const string URL_REGION_PARTI_RESULTS = "{0}/v1/elections/proxy/{1}/resultat/region/{2}/parti";
        private const string URL_MUNI_CANDIDATE_RESULTS = "{0}/v1/elections/proxy/{1}/resultat/kommune/{2}/kandidat";
        private const string URL_MUNI_SUMMARY_RESULTS = "{0}/v1/elections/proxy/{1}/resultat/kommune/{2}";
        private const string URL_MUNI_PARTI_RESULTS = "{0}/v1/elections/proxy/{1}/resultat/kommune/{2}/parti";
        private const string URL_VALGSTEDER_SUMMARY_RESULTS = "{0}/v1/elections/proxy/{1}/resultat/valgsted/{2}";
        private const string URL_VALGSTEDER_PARTI_RESULTS = "{0}/v1/elections/proxy/{1}/resultat/valgsted/{2}/parti";

        private const string OFFICE = "Councillor";
        private const string OFFICE_PARTI = "Parti";

        /// <summary>
        /// Maps each content group name shown in the combo box to its hub ID; "Global" maps to
        /// null, and ToggleDBStatus rebuilds the map each time a connection succeeds.
        /// </summary>
        private Dictionary<string, int?> contentGroups = new Dictionary<string, int?>();
        private string contentGroup = "Global";
        /* From instance data */
        private bool ignoreEvents;
        private string _instanceName = string.Empty;
        /// <summary>
        /// Every get and set goes through locker, the same lock object used across the form.
        /// </summary>
        private string instanceName
        {
            get
            {
                lock (locker)
                {
                    return _instanceName;
                }
            }
            set
            {
                lock (locker)
                {
                    _instanceName = value;
                }
            }
        }
        /// <summary>
        /// Created only in ToggleDBStatus(true), so it stays null until a connection test has
        /// succeeded.
        /// </summary>
        private AgentStatus agentStatus;
        private int? hubID = null;
        private DateTime electionDate = new DateTime(2017, 11, 21);

        /* From default data : These get overridden by instance data*/
        private string feedURL = "https://public.feed.example";
        private bool updateRegionEvent = true;
        private bool updateMuniEvent = true;
        private string regionValgstederEvent = "Regionsrådsvalg 2017 med Valgsteder";
        private string muniValgstederEvent = "Kommunalvalg 2017 med Valgsteder";
        private string regionEvent = "Regionsrådsvalg 2017";
        private string muniEvent = "Kommunalvalg 2017";
        private string regionKey = "rv2017";
        private string muniKey = "kv2017";
        private bool updateRegionValgstederEvent = false;
        private bool updateMuniValgstederEvent = false;
        private bool Hovedstaden = false;
        private bool Midtjylland = false;
        private bool Nordjylland = false;
        private bool Sjælland = false;
        private bool Syddanmark = false;

        /* From setup data, always the same */
        private string MySQLServer = "localhost";
        private string MySQLUserid = "Updater";
        private string MySQLPassword = "CHANGE_ME";
        private string DatabaseName = "superticker";
        private int MySQLPort = 3306;
        private string flowURL = "localhost/chameleon";

        #region Database declarations

        /// <summary>
        /// True only after the last ToggleDBStatus call was given true; it decides whether closing
        /// sends a final heartbeat.
        /// </summary>
        private bool dbOK;
        /// <summary>
        /// Replaced with a new connection in DBInitGUI; the command below is reused and rebound to
        /// whichever connection is current.
        /// </summary>
        private MySqlConnection dbConnGUI;
        private MySqlCommand dbCommandGUI;

        #endregion

        private readonly object locker = new object();
        /// <summary>
        /// Written by the datafeed worker thread and read in its completion handler; an empty
        /// string means the run did not fail.
        /// </summary>
        private string errMsg = String.Empty;

        /* For datafeeds : */
        private int dataSourceID;
        private int electionTypeID;
        private int officeID;
        private int officePartiID;
        private Dictionary<int, Dictionary<int, Party>> partyIDs = new Dictionary<int, Dictionary<int, Party>>();
        private Dictionary<int, Dictionary<int, Party>> muniPartyIDs = new Dictionary<int, Dictionary<int, Party>>();
        private Dictionary<string, Area> areas = new Dictionary<string, Area>();
        private Dictionary<string, int> muniAreas = new Dictionary<string, int>();
        private Dictionary<int, Area> areaIDs = new Dictionary<int, Area>();
        private Dictionary<int, Dictionary<int, Area>> valgstedAreaIDs = new Dictionary<int, Dictionary<int, Area>>();
        private Dictionary<int, Dictionary<int, Area>> muniAreaIDs = new Dictionary<int, Dictionary<int, Area>>();
        private Dictionary<int, Dictionary<int, Area>> valgstedMuniAreaIDs = new Dictionary<int, Dictionary<int, Area>>();
        private Dictionary<int, Dictionary<int, Candidate>> candidateIDs = new Dictionary<int, Dictionary<int, Candidate>>();
        private Dictionary<int, Candidate> allCandidateIDs = new Dictionary<int, Candidate>();
        private Dictionary<int, Dictionary<int, Dictionary<int, Candidate>>> muniCandidateIDs = new Dictionary<int, Dictionary<int, Dictionary<int, Candidate>>>();
        private Dictionary<int, Dictionary<int, Candidate>> regionMuniCandidateIDs = new Dictionary<int, Dictionary<int, Candidate>>();
        private Dictionary<int, Candidate> allMuniCandidateIDs = new Dictionary<int, Candidate>();
        private Dictionary<int, int> muniRegionIDs = new Dictionary<int, int>();
        private bool readingFeed;
        private Dictionary<string, int> currentEventIDs = new Dictionary<string, int>();
        private Dictionary<string, int> currentAreaIDs = new Dictionary<string, int>();
        private Dictionary<int, Dictionary<int, int>> currentPartyIDs = new Dictionary<int, Dictionary<int, int>>();
        private Dictionary<int, int> currentCandidateIDs = new Dictionary<int, int>();
        private Dictionary<int, int> currentMuniCandidateIDs = new Dictionary<int, int>();
        private Dictionary<int, Dictionary<int, int>> currentSummaryCandidateIDs = new Dictionary<int, Dictionary<int, int>>();
        private Dictionary<int, Dictionary<int, int>> currentMuniSummaryCandidateIDs = new Dictionary<int, Dictionary<int, int>>();
        private Dictionary<int, HashSet<int>> muniFilters = new Dictionary<int, HashSet<int>>();
        private Dictionary<string, HashSet<string>> filters = new Dictionary<string, HashSet<string>>();

        /// <summary>
        /// InitializeComponent must run before anything touches the controls, including Settings,
        /// which adds rows to the filter grids.
        /// </summary>
        public FormMain()
        {
            InitializeComponent();
        }

        /// <summary>With startMinimized the window opens minimized.</summary>
        public FormMain(bool startMinimized) : this()
        {
            // The constructor chains to this(), so the controls exist before the window state is
            // set.
            if (startMinimized)
            {
                WindowState = FormWindowState.Minimized;
            }
        }

        #region Form Methods

        private void FormMain_Load(object sender, EventArgs e)
        {

            // Each assignment below raises the TextChanged, CheckedChanged or ValueChanged handler
            // wired in InitializeComponent, so ignoreEvents stays true until all of them are done.
            ignoreEvents = true;

            /* Default Settings values */
            textBoxMysqlServer.Text = MySQLServer;
            textBoxMysqlDatabase.Text = DatabaseName;
            textBoxMysqlUserid.Text = MySQLUserid;
            textBoxMysqlPassword.Text = MySQLPassword;
            // The control accepts 1000 to 32767, so a stored port outside that range makes this
            // assignment throw ArgumentOutOfRangeException.
            numericUpDownMySQLPort.Value = MySQLPort;
            textBoxFeedURL.Text = feedURL;
            textBoxRegionKey.Text = regionKey;
            textBoxMuniKey.Text = muniKey;
            dateTimePickerElectionDate.Value = electionDate;
            checkBoxHovedstaden.Checked = Hovedstaden;
            checkBoxMidtjylland.Checked = Midtjylland;
            checkBoxNordjylland.Checked = Nordjylland;
            checkBoxSjælland.Checked = Sjælland;
            checkBoxSyddanmark.Checked = Syddanmark;
            textBoxRegionEvent.Text = regionEvent;
            textBoxMuniEvent.Text = muniEvent;
            textBoxRegionValgstederEvent.Text = regionValgstederEvent;
            textBoxMuniValgstederEvent.Text = muniValgstederEvent;
            checkBoxUpdateRegionEvent.Checked = updateRegionEvent;
            checkBoxUpdateMuniEvent.Checked = updateMuniEvent;
            checkBoxUpdateRegionValgstederEvent.Checked = updateRegionValgstederEvent;
            checkBoxUpdateMuniValgstederEvent.Checked = updateMuniValgstederEvent;

            ignoreEvents = false;

            // Placeholder objects so that dbCommandGUI exists before DBInitGUI sets its
            // connection; the real connection string is built only on Test Connection.
            dbConnGUI = new MySqlConnection();
            dbCommandGUI = new MySqlCommand();

            /* Setup variables */
            textBoxFlowURL.Text = flowURL;

            UpdatePartiColourGrid();
            UpdateKommunerGrid();

            // Starts the loading worker as the last step, after the controls and both grids are
            // filled.
            bgWorkerLoading.RunWorkerAsync();
        }

        /* The instance can be deleted if the user confirms it. */
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // When Globals.exit is set, the form closes without asking.
            if (Globals.exit)
            {
                return;
            }
            // Answering No cancels the close, so the window and its instance stay open.
            if (MessageBox.Show("Are you sure you want to delete this instance?", "Delete Instance", MessageBoxButtons.YesNo) == DialogResult.No)
            {
                e.Cancel = true;
            }
        }

        private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // agentStatus exists only after a successful connection, so the closing heartbeat is
            // sent only then.
            if (dbOK)
            {
                agentStatus.HeartBeat(false, "Application Closed", 0);
            }
        }

        /// <summary>
        /// Reads the fields, not the controls, so values typed into the MySQL boxes appear here
        /// only after Test Connection has copied them; filters is rebuilt from the five grids on
        /// each call.
        /// </summary>
        public Instance GetInstance()
        {
            return new Instance
            {
                name = instanceName,
                MySQLServer = MySQLServer,
                MySQLUserid = MySQLUserid,
                MySQLPassword = MySQLPassword,
                MySQLPort = MySQLPort,
                DatabaseName = DatabaseName,
                flowURL = flowURL,
                contentGroup = contentGroup,
                feedURL = feedURL,
                regionKey = regionKey,
                muniKey = muniKey,
                electionDate = electionDate,
                Hovedstaden = Hovedstaden,
                Midtjylland = Midtjylland,
                Nordjylland = Nordjylland,
                Sjælland = Sjælland,
                Syddanmark = Syddanmark,
                regionEvent = regionEvent,
                muniEvent = muniEvent,
                regionValgstederEvent = regionValgstederEvent,
                muniValgstederEvent = muniValgstederEvent,
                updateRegionEvent = updateRegionEvent,
                updateMuniEvent = updateMuniEvent,
                updateRegionValgstederEvent = updateRegionValgstederEvent,
                updateMuniValgstederEvent = updateMuniValgstederEvent,
                filters = GetFilters()
            };
        }

        /// <summary>
        /// Only the window caption, the instance box and the filter grids change here; every other
        /// value reaches its control in FormMain_Load, so this must run before the form loads for
        /// those controls to show it.
        /// </summary>
        public void Settings(Instance instance)
        {
            // Goes through the instance setter, which updates the caption, the read-only box and
            // the locked instanceName together.
            this.instance = instance.name;
            MySQLServer = instance.MySQLServer;
            MySQLUserid = instance.MySQLUserid;
            MySQLPassword = instance.MySQLPassword;
            MySQLPort = instance.MySQLPort;
            DatabaseName = instance.DatabaseName;
            flowURL = instance.flowURL;
            contentGroup = instance.contentGroup;
            feedURL = instance.feedURL;
            regionKey = instance.regionKey;
            muniKey = instance.muniKey;
            electionDate = instance.electionDate;
            Hovedstaden = instance.Hovedstaden;
            Midtjylland = instance.Midtjylland;
            Nordjylland = instance.Nordjylland;
            Sjælland = instance.Sjælland;
            Syddanmark = instance.Syddanmark;
            regionEvent = instance.regionEvent;
            muniEvent = instance.muniEvent;
            regionValgstederEvent = instance.regionValgstederEvent;
            muniValgstederEvent = instance.muniValgstederEvent;
            updateRegionEvent = instance.updateRegionEvent;
            updateMuniEvent = instance.updateMuniEvent;
            updateRegionValgstederEvent = instance.updateRegionValgstederEvent;
            updateMuniValgstederEvent = instance.updateMuniValgstederEvent;
            // Filter rows are appended to the grids, so calling Settings twice adds each filter
            // twice.
            UpdateFilters(instance.filters);
        }

        /// <summary>
        /// Builds one "Region&lt;TAB&gt;id" line per non-empty first cell in each region grid, in
        /// the fixed order Hovedstaden, Midtjylland, Nordjylland, Sjælland, Syddanmark;
        /// UpdateFilters reads the same format back.
        /// </summary>
        private string GetFilters()
        {
            string filters = string.Empty;

            for (int i = 0; i < radGridHovedstaden.Rows.Count; i++)
            {
                string id = (string)radGridHovedstaden.Rows[i].Cells[0].Value;
                // Empty and null cells, such as the grid's blank new row, are skipped so they
                // never become filter lines.
                if (id != null && id.Length > 0)
                {
                    filters += "Hovedstaden" + "\t" + id + "\n";
                }
            }

            for (int i = 0; i < radGridMidtjylland.Rows.Count; i++)
            {
                string id = (string)radGridMidtjylland.Rows[i].Cells[0].Value;
                if (id != null && id.Length > 0)
                {
                    filters += "Midtjylland" + "\t" + id + "\n";
                }
            }

            for (int i = 0; i < radGridNordjylland.Rows.Count; i++)
            {
                string id = (string)radGridNordjylland.Rows[i].Cells[0].Value;
                if (id != null && id.Length > 0)
                {
                    filters += "Nordjylland" + "\t" + id + "\n";
                }
            }
            for (int i = 0; i < radGridSjælland.Rows.Count; i++)
            {
                string id = (string)radGridSjælland.Rows[i].Cells[0].Value;
                if (id != null && id.Length > 0)
                {
                    filters += "Sjælland" + "\t" + id + "\n";
                }
            }
            for (int i = 0; i < radGridSyddanmark.Rows.Count; i++)
            {
                string id = (string)radGridSyddanmark.Rows[i].Cells[0].Value;
                if (id != null && id.Length > 0)
                {
                    filters += "Syddanmark" + "\t" + id + "\n";
                }
            }

            // Trim drops the final newline, e.g. rows "101" in Hovedstaden and "851" in
            // Nordjylland give "Hovedstaden\t101\nNordjylland\t851"; with no rows the result is
            // empty.
            return filters.Trim();
        }

        /// <summary>
        /// filters must not be null; an empty string yields one empty line, which has one part and
        /// is skipped.
        /// </summary>
        private void UpdateFilters(string filters)
        {
            foreach (string line in filters.Split('\n'))
            {
                string[] parts = line.Split('\t');
                // A line with no tab, or with a tab inside the id, does not split into exactly two
                // parts and is dropped.
                if (parts.Length != 2)
                {
                    continue;
                }
                // Region names are matched exactly and case-sensitively; a line with any other
                // name is ignored without error.
                switch (parts[0])
                {
                    case "Hovedstaden":
                        radGridHovedstaden.Rows.Add(new object[] { parts[1] });
                        break;
                    case "Midtjylland":
                        radGridMidtjylland.Rows.Add(new object[] { parts[1] });
                        break;
                    case "Nordjylland":
                        radGridNordjylland.Rows.Add(new object[] { parts[1] });
                        break;
                    case "Sjælland":
                        radGridSjælland.Rows.Add(new object[] { parts[1] });
                        break;
                    case "Syddanmark":
                        radGridSyddanmark.Rows.Add(new object[] { parts[1] });
                        break;
                }
            }
        }

        /// <summary>
        /// Reads "name&lt;TAB&gt;colour" lines from parti.txt in the current working directory; a
        /// missing file leaves the grid empty.
        /// </summary>
        private void UpdatePartiColourGrid()
        {
            try
            {
                if (System.IO.File.Exists("parti.txt"))
                {
                    foreach (string line in System.IO.File.ReadAllLines("parti.txt"))
                    {
                        string[] parts = line.Split('\t');
                        // Lines that do not split into exactly two fields are skipped.
                        if (parts.Length == 2)
                        {
                            radGridParti.Rows.Add(new object[] { parts[0], parts[1] });
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Same format and error handling as the party grid, with "kommune&lt;TAB&gt;region" lines
        /// from kommuner.txt.
        /// </summary>
        private void UpdateKommunerGrid()
        {
            try
            {
                if (System.IO.File.Exists("kommuner.txt"))
                {
                    foreach (string line in System.IO.File.ReadAllLines("kommuner.txt"))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length == 2)
                        {
                            radGridMunis.Rows.Add(new object[] { parts[0], parts[1] });
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Write-only; the chained assignment makes the caption, the read-only box and instanceName
        /// hold the same text.
        /// </summary>
        public string instance
        {
            set
            {
                string caption = this.Text = value;
                textBoxInstance.Text = caption;
                instanceName = caption;
            }
        }
        #endregion

        #region Database Methods for GUI

        /// <summary>
        /// Builds the connection string from the current fields with a 30 second connect timeout, a
        /// 60 second default command timeout and utf8mb4 text.
        /// </summary>
        private void DBInitGUI()
        {
            /* Initialize the GUI database connection */
            string connectionString = String.Format("data source={0};user id={1};password={2};database={3};port={4};Connect Timeout=30;Default Command Timeout=60;CharSet=utf8mb4", MySQLServer, MySQLUserid, MySQLPassword, DatabaseName, MySQLPort);

            // Each call creates a new connection, so the settings in effect at the last call are
            // the ones used.
            dbConnGUI = new MySqlConnection(connectionString);
            dbCommandGUI.CommandType = CommandType.Text;
            dbCommandGUI.Connection = dbConnGUI;
        }

        /* Connect to the database and test the actual connection for the GUI portion */
        private bool DBConnectGUI()
        {
            /* Try to open a database connection */
            try
            {
                // Opens only when not already open, so calling this twice in a row does not fail.
                if (dbConnGUI.State != ConnectionState.Open)
                {
                    dbConnGUI.Open();
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged under the instance name and reported as false instead of
                // being thrown.
                ErrorLog.Log(ErrorLogType.library, instanceName + ": " + "Error connecting to the database: " + ex.Message);
                return false;
            }

            /* Setup successful GUI database connection */
            return true;
        }

        /* Close the GUI database connection */
        public bool DBDisconnectGUI()
        {
            /* Try to close an open database connection */
            try
            {
                // Failures are logged and return false; the connection object itself is kept for
                // the next open.
                dbConnGUI.Close();
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.library, instanceName + ": " + "Error disconnecting to the database: " + ex.Message);
                return false;
            }

            /* Close successful GUI database connection */
            return true;
        }


        /* Update the GUI based on the connection status */
        private void ToggleDBStatus(bool ok)
        {
            // dbOK is set first so the Enabled lines at the end follow it even on the failure
            // path.
            dbOK = ok;

            /* Set for agent status */

            if (ok)
            {
                // Built from the MySQL fields as they stand now, replacing any earlier status
                // object.
                agentStatus = new AgentStatus(MySQLServer, MySQLPort, DatabaseName, MySQLUserid, MySQLPassword);
                agentStatus.ModuleName = "Elections";
                pictureBoxDBStatus.Image = imageListStatus.Images[0];
                // Reset to 0 so a failed lookup below leaves 0 rather than the value from an
                // earlier connection.
                dataSourceID = 0;
                try
                {
                    SourceTracking tracking = new SourceTracking(dbConnGUI, "");
                    // Errors from the source lookup are only logged; the connection still counts
                    // as good.
                    dataSourceID = tracking.GetSourceId(
                        "SELDENOR",
                        "SELDENOR",
                        SourceTracking.SourceType.API,
                        "https://broadcaster.example/",
                        null
                    );
                }
                catch (Exception ex)
                {
                    ErrorLog.Log(ErrorLogType.library, instanceName + ": " + ex.Message);
                }
                // The list is cleared and refilled so repeated successful tests do not stack
                // entries; "Global" is always first with no hub ID.
                comboBoxContentGroup.Items.Clear();
                contentGroups.Clear();
                comboBoxContentGroup.Items.Add("Global");
                contentGroups.Add("Global", null);
                // This query runs on dbConnGUI, so the connection must still be open; the test
                // handler disconnects only after this method returns.
                dbCommandGUI.CommandText = "SELECT ID, hub_name FROM sr_users_hub";
                using (MySqlDataReader r = dbCommandGUI.ExecuteReader())
                {
                    while (r.Read())
                    {
                        string name = r.GetString(1);
                        // Dictionary.Add throws ArgumentException if two hubs share a name, and an
                        // exception here skips the Enabled lines below.
                        contentGroups.Add(name, r.GetInt32(0));
                        comboBoxContentGroup.Items.Add(name);
                    }
                }
                // In a drop-down list, setting Text selects the matching item; if the saved group
                // is not in the list, nothing is selected and the code falls back to "Global".
                comboBoxContentGroup.Text = contentGroup;
                if (comboBoxContentGroup.SelectedIndex < 0)
                {
                    comboBoxContentGroup.Text = "Global";
                }
            }
            else
            {
                pictureBoxDBStatus.Image = imageListStatus.Images[1];
            }

            // The content group box and Start button are enabled only while dbOK is true; Start is
            // disabled in the designer until then.
            comboBoxContentGroup.Enabled = dbOK;
            radButtonReadNow.Enabled = dbOK;
        }

        #endregion

        #region GUI Methods

        private void buttonTestDBConnect_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            /* First check the settings */
            MySQLServer = textBoxMysqlServer.Text;
            // Controls are copied into the fields first because DBInitGUI and ToggleDBStatus read
            // the fields, not the text boxes.
            DatabaseName = textBoxMysqlDatabase.Text;
            MySQLUserid = textBoxMysqlUserid.Text;
            MySQLPassword = textBoxMysqlPassword.Text;
            // NumericUpDown holds a decimal; its range 1000 to 32767 always fits in int.
            MySQLPort = (int)numericUpDownMySQLPort.Value;

            /* Construct the GUI database connection */
            DBInitGUI();

            /* Try connecting to the database */
            if (!DBConnectGUI())
            {
                // On failure the red image is shown and Start stays disabled.
                ToggleDBStatus(false);
                MessageBox.Show("Could not connect to database.");
            }
            else
            {
                ToggleDBStatus(true);
                MessageBox.Show("Successful connection to database.");
                /* Disconnect from the database inorder to be fresh for our reader process when we start that */
                DBDisconnectGUI();
            }
            // Reached only if ToggleDBStatus did not throw; otherwise the wait cursor stays.
            Cursor = Cursors.Default;
        }

        private void pageViewMain_ItemSelected(object sender, EventArgs e)
        {
        }

        #endregion

        private void backgroundWorkerDatafeed_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread once the datafeed DoWork has returned, including after every
            // event worker has stopped.
            Cursor = Cursors.Default;
            radButtonReadNow.Enabled = true;
            // Only a failed run undoes Start here: the pages, the heartbeat and the button caption.
            // A user-requested stop leaves that work to whoever cancelled the worker.
            if (errMsg.Length > 0)
            {
                radPageElection.Enabled = radPageDatafeed.Enabled = radPageSetup.Enabled = radPageFilters.Enabled = radPageKommuner.Enabled = radPageParti.Enabled = true;
                readingFeed = false;
                timerUpdateAgentStatus.Enabled = false;
                // agentStatus is set because Start can only be enabled after a successful
                // connection test created it.
                agentStatus.HeartBeat(true, "Reader Inactive", 2);
                radButtonReadNow.Text = "Start Reading Feed";
                radButtonReadNow.Enabled = true;
                MessageBox.Show("The feed has stopped: " + errMsg);
            }
        }

        private void backgroundWorkerDatafeed_DoWork(object sender, DoWorkEventArgs e)
        {
            // The caller must pass a HashSet<string>; any other argument type throws
            // InvalidCastException on this worker thread.
            HashSet<string> filters = (HashSet<string>)e.Argument;
            // Cleared at the start of each run so a failure from the previous run does not show
            // again on completion.
            errMsg = String.Empty;
            /* Initial load of all data, then start the event readers and wait until canceled */
            if (!ReadCacheData(filters))
            {
                // Returning here skips the event workers entirely, and the non-empty errMsg makes
                // the completion handler reset the pages and the Start button.
                errMsg = "Failure while initializing data or reading feed data";
                return;
            }
            // A stop requested during the initial load ends the run before any event worker
            // starts.
            if (bgWorkerDatafeed.CancellationPending)
            {
                return;
            }
            // Each event worker starts only if it is not already running, its update flag is on
            // and the matching key is non-empty; both region workers use regionKey and both
            // municipality workers use muniKey.
            if (!bgWorkerRegionEvent.IsBusy && updateRegionEvent && regionKey.Length > 0)
            {
                // All four workers receive the same HashSet instance.
                bgWorkerRegionEvent.RunWorkerAsync(filters);
            }
            if (!bgWorkerMuniEvent.IsBusy && updateMuniEvent && muniKey.Length > 0)
            {
                bgWorkerMuniEvent.RunWorkerAsync(filters);
            }
            if (!bgWorkerValgstederRegionEvent.IsBusy && updateRegionValgstederEvent && regionKey.Length > 0)
            {
                bgWorkerValgstederRegionEvent.RunWorkerAsync(filters);
            }
            if (!bgWorkerValgstederMuniEvent.IsBusy && updateMuniValgstederEvent && muniKey.Length > 0)
            {
                bgWorkerValgstederMuniEvent.RunWorkerAsync(filters);
            }
            // This thread does no work itself; it checks for cancellation every 500 ms so it can
            // stop the event workers.
            while (!bgWorkerDatafeed.CancellationPending)
            {
                Thread.Sleep(500);
            }

            /* Abort all workers in process */
            if (bgWorkerRegionEvent.IsBusy)
            {
                bgWorkerRegionEvent.CancelAsync();
            }
            if (bgWorkerMuniEvent.IsBusy)
            {
                bgWorkerMuniEvent.CancelAsync();
            }
            if (bgWorkerValgstederRegionEvent.IsBusy)
            {
                bgWorkerValgstederRegionEvent.CancelAsync();
            }
            if (bgWorkerValgstederMuniEvent.IsBusy)
            {
                bgWorkerValgstederMuniEvent.CancelAsync();
            }
            // Polling every 100 ms until all four are idle means this worker, and so its
            // completion handler, ends only after every event worker has finished.
            while (bgWorkerRegionEvent.IsBusy || bgWorkerMuniEvent.IsBusy || bgWorkerValgstederRegionEvent.IsBusy || bgWorkerValgstederMuniEvent.IsBusy)
            {
                Thread.Sleep(100);
            }
        }
    }
}
