/*
 * Copies one region's election results from a JSON feed into a MySQL results database, in two
 * phases. The first phase fetches up to three documents over HTTP with RestSharp: candidate
 * results (only for regions listed in candidateIDs), a region summary, and per-party figures.
 * Candidate votes are written into the shared candidateIDs objects, while the summary and party
 * figures stay in locals. The second phase runs in one transaction and either updates an existing
 * candidate contest and party contest, or inserts new ones with their choice rows. It skips rows
 * whose cached Contest or Choice values already match. Errors in either phase are logged rather
 * than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using RestSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace dummyReader
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Brings one region's figures for one event into the results database. The feed is read in
        /// full first and the database is written only afterwards, so a failed or partial read
        /// never leaves half-updated rows. currentContestIDs holds the existing candidate contests
        /// by feed region id, and currentPartyContestIDs holds the party-summary contests.
        /// </summary>
        private void UpdateRegionEvent(MySqlConnection dbConn,
                                       MySqlCommand dbCommand,
                                       int regionID,
                                       int eventID,
                                       Dictionary<int, Contest> currentContestIDs,
                                       Dictionary<int, Contest> currentPartyContestIDs
                                       )
        {
            // The region summary figures are held here between the two phases. The candidate
            // contest and the party contest both use the same five values for their own contest
            // rows.
            int pollsReported = 0;
            int votesGiven = 0;
            int lastVotesGiven = 0;
            double votesProcent = 0.0;
            double lastVotesProcent = 0.0;
            // Party figures from the feed, keyed by the feed's party id. They are collected in
            // full before any database work starts.
            Dictionary<int, PartySummary> dictPartySummary = new Dictionary<int, PartySummary>();

            /* If region is a municipality, we have candidate scores. The candidate scores are evaluated by each candidate
               who has scored the most votes in the region. On contrary, the party scores are limited to a total sum for
               each party, so we are using both scores in the same "contest" */
            try
            {
                string url;
                RestClient client;
                RestRequest request;
                JObject json;
                // Candidate results are read only for a region with candidate data. The summary
                // and party figures are read for every region.
                if (candidateIDs.ContainsKey(regionID))
                {
                    // Build URL
                    url = string.Format(URL_REGION_CANDIDATE_RESULTS, feedURL, regionKey, regionID);

                    // Read json file
                    client = new RestClient(url);
                    // The timeout is in milliseconds, so each request may take up to 5 seconds.
                    // A failed request gives empty content, Parse throws, and the catch
                    // below ends the call before the database is touched.
                    client.Timeout = 5000;
                    // Each request gets a fresh client, because the URL is given to the RestClient
                    // constructor rather than to the request.
                    request = new RestRequest(Method.GET);
                    // The parse happens before the message check, so a body that is not a JSON
                    // object throws here and never reaches that check.
                    json = JObject.Parse(client.Execute(request).Content);

                    // The feed reports an error as an object with a "message" property. The method
                    // returns at this point, so neither the summary nor the party document is read
                    // and the database step is never reached.
                    if (json["message"] != null)
                    {
                        // These two lines log without the CONSOLE type used in the catch blocks,
                        // so server errors and exceptions go through different logging calls.
                        BLSoft.ErrorLog.Log("Server Error for url: " + url);
                        BLSoft.ErrorLog.Log("Error: " + (string)json["message"]);
                        return;
                    }
                    // If "kandidat" is missing, the indexer yields null and the foreach throws.
                    // The catch below then ends the call.
                    foreach (var item in json["kandidat"])
                    {
                        JObject itemData = (JObject)item;

                        // The explicit JToken casts throw when a field is absent or of the wrong
                        // type. One bad entry therefore abandons the whole update, not just that
                        // candidate.
                        int     itemCandidateID = (int)itemData["id"];
                        int     itemVotesGiven  = (int)itemData["votesGiven"];
                        bool    itemElected     = (bool)itemData["elected"];

                        // Only candidates already registered for this region are updated; unknown
                        // ids in the feed are ignored. The update changes the shared Candidate
                        // objects in place. The database step later reads these same objects to
                        // decide what to write.
                        if (candidateIDs[regionID].ContainsKey(itemCandidateID))
                        {
                            candidateIDs[regionID][itemCandidateID].votes    = itemVotesGiven;
                            candidateIDs[regionID][itemCandidateID].elected  = itemElected;
                        }
                    }
                }

                // Build URL
                url = string.Format(URL_REGION_SUMMARY_RESULTS, feedURL, regionKey, regionID);

                // Read json file
                client = new RestClient(url);
                // Same five-second limit as the candidate request.
                client.Timeout = 5000;
                request = new RestRequest(Method.GET);
                // The summary document is read for every region, whether or not it has candidate
                // data.
                json = JObject.Parse(client.Execute(request).Content);

                // As with the candidate read, a server message returns before anything is written.
                if (json["message"] != null)
                {
                    BLSoft.ErrorLog.Log("Server Error for url: " + url);
                    BLSoft.ErrorLog.Log("Error: " + (string)json["message"]);
                    return;
                }

                // electionProgress is stored as pollsReported. New contest rows set pollsTotal to
                // 100, so this figure is kept against a total of 100.
                pollsReported = (int)json["electionProgress"];
                votesGiven = (int)json["votesGiven"];
                lastVotesGiven = (int)json["lastVotesGiven"];
                // The percentages are read as doubles and are later compared with the cached
                // contest values using exact equality.
                votesProcent = (double)json["votesProcent"];
                lastVotesProcent = (double)json["lastVotesProcent"];

                // Build URL
                url = string.Format(URL_REGION_PARTI_RESULTS, feedURL, regionKey, regionID);

                // Read json file
                client = new RestClient(url);
                // Same five-second limit as the other two requests.
                client.Timeout = 5000;
                request = new RestRequest(Method.GET);
                // The party document supplies the rows of the party-summary contest.
                json = JObject.Parse(client.Execute(request).Content);

                // A server message here also returns before the database step, even though the
                // candidate objects may already hold new votes.
                if (json["message"] != null)
                {
                    BLSoft.ErrorLog.Log("Server Error for url: " + url);
                    BLSoft.ErrorLog.Log("Error: " + (string)json["message"]);
                    return;
                }
                // If "parti" is missing, the foreach throws and the catch ends the call, as with
                // "kandidat".
                foreach (var item in json["parti"])
                {
                    JObject itemData = (JObject)item;

                    // A new PartySummary is built for each party entry, so every dictionary value
                    // is a separate object.
                    PartySummary partySummary = new PartySummary();

                    // All seven casts must succeed; a missing or null field throws and abandons
                    // the whole read.
                    partySummary.id = (int)itemData["id"];
                    partySummary.votes = (int)itemData["votesGiven"];
                    partySummary.votesPrevious = (int)itemData["lastVotesGiven"];
                    // Seats are kept apart from votes and later written to the votes2 column of
                    // the party choice.
                    partySummary.seats = (int)itemData["seats"];
                    partySummary.seatsPrevious = (int)itemData["lastSeats"];
                    partySummary.votesPercent = (double)itemData["votesProcent"];
                    partySummary.votesPercentPrevious = (double)itemData["lastVotesProcent"];

                    // Add throws on a repeated party id. The catch then ends the call, so a feed
                    // listing one party twice writes nothing.
                    dictPartySummary.Add(partySummary.id, partySummary);
                }
            }
            catch (Exception e)
            {
                // Any exception from the fetches, parsing or casts is logged with the instance
                // name, and the method returns before the transaction is opened.
                BLSoft.ErrorLog.Log(BLSoft.ErrorLogType.CONSOLE, instanceName + ": UpdateRegionEvent(): " + e.Message);
                return;
            }

            // A separate try guards the database phase, so database failures are logged without
            // affecting the feed-phase logic.
            try
            {
                // Everything up to Commit is one transaction. An early return or an exception
                // leaves the using block without committing, and disposing an uncommitted
                // MySqlTransaction rolls it back. So the candidate and party contests are either
                // both written or neither is.
                using (MySqlTransaction transaction = dbConn.BeginTransaction())
                {
                    // contestID holds the database id of the contest being worked on: taken from
                    // the cached Contest on update, or from LastInsertedId on insert.
                    int contestID   = 0; // DB contestID
                    /*** 
                     * Add or update region
                     * */
                    if (currentContestIDs.TryGetValue(regionID, out Contest contest))
                    {
                        // Contests flagged manual are never written, neither the contest row nor
                        // its choices, and neither is the candidate contest of a region without
                        // candidate data.
                        if (!contest.manual && candidateIDs.ContainsKey(regionID))
                        {
                            // The cached Contest supplies the database id; the feed region id is
                            // only the dictionary key.
                            contestID = contest.id;

                            // A value of -1 in either previous field triggers a full update that
                            // also writes the previous votes and percentage. For example, a cached
                            // votesPrevious of -1 gets lastVotesGiven from the summary feed. Later
                            // calls then find real values and take the shorter update instead.
                            if (contest.votesPrevious == -1 || contest.votesPercentPrevious == -1)
                            {
                                /*** 
                                 * Set votesPrevious to fix last GE datafeed error. 
                                 * */
                                dbCommand.CommandText = "UPDATE elc_contest SET pollsReported=@pollsReported, votes=@votes, votesPrevious=@votesPrevious, votesPercent=@votesPercent, votesPercentPrevious=@votesPercentPrevious WHERE ID=@id";
                                dbCommand.Parameters.Clear();
                                dbCommand.Parameters.AddWithValue("@pollsReported", pollsReported);
                                dbCommand.Parameters.AddWithValue("@votes", votesGiven);
                                dbCommand.Parameters.AddWithValue("@votesPrevious", lastVotesGiven);
                                dbCommand.Parameters.AddWithValue("@votesPercent", votesProcent);
                                dbCommand.Parameters.AddWithValue("@votesPercentPrevious", lastVotesProcent);
                                dbCommand.Parameters.AddWithValue("@id", contestID);
                                dbCommand.ExecuteNonQuery();
                            }
                            else if (contest.pollsReported != pollsReported ||
                              contest.votes != votesGiven ||
                              contest.votesPercent != votesProcent
                              )
                            {
                                // This update runs only when progress, votes or percentage differ
                                // from the cache. The previous-election figures are left as they
                                // are.
                                dbCommand.CommandText = "UPDATE elc_contest SET pollsReported=@pollsReported, votes=@votes, votesPercent=@votesPercent WHERE ID=@id";
                                dbCommand.Parameters.Clear();
                                dbCommand.Parameters.AddWithValue("@pollsReported", pollsReported);
                                dbCommand.Parameters.AddWithValue("@votes", votesGiven);
                                dbCommand.Parameters.AddWithValue("@votesPercent", votesProcent);
                                dbCommand.Parameters.AddWithValue("@id", contestID);
                                dbCommand.ExecuteNonQuery();
                            }

                            // Candidates are matched to choices by feed candidate id. A candidate
                            // with no existing choice in this contest gets no new row in the
                            // update path.
                            foreach (KeyValuePair<int, Candidate> candidateKVP in candidateIDs[regionID])
                            {
                                if (contest.choices.TryGetValue(candidateKVP.Key, out Choice choice))
                                {
                                    // The cached choice holds both the database row id and the
                                    // last written values, which are used to detect a change.
                                    int dbCandidateID = choice.id; // DB candidateID
                                    int dbVotes = choice.votes;
                                    bool dbElected = choice.elected;
                                    int newVotes = candidateKVP.Value.votes;
                                    bool newElected = candidateKVP.Value.elected;

                                    // The row is written only when votes or the elected flag
                                    // changed, which keeps unchanged candidates out of the
                                    // transaction.
                                    if (dbVotes != newVotes ||
                                        dbElected != newElected)
                                    {
                                        dbCommand.CommandText = "UPDATE elc_choice SET votes=@votes, elected=@elected WHERE ID=@id";
                                        dbCommand.Parameters.Clear();
                                        dbCommand.Parameters.AddWithValue("@votes", newVotes);
                                        dbCommand.Parameters.AddWithValue("@elected", newElected);
                                        dbCommand.Parameters.AddWithValue("@id", dbCandidateID);
                                        dbCommand.ExecuteNonQuery();
                                    }
                                }
                            }
                        }
                    }
                    // A region without candidate data gets no candidate contest, only the party
                    // contest below.
                    else if (candidateIDs.ContainsKey(regionID))
                    {
                        // The defaults are used when the region has no entry in areaIDs: the
                        // contest is then inserted with areaID 0 and a single position.
                        int dbAreaID = 0;
                        int positions = 1;

                        if (areaIDs.ContainsKey(regionID))
                        {
                            Area area = areaIDs[regionID];

                            // For a known area, the number of positions comes from the Area object
                            // instead of the default of 1.
                            positions = area.positions;

                            // An area known to the feed but missing from currentAreaIDs, which is
                            // looked up by area name, ends the call here. Because the transaction
                            // is not committed, the party contest is not written either.
                            if (!currentAreaIDs.TryGetValue(area.name, out dbAreaID))
                            {
                                return;
                            }
                        }

                        // pollsTotal is fixed at 100 to match the progress figure. The contest is
                        // tied to the feed region through datafeedID and to this event and office.
                        dbCommand.CommandText = "INSERT INTO elc_contest (pollsTotal, pollsReported, positions, datafeedID, eventID, officeID, areaID, votes, votesPrevious, votesPercent, votesPercentPrevious) ";
                        dbCommand.CommandText += "VALUES (100, @pollsReported, @positions, @datafeedID, @eventID, @officeID, @areaID, @votes, @votesPrevious, @votesPercent, @votesPercentPrevious)";
                        dbCommand.Parameters.Clear();
                        dbCommand.Parameters.AddWithValue("@pollsReported", pollsReported);
                        dbCommand.Parameters.AddWithValue("@positions", positions);
                        dbCommand.Parameters.AddWithValue("@datafeedID", regionID);
                        dbCommand.Parameters.AddWithValue("@eventID", eventID);
                        dbCommand.Parameters.AddWithValue("@officeID", officeID);
                        dbCommand.Parameters.AddWithValue("@areaID", dbAreaID);
                        dbCommand.Parameters.AddWithValue("@votes", votesGiven);
                        dbCommand.Parameters.AddWithValue("@votesPrevious", lastVotesGiven);
                        dbCommand.Parameters.AddWithValue("@votesPercent", votesProcent);
                        dbCommand.Parameters.AddWithValue("@votesPercentPrevious", lastVotesProcent);
                        dbCommand.ExecuteNonQuery();
                        // The new row's id is needed as the contestID of the choice rows inserted
                        // just below. LastInsertedId is a long, so it is cast to int.
                        contestID = (int)dbCommand.LastInsertedId;

                        foreach (KeyValuePair<int, Candidate> candidateKVP in candidateIDs[regionID])
                        {
                            // partyIDs must hold an entry for this region, or the indexer throws
                            // and the catch ends the call without a commit.
                            int dbPartyID = 0;
                            // A candidate whose party is known to the feed but has no database id
                            // in currentPartyIDs is skipped. A candidate whose party is not in
                            // partyIDs at all still gets a choice row.
                            if (partyIDs[regionID].ContainsKey(candidateKVP.Value.partiID))
                            {
                                if (!currentPartyIDs[regionID].TryGetValue(candidateKVP.Value.partiID, out dbPartyID))
                                {
                                    continue;
                                }
                            }

                            // currentCandidateIDs is keyed by feed candidate id across all
                            // regions. Candidates without a database id are left out of the new
                            // contest.
                            if (currentCandidateIDs.TryGetValue(candidateKVP.Key, out int dbCandidateID))
                            {
                                dbCommand.CommandText = "INSERT INTO elc_choice (votes, elected, datafeedID, contestID, candidateID) VALUES (@votes, @elected, @datafeedID, @contestID, @candidateID)";
                                dbCommand.Parameters.Clear();
                                dbCommand.Parameters.AddWithValue("@votes", candidateKVP.Value.votes);
                                dbCommand.Parameters.AddWithValue("@elected", candidateKVP.Value.elected);
                                // The feed candidate id is stored as datafeedID; the update path
                                // later matches choices on this same id.
                                dbCommand.Parameters.AddWithValue("@datafeedID", candidateKVP.Key);
                                dbCommand.Parameters.AddWithValue("@contestID", contestID);
                                dbCommand.Parameters.AddWithValue("@candidateID", dbCandidateID);
                                dbCommand.ExecuteNonQuery();
                            }
                        }
                    }

                    /*** 
                     * Add/Update Party Scores
                     * */
                    contestID = 0;
                    // The party contest is handled for every region, including those without
                    // candidate data. contestID was reset just above so that the candidate
                    // contest's id cannot carry over.
                    if (currentPartyContestIDs.TryGetValue(regionID, out contest))
                    {
                        // Manual party contests are left untouched in the same way as manual
                        // candidate contests.
                        if (!contest.manual)
                        {
                            contestID = contest.id;

                            // The same -1 rule as for the candidate contest: the first update
                            // after a -1 also fills the previous-election figures.
                            if (contest.votesPrevious == -1 || contest.votesPercentPrevious == -1)
                            {
                                /*** 
                                 * Set votesPrevious to fix last GE datafeed error. 
                                 * */
                                dbCommand.CommandText = "UPDATE elc_contest SET pollsReported=@pollsReported, votes=@votes, votesPrevious=@votesPrevious, votesPercent=@votesPercent, votesPercentPrevious=@votesPercentPrevious WHERE ID=@id";
                                dbCommand.Parameters.Clear();
                                dbCommand.Parameters.AddWithValue("@pollsReported", pollsReported);
                                dbCommand.Parameters.AddWithValue("@votes", votesGiven);
                                dbCommand.Parameters.AddWithValue("@votesPrevious", lastVotesGiven);
                                dbCommand.Parameters.AddWithValue("@votesPercent", votesProcent);
                                dbCommand.Parameters.AddWithValue("@votesPercentPrevious", lastVotesProcent);
                                dbCommand.Parameters.AddWithValue("@id", contestID);
                                dbCommand.ExecuteNonQuery();
                            }
                            else if (contest.pollsReported != pollsReported ||
                              contest.votes != votesGiven ||
                              contest.votesPercent != votesProcent
                              )
                            {
                                // The party contest row gets the same region summary figures as
                                // the candidate contest row.
                                dbCommand.CommandText = "UPDATE elc_contest SET pollsReported=@pollsReported, votes=@votes, votesPercent=@votesPercent WHERE ID=@id";
                                dbCommand.Parameters.Clear();
                                dbCommand.Parameters.AddWithValue("@pollsReported", pollsReported);
                                dbCommand.Parameters.AddWithValue("@votes", votesGiven);
                                dbCommand.Parameters.AddWithValue("@votesPercent", votesProcent);
                                dbCommand.Parameters.AddWithValue("@id", contestID);
                                dbCommand.ExecuteNonQuery();
                            }

                            // Party choices are matched by feed party id. Parties in the feed
                            // without an existing choice are not added in the update path.
                            foreach (KeyValuePair<int, PartySummary> partySummaryKVP in dictPartySummary)
                            {
                                if (contest.choices.TryGetValue(partySummaryKVP.Key, out Choice choice))
                                {
                                    int newVotes = partySummaryKVP.Value.votes;
                                    int newSeats = partySummaryKVP.Value.seats;

                                    // Only votes and seats are compared. A change in votesPercent
                                    // alone does not cause a write, although the percentage is
                                    // written whenever the row is updated.
                                    if (choice.votes != newVotes || choice.votes2 != newSeats)
                                    {
                                        // votes2 holds the party's seats in this contest's choice
                                        // rows.
                                        dbCommand.CommandText = "UPDATE elc_choice SET votes=@votes, votes2=@votes2, votesPercent=@votesPercent WHERE ID=@id";
                                        dbCommand.Parameters.Clear();
                                        dbCommand.Parameters.AddWithValue("@votes", newVotes);
                                        dbCommand.Parameters.AddWithValue("@votes2", partySummaryKVP.Value.seats);
                                        dbCommand.Parameters.AddWithValue("@votesPercent", partySummaryKVP.Value.votesPercent);
                                        dbCommand.Parameters.AddWithValue("@id", choice.id);
                                        dbCommand.ExecuteNonQuery();
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // areaID stays 0 when the region has no entry in areaIDs.
                        int dbAreaID = 0;
                        // positions is the number of parties known for the region. The indexer
                        // throws if partyIDs has no entry for it, and the catch below then ends
                        // the call without a commit.
                        int positions = partyIDs[regionID].Count;

                        if (areaIDs.ContainsKey(regionID))
                        {
                            Area area = areaIDs[regionID];

                            // A missing database area ends the call without a commit. If a
                            // candidate contest was inserted earlier in this call, it is rolled
                            // back with everything else.
                            if (!currentAreaIDs.TryGetValue(area.name, out dbAreaID))
                            {
                                return;
                            }
                        }

                        // The literal 'p' in datafeedChar and the party office id set this contest
                        // apart from the candidate contest, which shares the same datafeedID and
                        // eventID.
                        dbCommand.CommandText = "INSERT INTO elc_contest (pollsTotal, pollsReported, positions, datafeedID, eventID, officeID, areaID, datafeedChar, votes, votesPrevious, votesPercent, votesPercentPrevious) ";
                        dbCommand.CommandText += "VALUES (100, @pollsReported, @positions, @datafeedID, @eventID, @officeID, @areaID, 'p', @votes, @votesPrevious, @votesPercent, @votesPercentPrevious)";
                        dbCommand.Parameters.Clear();
                        dbCommand.Parameters.AddWithValue("@pollsReported", pollsReported);
                        dbCommand.Parameters.AddWithValue("@positions", positions);
                        dbCommand.Parameters.AddWithValue("@datafeedID", regionID);
                        dbCommand.Parameters.AddWithValue("@eventID", eventID);
                        // officePartiID is used instead of officeID; together with datafeedChar,
                        // it separates the party contest from the candidate contest of the same
                        // region.
                        dbCommand.Parameters.AddWithValue("@officeID", officePartiID); // This is a summary for all parties in the office
                        dbCommand.Parameters.AddWithValue("@areaID", dbAreaID);
                        dbCommand.Parameters.AddWithValue("@votes", votesGiven);
                        dbCommand.Parameters.AddWithValue("@votesPrevious", lastVotesGiven);
                        dbCommand.Parameters.AddWithValue("@votesPercent", votesProcent);
                        dbCommand.Parameters.AddWithValue("@votesPercentPrevious", lastVotesProcent);
                        dbCommand.ExecuteNonQuery();
                        // The new party contest's id becomes the contestID of each party choice
                        // inserted below.
                        contestID = (int)dbCommand.LastInsertedId;

                        foreach (KeyValuePair<int, PartySummary> partySummaryKVP in dictPartySummary)
                        {
                            // A party gets a row only when it is known to the feed for this region
                            // and has a database party id. Otherwise it is skipped.
                            if (!partyIDs[regionID].ContainsKey(partySummaryKVP.Value.id) ||
                                !currentPartyIDs[regionID].ContainsKey(partySummaryKVP.Value.id))
                            {
                                continue;
                            }

                            // currentSummaryCandidateIDs maps each feed party id to the database
                            // candidate id that stands for that party in the party contest. A
                            // party without one gets no row.
                            if (currentSummaryCandidateIDs[regionID].TryGetValue(partySummaryKVP.Value.id, out int dbCandidateID))
                            {
                                // Unlike the update path, the insert also stores the
                                // previous-election votes, seats and percentage taken from the
                                // party feed.
                                dbCommand.CommandText = "INSERT INTO elc_choice (votes, votesPrevious, votes2, votes2Previous, datafeedID, contestID, candidateID, votesPercent, votesPercentPrevious) ";
                                dbCommand.CommandText += "VALUES (@votes, @votesPrevious, @votes2, @votes2Previous, @datafeedID, @contestID, @candidateID, @votesPercent, @votesPercentPrevious)";
                                dbCommand.Parameters.Clear();
                                dbCommand.Parameters.AddWithValue("@votes", partySummaryKVP.Value.votes);
                                dbCommand.Parameters.AddWithValue("@votesPrevious", partySummaryKVP.Value.votesPrevious);
                                dbCommand.Parameters.AddWithValue("@votes2", partySummaryKVP.Value.seats);
                                dbCommand.Parameters.AddWithValue("@votes2Previous", partySummaryKVP.Value.seatsPrevious);
                                // The feed party id becomes datafeedID, so later update calls can
                                // find this choice by the same key used in dictPartySummary.
                                dbCommand.Parameters.AddWithValue("@datafeedID", partySummaryKVP.Key);
                                dbCommand.Parameters.AddWithValue("@contestID", contestID);
                                dbCommand.Parameters.AddWithValue("@candidateID", dbCandidateID);
                                dbCommand.Parameters.AddWithValue("@votesPercent", partySummaryKVP.Value.votesPercent);
                                dbCommand.Parameters.AddWithValue("@votesPercentPrevious", partySummaryKVP.Value.votesPercentPrevious);
                                dbCommand.ExecuteNonQuery();
                            }
                        }
                    }

                    // Commit is reached only when neither contest path returned early or threw.
                    // Both contests therefore become visible together.
                    transaction.Commit();
                }
            }
            catch (Exception e)
            {
                // A database failure is logged with the instance name, the transaction has already
                // been rolled back on dispose, and the method returns normally.
                BLSoft.ErrorLog.Log(BLSoft.ErrorLogType.CONSOLE, instanceName + ": UpdateRegionEvent(): " + e.Message);
            }
        }
    }
}
