using System;

namespace ReaderUtils
{
    public static class Globals
    {
        /// <summary>Set when the application closes every form: the closing prompt is skipped.</summary>
        public static bool exit;
    }

    /// <summary>
    /// The saved settings of one reader instance, as FormMain.GetInstance returns them and
    /// FormMain.Settings applies them.
    /// </summary>
    public class Instance
    {
        public string name;
        public string MySQLServer;
        public string MySQLUserid;
        public string MySQLPassword;
        public int MySQLPort;
        public string DatabaseName;
        public string flowURL;
        public string contentGroup;
        public string feedURL;
        public string regionKey;
        public string muniKey;
        public DateTime electionDate;
        public bool Hovedstaden;
        public bool Midtjylland;
        public bool Nordjylland;
        public bool Sjælland;
        public bool Syddanmark;
        public string regionEvent;
        public string muniEvent;
        public string regionValgstederEvent;
        public string muniValgstederEvent;
        public bool updateRegionEvent;
        public bool updateMuniEvent;
        public bool updateRegionValgstederEvent;
        public bool updateMuniValgstederEvent;
        /// <summary>One "Region&lt;TAB&gt;municipality" line per filter row.</summary>
        public string filters;
    }
}
