using System.Collections.Generic;

namespace dummyReader
{
    /// <summary>
    /// A region, municipality or polling station from the feed. A region is its own parent.
    /// </summary>
    public class Area
    {
        public int id;
        public int parentID;
        public string name;
        public string parentName;
        /// <summary>Seats in play; a polling station carries those of its region or municipality.</summary>
        public int positions;
    }

    public class Party
    {
        public int id;
        public string name;
        public string shortName;
        public string letter;
    }

    public class Candidate
    {
        public int id;
        public int areaID;
        public int regionID;
        /// <summary>Empty for a single-word name, which goes to lname.</summary>
        public string fname = string.Empty;
        public string lname;
        public int partiID;
        public int votes;
        public bool elected;
    }

    /// <summary>
    /// An elc_contest row with its choices keyed by feed id. The previous figures stay -1 until the
    /// database holds them.
    /// </summary>
    public class Contest
    {
        public int id;
        public int pollsReported;
        public bool manual;
        public int votes;
        public int votesPrevious = -1;
        public double votesPercent;
        public double votesPercentPrevious = -1;
        public Dictionary<int, Choice> choices = new Dictionary<int, Choice>();
    }

    /// <summary>An elc_choice row. In a party contest votes2 holds the seats.</summary>
    public class Choice
    {
        public int id;
        public int votes;
        public int votes2;
        public bool elected;
    }

    /// <summary>One party's figures in an area's results.</summary>
    public class PartySummary
    {
        public int id;
        public int votes;
        public int votesPrevious;
        public int seats;
        public int seatsPrevious;
        public double votesPercent;
        public double votesPercentPrevious;
    }
}
