/*
 * Starts the application: it sets up visual styles and the error log, and starts the main form
 * minimized when any command-line argument equals "minimized", ignoring case. Any exception that
 * escapes the form's message loop is logged.
 */
using ReaderUtils;

using System;
using System.Windows.Forms;

namespace dummyReader {
  internal static class Program {
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    private static void Main() {
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      BLSoft.ErrorLog.Init("TV2LocalElectionsReader.log", "--- SELDENOR Local Elections Reader");
      try {
        bool startMinimized = false;
        // Argument zero, the program path, is checked as well.
        for (int i = 0; i < Environment.GetCommandLineArgs().Length; i++) {
          if (Environment.GetCommandLineArgs()[i].ToLower().Equals("minimized"))
            startMinimized = true;
        }
        Application.Run(new FormMain(startMinimized));
      }
      catch (Exception e) {
        BLSoft.ErrorLog.Log(BLSoft.ErrorLogType.TotalError, e.Message);
      }
    }

  }
}
