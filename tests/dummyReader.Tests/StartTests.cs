/*
 * Tests FormMain's start-up state, its database connection test and what closing writes to the
 * database. The constructor resets the database and points ErrorLog at LogFile, so the
 * wrong-password test can read what was logged. Each test opens its own form, and Dispose closes
 * it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BLSoft;
using ReaderUtils;
using Telerik.WinControls.UI;
using Xunit;

namespace dummyReader.Tests
{
    /// <summary>Start, the database checks and closing.</summary>
    public class StartTests : IDisposable
    {
        /// <summary>
        /// Read back by the wrong-password test.
        /// </summary>
        private const string LogFile = "TV2LocalElectionsReader.log";
        private FormMain form;

        public StartTests()
        {
            Db.Reset();
            ErrorLog.Init(LogFile, "--- test");
        }

        public void Dispose()
        {
            Forms.Close(form);
        }

        [Fact]
        public void StartOpensMinimizedAndTheLoadingCheckConnects()
        {
            // The constructor's true argument makes the form start minimized; this form is never
            // shown.
            Assert.Equal(FormWindowState.Minimized, Ui.Run(() => new FormMain(true).WindowState));

            form = Forms.Open();

            Assert.Equal(7, Ui.Run(() => Ui.Field<RadPageView>(form, "radPageViewMain").TabPages.Count));
            Assert.True(Ui.Run(() => Ui.Field<RadButton>(form, "radButtonReadNow").Enabled));
            Assert.NotNull(Ui.Run(() => Ui.Field<PictureBox>(form, "pictureBoxDBStatus").Image));
            // With no hub rows added, the content groups are these three.
            Assert.Equal(new[] { "Global", "Sport", "News" }, Ui.Run(() => Ui.Field<ComboBox>(form, "comboBoxContentGroup").Items.Cast<string>().ToArray()));
        }

        [Fact]
        public void TestConnectionRegistersTheSourceAndListsTheHubs()
        {
            form = Forms.Open();
            // Emptied so that the click must register the source itself.
            Db.Execute("TRUNCATE TABLE elc_source");
            // One extra hub, so the content-group list grows from three entries to four.
            Db.Execute("INSERT INTO sr_users_hub (hub_name) VALUES ('Weather')");

            Ui.Click(form, "radButtonTestDBConnect");

            Assert.Equal("Successful connection to database.", Ui.AnswerMessageBox());
            Assert.Equal("SELDENOR", Db.Scalar("SELECT name FROM elc_source"));
            Assert.Equal(4, Ui.Run(() => Ui.Field<ComboBox>(form, "comboBoxContentGroup").Items.Count));

            // A second test finds the source it registered.
            Ui.Click(form, "radButtonTestDBConnect");
            Assert.Equal("Successful connection to database.", Ui.AnswerMessageBox());
            // The second click finds the existing source and leaves one row, not two.
            Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM elc_source"));
        }

        [Fact]
        public void TestConnectionWithAWrongPasswordFailsAndLogs()
        {
            form = Forms.Open();
            Ui.Run(() => Ui.Field<TextBox>(form, "textBoxMysqlPassword").Text = "wrong");

            Ui.Click(form, "radButtonTestDBConnect");

            Assert.Equal("Could not connect to database.", Ui.AnswerMessageBox());
            Assert.Contains("Error connecting to the database", File.ReadAllText(LogFile));
            // After a failed connection the read button is disabled.
            Assert.False(Ui.Run(() => Ui.Field<RadButton>(form, "radButtonReadNow").Enabled));
        }

        [Fact]
        public void ClosingLeavesTheHeartbeatClosed()
        {
            form = Forms.Open();
            // Set so that closing goes through without the confirmation box.
            Globals.exit = true;

            Ui.Run(() => form.Close());

            Assert.Equal("Application Closed", Db.Scalar("SELECT status FROM agent_status"));
        }
    }
}
