using System.ComponentModel;
using ReaderUtils;
using Telerik.WinControls.UI;

namespace dummyReader.Tests
{
    internal static class Forms
    {
        /// <summary>Opens a form as Program does and waits for its loading check.</summary>
        public static FormMain Open(bool minimized = false)
        {
            FormMain form = Ui.Run(() => new FormMain(minimized));
            Show(form);
            return form;
        }

        public static void Show(FormMain form)
        {
            Ui.Run(() => form.Show());
            Ui.WaitFor(() => Ui.Field<RadButton>(form, "radButtonReadNow").Enabled);
        }

        /// <summary>Stops a reader that a failed test left running, then closes the form.</summary>
        public static void Close(FormMain form)
        {
            BackgroundWorker reader = form == null ? null : Ui.Field<BackgroundWorker>(form, "bgWorkerDatafeed");
            reader?.CancelAsync();
            Ui.WaitFor(() => reader == null || !reader.IsBusy, 60);
            Globals.exit = true;
            Ui.Run(() => form?.Close());
            Globals.exit = false;
        }
    }
}
