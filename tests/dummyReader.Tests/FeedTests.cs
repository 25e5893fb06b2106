using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Telerik.WinControls.UI;
using Xunit;

namespace dummyReader.Tests
{
    /// <summary>Reading the feed from the feed and Flow stand-in (stubs/FeedServer).</summary>
    public class FeedTests : IDisposable
    {
        /// <summary>
        /// The pages that are disabled while the reader runs (radPageSetup is checked that way
        /// after start); PagesEnabled needs every one enabled again.
        /// </summary>
        private static readonly string[] LockedPages = { "radPageElection", "radPageDatafeed", "radPageSetup", "radPageFilters", "radPageKommuner", "radPageParti" };
        /// <summary>
        /// A per-test copy, so that EditResults never changes the files under "data".
        /// </summary>
        private readonly string data = Path.Combine(Path.GetTempPath(), "feed-" + Guid.NewGuid());
        private readonly HttpListener feed;
        private readonly int port;
        private FormMain form;

        public FeedTests()
        {
            Db.Reset();
            Directory.CreateDirectory(data);
            foreach (string file in Directory.GetFiles("data"))
            {
                File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
            }
            // Binding port 0 lets the system pick a free port, which is read and released for the
            // server to take.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            feed = FeedServer.Server.Start(port, data);
        }

        /// <summary>
        /// The form is closed first, which cancels and waits for the reader before its feed and
        /// files go away.
        /// </summary>
        public void Dispose()
        {
            Forms.Close(form);
            feed.Stop();
            Directory.Delete(data, true);
        }

        private bool PagesEnabled()
        {
            return Ui.Run(() => Array.TrueForAll(LockedPages, page => Ui.Field<RadPageViewPage>(form, page).Enabled));
        }

        /// <summary>Changes the results of one area in an election key's data file.</summary>
        private void EditResults(string key, int area, Action<JObject> change)
        {
            string file = Path.Combine(data, key + ".json");
            JObject election = JObject.Parse(File.ReadAllText(file));
            // Results are keyed by the area id as a string, for example "1084".
            change((JObject)election["results"][area.ToString()]);
            File.WriteAllText(file, election.ToString());
        }

        /// <summary>
        /// Because of the LEFT JOIN a contest counts once per choice, or once if it has none: a
        /// contest with three choices gives 3, and a missing contest gives 0.
        /// </summary>
        private static string Count(string eventName, string where)
        {
            return "SELECT COUNT(*) FROM elc_contest k JOIN elc_event e ON e.ID=k.eventID LEFT JOIN elc_choice c ON c.contestID=k.ID WHERE e.name='" + eventName + "' AND " + where;
        }

        /// <summary>
        /// Selects one column of one choice, found by the feed ids of its contest and of the
        /// choice.
        /// </summary>
        private static string Choice(string eventName, int contest, string column, int choice)
        {
            return "SELECT c." + column + " FROM elc_choice c JOIN elc_contest k ON k.ID=c.contestID JOIN elc_event e ON e.ID=k.eventID WHERE e.name='" + eventName + "' AND k.datafeedID=" + contest + " AND c.datafeedID=" + choice;
        }

        [Fact]
        public void ReadingLoadsTheFeedAndThePollersKeepItCurrentUntilStopped()
        {
            form = Forms.Open();
            // Two regions are read, both polling-station events are turned on, events go to the
            // Sport group and the municipality filter keeps only Frederiksberg in Hovedstaden.
            Ui.Run(() =>
            {
                Ui.Field<TextBox>(form, "textBoxFeedURL").Text = "http://localhost:" + port;
                Ui.Field<CheckBox>(form, "checkBoxHovedstaden").Checked = true;
                Ui.Field<CheckBox>(form, "checkBoxSjælland").Checked = true;
                Ui.Field<CheckBox>(form, "checkBoxUpdateRegionValgstederEvent").Checked = true;
                Ui.Field<CheckBox>(form, "checkBoxUpdateMuniValgstederEvent").Checked = true;
                Ui.Field<ComboBox>(form, "comboBoxContentGroup").Text = "Sport";
                Ui.Field<RadGridView>(form, "radGridHovedstaden").Rows.Add("Frederiksberg");
            });

            Ui.Click(form, "radButtonReadNow");

            Assert.Equal("Stop Reading Feed", Ui.Run(() => Ui.Field<RadButton>(form, "radButtonReadNow").Text));
            Assert.False(Ui.Run(() => Ui.Field<RadPageViewPage>(form, "radPageSetup").Enabled));
            // Four events: the region and municipality elections and their two polling-station
            // events.
            Db.WaitFor("SELECT COUNT(*) FROM elc_event WHERE hubID=1", 4L);
            Db.WaitFor("SELECT COUNT(*) FROM elc_candidate", 22L);
            Assert.Equal(13L, Db.Scalar("SELECT COUNT(*) FROM elc_party"));
            Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM elc_candidate WHERE firstName='' AND lastName='Radikale Venstre' AND datafeedChar='rv2017'"));
            // A name of several words puts the first word in firstName and the rest in lastName;
            // the single word "Mogens" goes to lastName with an empty firstName.
            Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM elc_candidate WHERE firstName='Anne' AND lastName='Marie Hansen'"));
            Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM elc_candidate WHERE firstName='' AND lastName='Mogens'"));
            // The region, the filtered municipality and two polling stations are all stored as
            // areas.
            Assert.Equal(4L, Db.Scalar("SELECT COUNT(*) FROM elc_area WHERE name IN ('Hovedstaden', 'Frederiksberg', 'Østerbro Skole', 'Københavns Rådhus')"));
            Assert.Equal("Reader Active", Db.Scalar("SELECT status FROM agent_status"));

            // The region poller: a candidate contest and a party contest, with their choices.
            Db.WaitFor(Count("Regionsrådsvalg 2017", "k.datafeedID=1084 AND k.datafeedChar IS NULL"), 3L);
            // datafeedChar 'p' marks a party contest; a NULL datafeedChar marks the candidate
            // contest.
            Db.WaitFor(Count("Regionsrådsvalg 2017", "k.datafeedID=1084 AND k.datafeedChar='p'"), 3L);
            // Sjælland has no candidates yet: only its party contest.
            Db.WaitFor(Count("Regionsrådsvalg 2017", "k.datafeedID=1085 AND k.datafeedChar='p'"), 2L);
            // A count of 0 means no candidate contest row exists at all, since any contest counts
            // at least once.
            Assert.Equal(0L, Db.Scalar(Count("Regionsrådsvalg 2017", "k.datafeedID=1085 AND k.datafeedChar IS NULL")));
            // The municipality poller, limited by the filter to Frederiksberg.
            Db.WaitFor(Count("Kommunalvalg 2017", "k.datafeedID=147"), 4L);
            // Municipality 101 is outside the filter and gets no contest.
            Assert.Equal(0L, Db.Scalar(Count("Kommunalvalg 2017", "k.datafeedID=101")));
            // The polling-station pollers.
            Db.WaitFor(Count("Regionsrådsvalg 2017 med Valgsteder", "k.datafeedID IN (9001, 9002)"), 4L);
            // Each region's pass sends its own municipalities once, Sjælland's (Køge last) unfiltered.
            string muniStations = "FROM elc_contest k JOIN elc_event e ON e.ID=k.eventID WHERE e.name='Kommunalvalg 2017 med Valgsteder'";
            Db.WaitFor("SELECT COUNT(*) " + muniStations + " AND k.datafeedID=9105", 1L);
            // COUNT(*) minus COUNT(DISTINCT) is 0 only when no polling-station contest was stored
            // twice.
            Assert.Equal(0L, Db.Scalar("SELECT COUNT(*) - COUNT(DISTINCT k.datafeedID) " + muniStations));
            Assert.Equal(2L, Db.Scalar(Count("Kommunalvalg 2017 med Valgsteder", "k.datafeedID=9103")));
            Assert.Equal(0L, Db.Scalar(Count("Kommunalvalg 2017 med Valgsteder", "k.datafeedID IN (9101, 9102)")));

            // New results reach the next pass, also over connections the server dropped; a contest
            // flagged manual is left as it is.
            foreach (string id in ((string)Db.Scalar("SELECT GROUP_CONCAT(ID) FROM information_schema.PROCESSLIST WHERE USER='Updater' AND ID<>CONNECTION_ID()")).Split(','))
            {
                Db.Execute("KILL " + id);
            }
            // The candidate contest of municipality 147 is flagged manual before its feed results
            // change.
            Db.Execute("UPDATE elc_contest SET manual=1 WHERE datafeedID=147 AND datafeedChar IS NULL");
            EditResults("rv2017", 1084, results =>
            {
                results["kandidat"][1]["votesGiven"] = 15000;
                results["kandidat"][1]["elected"] = true;
                results["parti"][1]["seats"] = 15;
            });
            EditResults("kv2017", 147, results =>
            {
                results["kandidat"][1]["votesGiven"] = 5000;
                results["parti"][0]["votesGiven"] = 19000;
            });
            // Up to 90 seconds, as the reader first meets the dropped connections; the values here
            // are ints, unlike the long counts.
            Db.WaitFor(Choice("Regionsrådsvalg 2017", 1084, "votes", 5002), 15000, 90);
            Assert.Equal(true, Db.Scalar(Choice("Regionsrådsvalg 2017", 1084, "elected", 5002)));
            // In a party contest votes2 holds the seats, here the 15 set in the edit.
            Assert.Equal(15, Db.Scalar(Choice("Regionsrådsvalg 2017", 1084, "votes2", 2)));
            Db.WaitFor(Choice("Kommunalvalg 2017", 147, "votes", 1), 19000, 30);
            // The manual candidate contest is expected to keep choice 6004 at 3000 votes although
            // the feed now gives 5000 for a candidate.
            Assert.Equal(3000, Db.Scalar(Choice("Kommunalvalg 2017", 147, "votes", 6004)));

            Ui.Click(form, "radButtonReadNow");

            // The button is enabled again once the reader has stopped.
            Ui.WaitFor(() => Ui.Field<RadButton>(form, "radButtonReadNow").Enabled);
            Assert.Equal("Start Reading Feed", Ui.Run(() => Ui.Field<RadButton>(form, "radButtonReadNow").Text));
            Assert.True(PagesEnabled());
            Assert.Equal("Reader Inactive", Db.Scalar("SELECT status FROM agent_status"));
            // One row: the heartbeat updates the module's row in place rather than adding one.
            Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM agent_status"));
            Assert.False(Ui.Run(() => Ui.Field<System.ComponentModel.BackgroundWorker>(form, "bgWorkerValgstederMuniEvent").IsBusy));
        }

        [Fact]
        public void AFeedThatAnswersNothingStopsTheReaderAndUnlocksThePages()
        {
            form = Forms.Open();
            Ui.Run(() =>
            {
                // Nothing listens on port 1, so every feed request fails.
                Ui.Field<TextBox>(form, "textBoxFeedURL").Text = "http://localhost:1";
                Ui.Field<CheckBox>(form, "checkBoxHovedstaden").Checked = true;
            });

            Ui.Click(form, "radButtonReadNow");

            Assert.Equal("The feed has stopped: Failure while initializing data or reading feed data", Ui.AnswerMessageBox());
            Assert.True(PagesEnabled());
            // The heartbeat timer is off after the failure.
            Assert.False(Ui.Run(() => Ui.Field<Timer>(form, "timerUpdateAgentStatus").Enabled));
            Assert.Equal("Start Reading Feed", Ui.Run(() => Ui.Field<RadButton>(form, "radButtonReadNow").Text));
            Assert.Equal("Reader Inactive", Db.Scalar("SELECT status FROM agent_status"));
        }

        [Fact]
        public void GetDatabasesInfoFillsTheSettingsFromFlow()
        {
            form = Forms.Open();
            Ui.Run(() =>
            {
                // A value Flow does not give, so the check below shows that the server name came
                // from flow.json.
                Ui.Field<TextBox>(form, "textBoxMysqlServer").Text = "elsewhere";
                Ui.Field<TextBox>(form, "textBoxFlowURL").Text = "localhost:" + port + "/chameleon";
            });

            Ui.Click(form, "radButtonGetDBInfo");

            Assert.Equal("Successful connection to database.", Ui.AnswerMessageBox());
            Assert.Equal("localhost", Ui.Run(() => Ui.Field<TextBox>(form, "textBoxMysqlServer").Text));
            Assert.Equal("superticker", Ui.Run(() => Ui.Field<TextBox>(form, "textBoxMysqlDatabase").Text));

            Ui.Run(() => Ui.Field<TextBox>(form, "textBoxFlowURL").Text = "");
            Ui.Click(form, "radButtonGetDBInfo");
            Assert.Equal("Please enter a Flow URL", Ui.AnswerMessageBox());

            // Nothing answers on port 1, so no preferences arrive and the form reports it.
            Ui.Run(() => Ui.Field<TextBox>(form, "textBoxFlowURL").Text = "localhost:1/chameleon");
            Ui.Click(form, "radButtonGetDBInfo");
            Assert.Equal("Couldn't get attributes from that url", Ui.AnswerMessageBox());
        }
    }
}
