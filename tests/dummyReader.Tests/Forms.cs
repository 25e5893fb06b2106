using ReaderUtils;
using Telerik.WinControls.UI;

namespace dummyReader.Tests
{
    internal static class Forms
    {
        /// <summary>Opens a form as Program does and waits for its loading check.</summary>
        public static FormMain Open(bool minimized = false)
        {
            FormMain form = Ui.Run(() =>
            {
                FormMain created = new FormMain(minimized);
                created.Show();
                return created;
            });
            Ui.WaitFor(() => Ui.Field<RadButton>(form, "radButtonReadNow").Enabled);
            return form;
        }

        public static void Close(FormMain form)
        {
            Globals.exit = true;
            Ui.Run(() => form?.Close());
            Globals.exit = false;
        }
    }
}
