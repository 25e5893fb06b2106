/*
 * Checks that FormMain's controls, its Settings method and its GetInstance method all agree on an
 * Instance, and that closing asks for confirmation first. Sample gives the fields values that are
 * not their defaults, and AssertSame compares every public field of Instance by reflection, so a
 * field added to Instance is checked with no change to these tests. One test goes from control
 * edits to GetInstance, another from Settings (called before the form is shown) to GetInstance.
 * The closing test answers the confirmation box and then closes for good.
 */
using System;
using System.Windows.Forms;
using ReaderUtils;
using Xunit;

namespace dummyReader.Tests
{
    /// <summary>The settings reach the reader's fields, Settings/GetInstance and closing.</summary>
    public class SettingsTests : IDisposable
    {
        private FormMain form;

        public SettingsTests()
        {
            Db.Reset();
        }

        public void Dispose()
        {
            Forms.Close(form);
        }

        /// <summary>
        /// The region flags and the update flags mix true and false, so a checkbox tied to the
        /// wrong field shows up as a mismatch.
        /// </summary>
        private static Instance Sample()
        {
            return new Instance
            {
                name = "Night", MySQLServer = "localhost", MySQLUserid = "Updater", MySQLPassword = "CHANGE_ME",
                MySQLPort = 3306, DatabaseName = "superticker", flowURL = "localhost:9/flow", contentGroup = "Sport",
                feedURL = "http://localhost:9", regionKey = "rv2021", muniKey = "kv2021", electionDate = new DateTime(2021, 11, 16),
                Hovedstaden = true, Midtjylland = false, Nordjylland = true, Sjælland = false, Syddanmark = true,
                regionEvent = "RV", muniEvent = "KV", regionValgstederEvent = "RV steder", muniValgstederEvent = "KV steder",
                updateRegionEvent = false, updateMuniEvent = true, updateRegionValgstederEvent = true, updateMuniValgstederEvent = false,
                filters = "Hovedstaden\tKøbenhavn\nSyddanmark\tOdense"
            };
        }

        /// <summary>
        /// Equals compares the boxed values, so strings, numbers and the DateTime are compared by
        /// value; the failure message names the field and the value that was actually read.
        /// </summary>
        private static void AssertSame(Instance expected, Instance actual)
        {
            foreach (var field in typeof(Instance).GetFields())
            {
                Assert.True(Equals(field.GetValue(expected), field.GetValue(actual)), field.Name + ": " + field.GetValue(actual));
            }
        }

        [Fact]
        public void EditingTheControlsReachesTheReadersFields()
        {
            form = Forms.Open();
            Instance expected = Sample();
            // No control is set for flowURL or filters, so the expected values are the ones
            // GetInstance yields on its own: this URL and an empty filter string.
            expected.flowURL = "localhost/chameleon";
            expected.filters = string.Empty;

            Ui.Run(() =>
            {
                Ui.Field<TextBox>(form, "textBoxMysqlServer").Text = expected.MySQLServer;
                Ui.Field<TextBox>(form, "textBoxMysqlDatabase").Text = expected.DatabaseName;
                Ui.Field<TextBox>(form, "textBoxMysqlUserid").Text = expected.MySQLUserid;
                Ui.Field<TextBox>(form, "textBoxMysqlPassword").Text = expected.MySQLPassword;
                Ui.Field<NumericUpDown>(form, "numericUpDownMySQLPort").Value = expected.MySQLPort;
                Ui.Field<TextBox>(form, "textBoxFeedURL").Text = expected.feedURL;
                Ui.Field<TextBox>(form, "textBoxRegionKey").Text = expected.regionKey;
                Ui.Field<TextBox>(form, "textBoxMuniKey").Text = expected.muniKey;
                Ui.Field<DateTimePicker>(form, "dateTimePickerElectionDate").Value = expected.electionDate;
                // Each region name is both the checkbox suffix and the Instance field name, so one
                // loop sets every box from its field.
                foreach (string region in new[] { "Hovedstaden", "Midtjylland", "Nordjylland", "Sjælland", "Syddanmark" })
                {
                    Ui.Field<CheckBox>(form, "checkBox" + region).Checked = (bool)typeof(Instance).GetField(region).GetValue(expected);
                }
                Ui.Field<TextBox>(form, "textBoxRegionEvent").Text = expected.regionEvent;
                Ui.Field<TextBox>(form, "textBoxMuniEvent").Text = expected.muniEvent;
                Ui.Field<TextBox>(form, "textBoxRegionValgstederEvent").Text = expected.regionValgstederEvent;
                Ui.Field<TextBox>(form, "textBoxMuniValgstederEvent").Text = expected.muniValgstederEvent;
                Ui.Field<CheckBox>(form, "checkBoxUpdateRegionEvent").Checked = expected.updateRegionEvent;
                Ui.Field<CheckBox>(form, "checkBoxUpdateMuniEvent").Checked = expected.updateMuniEvent;
                Ui.Field<CheckBox>(form, "checkBoxUpdateRegionValgstederEvent").Checked = expected.updateRegionValgstederEvent;
                Ui.Field<CheckBox>(form, "checkBoxUpdateMuniValgstederEvent").Checked = expected.updateMuniValgstederEvent;
                Ui.Field<ComboBox>(form, "comboBoxContentGroup").Text = expected.contentGroup;
                // The instance name is set last; the form's caption is expected to follow it.
                Ui.Field<TextBox>(form, "textBoxInstance").Text = expected.name;
            });

            AssertSame(expected, Ui.Run(() => form.GetInstance()));
            // The form's private hubID is read by reflection and is expected to be 1 after these
            // edits.
            Assert.Equal(1, Ui.Field<int?>(form, "hubID"));
            Assert.Equal("Night", Ui.Run(() => form.Text));

            // A new test of the connection keeps the chosen content group.
            Ui.Click(form, "radButtonTestDBConnect");
            // Ui.Click only posts the click, so the test thread is free to wait for the result box
            // and answer it.
            Assert.Equal("Successful connection to database.", Ui.AnswerMessageBox());
            // Testing the connection again refills the content groups but keeps "Sport" chosen.
            Assert.Equal("Sport", Ui.Run(() => form.GetInstance().contentGroup));
        }

        [Fact]
        public void SettingsBeforeShowingComeBackFromGetInstance()
        {
            Instance saved = Sample();
            // Built directly instead of through Forms.Open, so Settings can be applied before the
            // form is shown.
            form = Ui.Run(() => new FormMain());
            Ui.Run(() => form.Settings(saved));
            Forms.Show(form);

            // Every field from Sample, flowURL and filters included, survives Settings, showing
            // and GetInstance.
            AssertSame(saved, Ui.Run(() => form.GetInstance()));
            Assert.Equal("Night", Ui.Run(() => form.Text));
            Assert.Equal("Night", Ui.Run(() => Ui.Field<TextBox>(form, "textBoxInstance").Text));
        }

        [Fact]
        public void ClosingAsksAndNoKeepsTheWindow()
        {
            form = Forms.Open();

            // Posted, not run: Close opens a modal question, and a blocking Run would not return
            // until that box was answered.
            Ui.Post(() => form.Close());

            // Answering No cancels the close, so the form stays visible.
            Assert.Equal("Are you sure you want to delete this instance?", Ui.AnswerMessageBox(DialogResult.No));
            Assert.True(Ui.Run(() => form.Visible));
            // With Globals.exit set, Close is expected to finish without asking, because Run would
            // otherwise wait on an open box; the form ends up disposed.
            Globals.exit = true;
            Ui.Run(() => form.Close());
            Assert.True(Ui.Run(() => form.IsDisposed));
        }
    }
}
