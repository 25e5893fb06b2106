using System;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Xunit;

namespace dummyReader.Tests
{
    /// <summary>Start and Stop Reading Feed.</summary>
    public class FeedTests : IDisposable
    {
        private static readonly string[] LockedPages = { "radPageElection", "radPageDatafeed", "radPageSetup", "radPageFilters", "radPageKommuner", "radPageParti" };
        private FormMain form;

        public FeedTests()
        {
            Db.Reset();
        }

        public void Dispose()
        {
            Forms.Close(form);
        }

        private bool PagesEnabled()
        {
            return Ui.Run(() => Array.TrueForAll(LockedPages, page => Ui.Field<RadPageViewPage>(form, page).Enabled));
        }

        [Fact]
        public void AFeedThatAnswersNothingStopsTheReaderAndUnlocksThePages()
        {
            form = Forms.Open();
            Ui.Run(() =>
            {
                Ui.Field<TextBox>(form, "textBoxFeedURL").Text = "http://localhost:1";
                Ui.Field<CheckBox>(form, "checkBoxHovedstaden").Checked = true;
            });

            Ui.Click(form, "radButtonReadNow");

            Assert.Equal("The feed has stopped: Failure while initializing data or reading feed data", Ui.AnswerMessageBox());
            Assert.True(PagesEnabled());
            Assert.False(Ui.Run(() => Ui.Field<Timer>(form, "timerUpdateAgentStatus").Enabled));
            Assert.Equal("Start Reading Feed", Ui.Run(() => Ui.Field<RadButton>(form, "radButtonReadNow").Text));
            Assert.Equal("Reader Inactive", Db.Scalar("SELECT status FROM agent_status"));
        }
    }
}
