/*
 * Tests the party and municipality pages of FormMain against elc_party, elc_candidate and the
 * tab-separated files parti.txt and kommuner.txt. The constructor seeds the database, each test
 * writes whichever file it needs before opening the form, and Dispose deletes both files so the
 * next test starts without them. Buttons are clicked through Ui.Click, which only posts the click.
 * An empty Ui.Run after it returns once the UI thread has worked through the posted click, and
 * only then are the database rows checked.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Xunit;

namespace dummyReader.Tests
{
    /// <summary>The Party and Kommuner pages, fed from parti.txt and kommuner.txt.</summary>
    public class PartyTests : IDisposable
    {
        /// <summary>
        /// Assigned by each test, then closed in Dispose.
        /// </summary>
        private FormMain form;

        public PartyTests()
        {
            Db.Reset();
            // Two rows share the name 'Venstre' under different datafeedIDs, so the colour test
            // can show that one file line colours both.
            Db.Execute("INSERT INTO elc_party (name, datafeedID) VALUES ('Venstre', 1), ('Venstre', 2), ('Radikale', 3)");
            // The candidate with an empty first name is the one the rename test expects to follow
            // the party's new name; the other candidate must keep the old one.
            Db.Execute("INSERT INTO elc_candidate (firstName, lastName) VALUES ('', 'Radikale'), ('Anne', 'Radikale')");
        }

        public void Dispose()
        {
            Forms.Close(form);
            File.Delete("parti.txt");
            File.Delete("kommuner.txt");
        }

        /// <summary>
        /// Counts on the UI thread the rows whose first cell holds a value, so rows with a null
        /// first cell do not add to the count.
        /// </summary>
        private int FilledRows(string grid)
        {
            return Ui.Run(() =>
            {
                int count = 0;
                foreach (DataGridViewRow row in Ui.Field<RadGridView>(form, grid).Rows)
                {
                    count += row.Cells[0].Value == null ? 0 : 1;
                }
                return count;
            });
        }

        [Fact]
        public void UpdatePartyColoursColoursEveryPartyOfThatName()
        {
            // Each line is a party name and a colour, separated by a tab.
            File.WriteAllLines("parti.txt", new[] { "Venstre\t#0000FF", "Radikale\t#FF00FF" });
            form = Forms.Open();

            Ui.Click(form, "radButtonUpdatePartiColours");
            Ui.Run(() => { });

            // One filled row for each file line, although elc_party holds three rows.
            Assert.Equal(2, FilledRows("radGridParti"));
            // Both 'Venstre' rows take the colour from the file's single 'Venstre' line.
            Assert.Equal(2L, Db.Scalar("SELECT COUNT(*) FROM elc_party WHERE name='Venstre' AND color='#0000FF'"));
            Assert.Equal("#FF00FF", Db.Scalar("SELECT color FROM elc_party WHERE name='Radikale'"));
        }

        [Fact]
        public void KommunerListsItsFileAndThePartyGridStaysEmptyWithoutOne()
        {
            File.WriteAllLines("kommuner.txt", new[] { "København\tHovedstaden", "Aarhus\tMidtjylland", "Odense\tSyddanmark" });
            form = Forms.Open();

            Assert.Equal(3, FilledRows("radGridMunis"));
            // Without parti.txt the party grid has no filled rows.
            Assert.Equal(0, FilledRows("radGridParti"));
        }

        [Fact]
        public void UpdatePartyNameRenamesTheSelectedPartyAndItsSummaryCandidate()
        {
            File.WriteAllLines("parti.txt", new[] { "Venstre\t#0000FF", "Radikale\t#FF00FF" });
            form = Forms.Open();
            Ui.Run(() =>
            {
                RadGridView grid = Ui.Field<RadGridView>(form, "radGridParti");
                // The grid's parent is the tab page, which is brought to the front before a cell
                // is chosen.
                Ui.Field<RadPageView>(form, "radPageViewMain").SelectedTab = (TabPage)grid.Parent;
                // Row 1 comes from the second file line, so selecting it fills the current-name
                // box with 'Radikale'.
                grid.CurrentCell = grid.Rows[1].Cells[0];
            });
            Assert.Equal("Radikale", Ui.Run(() => Ui.Field<TextBox>(form, "textBoxCurrentPartiName").Text));

            // The new-name box is still empty here, and the count below shows the party keeps its
            // name.
            Ui.Click(form, "radButtonUpdatePartiName");
            Ui.Run(() => { });
            Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM elc_party WHERE name='Radikale'"));

            Ui.Run(() => Ui.Field<TextBox>(form, "textBoxNewPartiName").Text = "Radikale Venstre");
            Ui.Click(form, "radButtonUpdatePartiName");
            Ui.Run(() => { });

            Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM elc_party WHERE name='Radikale Venstre'"));
            Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM elc_candidate WHERE firstName='' AND lastName='Radikale Venstre'"));
            // The candidate with a first name is not renamed.
            Assert.Equal("Radikale", Db.Scalar("SELECT lastName FROM elc_candidate WHERE firstName='Anne'"));
        }
    }
}
