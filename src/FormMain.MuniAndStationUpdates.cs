/*
 * Pulls live election results from a JSON feed over HTTP and writes them into the MySQL
 * elc_contest and elc_choice tables. UpdateMuniEvent does this for one municipality and
 * UpdateRegionValgstederEvent for one valgsted of a region. Each method works in two phases. First
 * it fetches and parses every feed document it needs into locals and form-level maps, and returns
 * early on a server message or any exception. Only then does it open a transaction and either
 * update an existing contest or insert a new one with its choices. Both read lookup maps held on
 * the form (areas, parties, candidates, summary candidates) that must already be filled. Contests
 * flagged manual are left alone, and the writes of one call are committed together or not at all.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Telerik.WinControls;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;
using BLSoft;
using sm = System.Windows.Forms;
using MySql.Data;
using MySql.Data.MySqlClient;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using RestSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace dummyReader
{
    public partial class FormMain : sm.Form
    {
        /// <summary>
        /// Syncs two contests for one municipality: the primary office contest, found by muniID in
        /// currentContestIDs, and the party contest, found by muniID in currentPartyContestIDs. An
        /// existing contest gets change-only updates, and a missing one is inserted with its
        /// choices. Each Contest's choices map is looked up by the feed's candidate or party ID,
        /// which is how feed rows are matched to existing elc_choice rows.
        /// </summary>
        private void UpdateMuniEvent(MySqlConnection dbConn, MySqlCommand dbCommand, int regionID, int muniID, int eventID, Dictionary<int, Contest> currentContestIDs, Dictionary<int, Contest> currentPartyContestIDs)
        {
            // Municipality-wide totals from the summary request. Both the primary contest row and
            // the party contest row are written with these same values.
            int pollsReported = 0;
            int votes = 0;
            int votesPrevious = 0;
            double votesPercent = 0.0;
            double votesPercentPrevious = 0.0;
            // Party results keyed by the feed's party ID. Both the party choice updates and the
            // party choice inserts read from this map.
            Dictionary<int, PartySummary> summaryItems = new Dictionary<int, PartySummary>();

            //Get candidate and party data
            try
            {
                // Each request uses a 5000 ms timeout. If the response body is not a JSON object,
                // JObject.Parse throws, and the catch below logs the error and abandons the whole
                // call.
                String url = String.Format(URL_MUNI_CANDIDATE_RESULTS, feedURL, muniKey, muniID);
                RestClient restClient = new RestClient(url);
                restClient.Timeout = 5000;
                var restRequest = new RestRequest(Method.GET);
                var response = restClient.Execute(restRequest);
                JObject jsonObj = JObject.Parse(response.Content);
                // The feed signals errors with an object carrying a "message" property instead of
                // data. The URL and message are logged and the method returns before any database
                // work, so nothing is written for this municipality on this call.
                if (jsonObj["message"] != null)
                {
                    ErrorLog.Log("Server Error for url: " + url);
                    ErrorLog.Log("Error: " + (string)jsonObj["message"]);
                    return;
                }

                // Candidate results are written into the shared muniCandidateIDs map, not into
                // locals, and the database phase reads them back from there. The map must already
                // hold this region and municipality. Feed candidates not already present in it are
                // ignored. Values stored here stay updated even if a later request in this method
                // fails and returns.
                foreach (JObject jObj in (JArray)jsonObj["kandidat"])
                {
                    // These explicit casts throw if a field is missing or null, which also ends
                    // the call in the catch below.
                    int candidateID = (int)jObj["id"];
                    int votesGiven = (int)jObj["votesGiven"];
                    bool elected = (bool)jObj["elected"];
                    if (muniCandidateIDs[regionID][muniID].ContainsKey(candidateID))
                    {
                        muniCandidateIDs[regionID][muniID][candidateID].votes = votesGiven;
                        muniCandidateIDs[regionID][muniID][candidateID].elected = elected;
                    }
                }

                // The summary request supplies the municipality totals. electionProgress becomes
                // pollsReported, which a new contest stores against a fixed pollsTotal of 100.
                url = String.Format(URL_MUNI_SUMMARY_RESULTS, feedURL, muniKey, muniID);
                restClient = new RestClient(url);
                restClient.Timeout = 5000;
                restRequest = new RestRequest(Method.GET);
                response = restClient.Execute(restRequest);
                jsonObj = JObject.Parse(response.Content);
                if (jsonObj["message"] != null)
                {
                    ErrorLog.Log("Server Error for url: " + url);
                    ErrorLog.Log("Error: " + (string)jsonObj["message"]);
                    return;
                }
                pollsReported = (int)jsonObj["electionProgress"];
                votes = (int)jsonObj["votesGiven"];
                votesPrevious = (int)jsonObj["lastVotesGiven"];
                votesPercent = (double)jsonObj["votesProcent"];
                votesPercentPrevious = (double)jsonObj["lastVotesProcent"];

                // The party request supplies per-party votes, seats and percentages, each paired
                // with its previous-election counterpart.
                url = String.Format(URL_MUNI_PARTI_RESULTS, feedURL, muniKey, muniID);
                restClient = new RestClient(url);
                restClient.Timeout = 5000;
                restRequest = new RestRequest(Method.GET);
                response = restClient.Execute(restRequest);
                jsonObj = JObject.Parse(response.Content);
                if (jsonObj["message"] != null)
                {
                    ErrorLog.Log("Server Error for url: " + url);
                    ErrorLog.Log("Error: " + (string)jsonObj["message"]);
                    return;
                }
                foreach (JObject jObj in (JArray)jsonObj["parti"])
                {
                    PartySummary partySummary = new PartySummary();
                    partySummary.id = (int)jObj["id"];
                    partySummary.votes = (int)jObj["votesGiven"];
                    partySummary.votesPrevious = (int)jObj["lastVotesGiven"];
                    partySummary.seats = (int)jObj["seats"];
                    partySummary.seatsPrevious = (int)jObj["lastSeats"];
                    partySummary.votesPercent = (double)jObj["votesProcent"];
                    partySummary.votesPercentPrevious = (double)jObj["lastVotesProcent"];

                    // Dictionary.Add throws on a repeated party ID, so a feed that lists the same
                    // party twice aborts the whole call through the catch below.
                    summaryItems.Add(partySummary.id, partySummary);
                }
            }
            catch (Exception ex)
            {
                // Any fetch or parse failure is logged to the DBfeed log. The method then returns
                // without touching the database, so the rows keep their earlier values.
                ErrorLog.Log(ErrorLogType.DBfeed, $"{instanceName}: UpdateMuniEvent(): {ex.Message}");
                return;
            }

            //Update DB
            try
            {
                // Every write for both contests shares this transaction and takes effect only at
                // Commit. An early return or exception inside this block leaves it without
                // committing, and disposing an uncommitted transaction rolls it back.
                using (var trans = dbConn.BeginTransaction())
                {
                    // These are the candidate values filled in by the fetch phase, so the choice
                    // updates and inserts below use the figures from this call.
                    Dictionary<int, Candidate> jsonCandidates = muniCandidateIDs[regionID][muniID];
                    //Primary office
                    int contestID = 0;
                    // If a contest already exists for this municipality, it takes the update path.
                    // Otherwise a new contest row and its candidate choice rows are inserted.
                    if(currentContestIDs.TryGetValue(muniID, out Contest contest))
                    {
                        if(contest.manual) //--> Contest adjusted manually, we need to leave it be
                        {
                            //Leave it
                        }
                        else
                        {
                            contestID = contest.id;
                            // When either stored previous value is -1, this branch writes the
                            // previous-election figures together with the current totals, without
                            // checking for changes. Example: stored votesPrevious -1 and feed
                            // lastVotesGiven 4200 give the row votesPrevious = 4200. Once the
                            // Contest passed in holds real values, the shorter update below runs
                            // instead.
                            if(contest.votesPrevious == -1 || contest.votesPercentPrevious == -1.0)
                            {
                                dbCommand.CommandText = "UPDATE elc_contest SET pollsReported=@pollsReported, votes=@votes, votesPrevious=@votesPrevious, votesPercent=@votesPercent, votesPercentPrevious=@votesPercentPrevious WHERE ID=@id";
                                dbCommand.Parameters.Clear();
                                dbCommand.Parameters.AddWithValue("@pollsReported", pollsReported);
                                dbCommand.Parameters.AddWithValue("@votes", votes);
                                dbCommand.Parameters.AddWithValue("@votesPrevious", votesPrevious);
                                dbCommand.Parameters.AddWithValue("@votesPercent", votesPercent);
                                dbCommand.Parameters.AddWithValue("@votesPercentPrevious", votesPercentPrevious);
                                dbCommand.Parameters.AddWithValue("@id", contestID);
                                dbCommand.ExecuteNonQuery();
                            }
                            else if(contest.pollsReported != pollsReported || contest.votes != votes || contest.votesPercent != votesPercent)
                            {
                                dbCommand.CommandText = "UPDATE elc_contest SET pollsReported=@pollsReported, votes=@votes, votesPercent=@votesPercent WHERE ID=@id";
                                dbCommand.Parameters.Clear();
                                dbCommand.Parameters.AddWithValue("@pollsReported", pollsReported);
                                dbCommand.Parameters.AddWithValue("@votes", votes);
                                dbCommand.Parameters.AddWithValue("@votesPercent", votesPercent);
                                dbCommand.Parameters.AddWithValue("@id", contestID);
                                dbCommand.ExecuteNonQuery();
                            }

                            // Only candidates that already have a choice in this contest are
                            // synced. A feed candidate with no matching choice is not added on
                            // this path.
                            foreach (KeyValuePair<int, Candidate> entry in jsonCandidates)
                            {
                                if(contest.choices.TryGetValue(entry.Key, out Choice choice))
                                {
                                    int choiceID = choice.id;
                                    int dbVotes = choice.votes;
                                    bool dbElected = choice.elected;

                                    int jsonVotes = entry.Value.votes;
                                    bool jsonElected = entry.Value.elected;
                                    // A choice row is written only when its vote count or elected
                                    // flag changed.
                                    if (dbVotes != jsonVotes || dbElected != jsonElected)
                                    {
                                        dbCommand.CommandText = "UPDATE elc_choice SET votes=@votes, elected=@elected WHERE ID=@id";
                                        dbCommand.Parameters.Clear();
                                        dbCommand.Parameters.AddWithValue("@votes", jsonVotes);
                                        dbCommand.Parameters.AddWithValue("@elected", jsonElected);
                                        dbCommand.Parameters.AddWithValue("@id", choiceID);
                                        dbCommand.ExecuteNonQuery();
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // For a new contest, if this municipality has no entry in muniAreaIDs,
                        // areaID stays 0 and positions stays 1, and the contest is still inserted.
                        // If it has an entry, the area's positions count is used and its name must
                        // resolve to a database ID in currentAreaIDs.
                        int areaID = 0;
                        int positions = 1;
                        if (muniAreaIDs[regionID].ContainsKey(muniID)) //--> no polls in some municipality is completey normal on election night
                        {
                            Area area = muniAreaIDs[regionID][muniID];
                            positions = area.positions;
                            if (!currentAreaIDs.TryGetValue(area.name, out areaID))
                            {
                                // Nothing has been written in this transaction yet. Returning here
                                // also skips the party contest for this call.
                                return;
                            }
                        }
                        
                        // pollsTotal is fixed at 100, datafeedID stores the municipality ID and
                        // officeID comes from the form's officeID. This insert does not set
                        // datafeedChar, unlike the party contest insert, which sets it to 'p'.
                        dbCommand.CommandText = "INSERT INTO elc_contest (pollsTotal, pollsReported, positions, datafeedID, eventID, officeID, areaID, votes, votesPrevious, votesPercent, votesPercentPrevious) ";
                        dbCommand.CommandText += "VALUES (100, @pollsReported, @positions, @datafeedID, @eventID, @officeID, @areaID, @votes, @votesPrevious, @votesPercent, @votesPercentPrevious)";
                        dbCommand.Parameters.Clear();
                        dbCommand.Parameters.AddWithValue("@pollsReported", pollsReported);
                        dbCommand.Parameters.AddWithValue("@positions", positions);
                        dbCommand.Parameters.AddWithValue("@datafeedID", muniID);
                        dbCommand.Parameters.AddWithValue("@eventID", eventID);
                        dbCommand.Parameters.AddWithValue("@officeID", officeID);
                        dbCommand.Parameters.AddWithValue("@areaID", areaID);
                        dbCommand.Parameters.AddWithValue("@votes", votes);
                        dbCommand.Parameters.AddWithValue("@votesPrevious", votesPrevious);
                        dbCommand.Parameters.AddWithValue("@votesPercent", votesPercent);
                        dbCommand.Parameters.AddWithValue("@votesPercentPrevious", votesPercentPrevious);
                        dbCommand.ExecuteNonQuery();

                        // LastInsertedId is the auto-increment ID of the contest row just
                        // inserted. It is read before any choice insert replaces it and narrowed
                        // from long to int for the choice rows.
                        contestID = (int)dbCommand.LastInsertedId;
                        foreach (KeyValuePair<int, Candidate> entry in jsonCandidates)
                        {
                            int dbPartyID = 0;

                            // A candidate is skipped only when its party is listed in muniPartyIDs
                            // for this municipality but has no entry in currentPartyIDs.
                            // Candidates whose party is not listed at all pass through. Both maps
                            // must hold an entry for this municipality, or the indexer throws into
                            // the catch below.
                            if (muniPartyIDs[muniID].ContainsKey(entry.Value.partiID))
                            {
                                if (!currentPartyIDs[muniID].TryGetValue(entry.Value.partiID, out dbPartyID))
                                {
                                    continue;
                                }
                            }

                            int candidateID = 0;
                            // The feed candidate ID is mapped to a database candidate ID, and
                            // candidates without a mapping get no choice row. The feed ID itself
                            // is stored in datafeedID beside it.
                            if (currentMuniCandidateIDs.TryGetValue(entry.Key, out candidateID))
                            {
                                dbCommand.CommandText = "INSERT INTO elc_choice (votes, elected, datafeedID, contestID, candidateID) VALUES (@votes, @elected, @datafeedID, @contestID, @candidateID)";
                                dbCommand.Parameters.Clear();
                                dbCommand.Parameters.AddWithValue("@votes", entry.Value.votes);
                                dbCommand.Parameters.AddWithValue("@elected", entry.Value.elected);
                                dbCommand.Parameters.AddWithValue("@datafeedID", entry.Key);
                                dbCommand.Parameters.AddWithValue("@contestID", contestID);
                                dbCommand.Parameters.AddWithValue("@candidateID", candidateID);
                                dbCommand.ExecuteNonQuery();
                            }
                        }
                    }

                    //Parties
                    contestID = 0;
                    // The party contest follows the same update-or-insert steps with the same
                    // municipality totals. Its choices are the parties in summaryItems, and each
                    // party's seats are stored in votes2.
                    if (currentPartyContestIDs.TryGetValue(muniID, out contest))
                    {
                        if (contest.manual) //--> Contest adjusted manually, we need to leave it be
                        {
                            //Leave it
                        }
                        else
                        {
                            contestID = contest.id;
                            // The same -1 rule as for the primary contest applies: missing
                            // previous figures are written unconditionally, and otherwise only
                            // changed current totals are written.
                            if (contest.votesPrevious == -1 || contest.votesPercentPrevious == -1.0)
                            {
                                dbCommand.CommandText = "UPDATE elc_contest SET pollsReported=@pollsReported, votes=@votes, votesPrevious=@votesPrevious, votesPercent=@votesPercent, votesPercentPrevious=@votesPercentPrevious WHERE ID=@id";
                                dbCommand.Parameters.Clear();
                                dbCommand.Parameters.AddWithValue("@pollsReported", pollsReported);
                                dbCommand.Parameters.AddWithValue("@votes", votes);
                                dbCommand.Parameters.AddWithValue("@votesPrevious", votesPrevious);
                                dbCommand.Parameters.AddWithValue("@votesPercent", votesPercent);
                                dbCommand.Parameters.AddWithValue("@votesPercentPrevious", votesPercentPrevious);
                                dbCommand.Parameters.AddWithValue("@id", contestID);
                                dbCommand.ExecuteNonQuery();
                            }
                            else if (contest.pollsReported != pollsReported || contest.votes != votes || contest.votesPercent != votesPercent)
                            {
                                dbCommand.CommandText = "UPDATE elc_contest SET pollsReported=@pollsReported, votes=@votes, votesPercent=@votesPercent WHERE ID=@id";
                                dbCommand.Parameters.Clear();
                                dbCommand.Parameters.AddWithValue("@pollsReported", pollsReported);
                                dbCommand.Parameters.AddWithValue("@votes", votes);
                                dbCommand.Parameters.AddWithValue("@votesPercent", votesPercent);
                                dbCommand.Parameters.AddWithValue("@id", contestID);
                                dbCommand.ExecuteNonQuery();
                            }

                            // Party choices are matched by feed party ID. A party without a choice
                            // in an existing contest is not added here.
                            foreach (KeyValuePair<int, PartySummary> entry in summaryItems)
                            {
                                if (contest.choices.TryGetValue(entry.Key, out Choice choice))
                                {
                                    int jsonVotes = entry.Value.votes;
                                    int jsonSeats = entry.Value.seats;

                                    // The write is triggered by a change in votes or in seats
                                    // (votes2), and votesPercent is written along with them. A
                                    // percentage change with equal votes and seats does not by
                                    // itself cause a write. Example: stored votes 800 and votes2
                                    // 3, against feed 800 votes and 4 seats, gives an update.
                                    if (choice.votes != jsonVotes || choice.votes2 != jsonSeats)
                                    {
                                        dbCommand.CommandText = "UPDATE elc_choice SET votes=@votes, votes2=@votes2, votesPercent=@votesPercent WHERE ID=@id";
                                        dbCommand.Parameters.Clear();
                                        dbCommand.Parameters.AddWithValue("@votes", jsonVotes);
                                        dbCommand.Parameters.AddWithValue("@votes2", entry.Value.seats);
                                        dbCommand.Parameters.AddWithValue("@votesPercent", entry.Value.votesPercent);
                                        dbCommand.Parameters.AddWithValue("@id", choice.id);
                                        dbCommand.ExecuteNonQuery();
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // positions for the party contest is the number of parties listed for this
                        // municipality in muniPartyIDs, so 9 listed parties give positions = 9.
                        // The area's own positions value is not used here.
                        int areaID = 0;
                        int positions = muniPartyIDs[muniID].Count;
                        if (muniAreaIDs[regionID].ContainsKey(muniID)) //--> no polls in some municipality is completey normal on election night
                        {
                            Area area = muniAreaIDs[regionID][muniID];
                            if (!currentAreaIDs.TryGetValue(area.name, out areaID))
                            {
                                // Returning here skips Commit, so a primary contest inserted or
                                // updated earlier in this transaction is rolled back with it.
                                return;
                            }
                        }

                        // datafeedChar 'p' and officePartiID set this row apart from the primary
                        // office contest, which has the same datafeedID (the municipality ID) and
                        // eventID.
                        dbCommand.CommandText = "INSERT INTO elc_contest (pollsTotal, pollsReported, positions, datafeedID, eventID, officeID, areaID, datafeedChar, votes, votesPrevious, votesPercent, votesPercentPrevious) ";
                        dbCommand.CommandText += "VALUES (100, @pollsReported, @positions, @datafeedID, @eventID, @officeID, @areaID, 'p', @votes, @votesPrevious, @votesPercent, @votesPercentPrevious)";
                        dbCommand.Parameters.Clear();
                        dbCommand.Parameters.AddWithValue("@pollsReported", pollsReported);
                        dbCommand.Parameters.AddWithValue("@positions", positions);
                        dbCommand.Parameters.AddWithValue("@datafeedID", muniID);
                        dbCommand.Parameters.AddWithValue("@eventID", eventID);
                        dbCommand.Parameters.AddWithValue("@officeID", officePartiID);
                        dbCommand.Parameters.AddWithValue("@areaID", areaID);
                        dbCommand.Parameters.AddWithValue("@votes", votes);
                        dbCommand.Parameters.AddWithValue("@votesPrevious", votesPrevious);
                        dbCommand.Parameters.AddWithValue("@votesPercent", votesPercent);
                        dbCommand.Parameters.AddWithValue("@votesPercentPrevious", votesPercentPrevious);
                        dbCommand.ExecuteNonQuery();

                        // This is the ID of the party contest just inserted, and every party
                        // choice inserted below links to it.
                        contestID = (int)dbCommand.LastInsertedId;
                        foreach (KeyValuePair<int, PartySummary> entry in summaryItems)
                        {
                            // A party is kept unless it is listed in muniPartyIDs but has no entry
                            // in currentPartyIDs. Unlisted parties pass this check and then depend
                            // on the summary candidate lookup below.
                            if(!muniPartyIDs[muniID].ContainsKey(entry.Value.id) || currentPartyIDs[muniID].ContainsKey(entry.Value.id))
                            {
                                int candidateID = 0;
                                // currentMuniSummaryCandidateIDs maps this municipality's feed
                                // party IDs to the candidateID stored on the party's choice row.
                                // Parties with no mapping are not inserted.
                                if (currentMuniSummaryCandidateIDs[muniID].TryGetValue(entry.Value.id, out candidateID))
                                {
                                    // Party choice rows hold seats and previous seats in votes2
                                    // and votes2Previous, next to votes and percentages for both
                                    // elections.
                                    dbCommand.CommandText = "INSERT INTO elc_choice (votes, votesPrevious, votes2, votes2Previous, datafeedID, contestID, candidateID, votesPercent, votesPercentPrevious) ";
                                    dbCommand.CommandText += "VALUES (@votes, @votesPrevious, @votes2, @votes2Previous, @datafeedID, @contestID, @candidateID, @votesPercent, @votesPercentPrevious)";
                                    dbCommand.Parameters.Clear();
                                    dbCommand.Parameters.AddWithValue("@votes", entry.Value.votes);
                                    dbCommand.Parameters.AddWithValue("@votesPrevious", entry.Value.votesPrevious);
                                    dbCommand.Parameters.AddWithValue("@votes2", entry.Value.seats);
                                    dbCommand.Parameters.AddWithValue("@votes2Previous", entry.Value.seatsPrevious);
                                    dbCommand.Parameters.AddWithValue("@datafeedID", entry.Key);
                                    dbCommand.Parameters.AddWithValue("@contestID", contestID);
                                    dbCommand.Parameters.AddWithValue("@candidateID", candidateID);
                                    dbCommand.Parameters.AddWithValue("@votesPercent", entry.Value.votesPercent);
                                    dbCommand.Parameters.AddWithValue("@votesPercentPrevious", entry.Value.votesPercentPrevious);
                                    dbCommand.ExecuteNonQuery();
                                }
                            }
                        }
                    }

                    // Commit is reached only when both contests were processed with no return or
                    // exception.
                    trans.Commit();
                }
            }
            catch (Exception ex)
            {
                // Database errors are logged and not rethrown. The transaction was disposed
                // uncommitted, so no writes from this call remain.
                ErrorLog.Log(ErrorLogType.DBfeed, $"{instanceName}: UpdateMuniEvent(): {ex.Message}");
            }
        }
        /// <summary>
        /// Handles one valgsted of a region. It fetches only the summary and party documents, using
        /// regionKey, and syncs only the party contest found by valgstedID in
        /// currentPartyContestIDs. Where the municipal method indexes its lookup maps by muniID,
        /// this one indexes partyIDs, currentPartyIDs and currentSummaryCandidateIDs by regionID.
        /// There are no candidate choices on this path.
        /// </summary>
        private void UpdateRegionValgstederEvent(MySqlConnection dbConn, MySqlCommand dbCommand, int regionID, int valgstedID, int eventID, Dictionary<int, Contest> currentContestIDs, Dictionary<int, Contest> currentPartyContestIDs)
        {
            // Totals for the valgsted, filled from the summary request and written to the party
            // contest row.
            int pollsReported = 0;
            int votes = 0;
            int votesPrevious = 0;
            double votesPercent = 0.0;
            double votesPercentPrevious = 0.0;
            Dictionary<int, PartySummary> summaryItems = new Dictionary<int, PartySummary>();

            try
            {
                // Same request pattern as the municipal method: a 5000 ms timeout, a parse, and a
                // logged early return when the feed answers with a "message" property.
                string url = String.Format(URL_VALGSTEDER_SUMMARY_RESULTS, feedURL, regionKey, valgstedID);
                RestClient restClient = new RestClient(url);
                restClient.Timeout = 5000;
                var restRequest = new RestRequest(Method.GET);
                var response = restClient.Execute(restRequest);
                JObject jsonObj = JObject.Parse(response.Content);
                if (jsonObj["message"] != null)
                {
                    ErrorLog.Log("Server Error for url: " + url);
                    ErrorLog.Log("Error: " + (string)jsonObj["message"]);
                    return;
                }
                // electionProgress becomes pollsReported, which a new contest stores against a
                // fixed pollsTotal of 100.
                pollsReported = (int)jsonObj["electionProgress"];
                votes = (int)jsonObj["votesGiven"];
                votesPrevious = (int)jsonObj["lastVotesGiven"];
                votesPercent = (double)jsonObj["votesProcent"];
                votesPercentPrevious = (double)jsonObj["lastVotesProcent"];

                url = String.Format(URL_VALGSTEDER_PARTI_RESULTS, feedURL, regionKey, valgstedID);
                restClient = new RestClient(url);
                restClient.Timeout = 5000;
                restRequest = new RestRequest(Method.GET);
                response = restClient.Execute(restRequest);
                jsonObj = JObject.Parse(response.Content);
                if (jsonObj["message"] != null)
                {
                    ErrorLog.Log("Server Error for url: " + url);
                    ErrorLog.Log("Error: " + (string)jsonObj["message"]);
                    return;
                }
                foreach (JObject jObj in (JArray)jsonObj["parti"])
                {
                    PartySummary partySummary = new PartySummary();
                    partySummary.id = (int)jObj["id"];
                    partySummary.votes = (int)jObj["votesGiven"];
                    partySummary.votesPrevious = (int)jObj["lastVotesGiven"];
                    partySummary.seats = (int)jObj["seats"];
                    partySummary.seatsPrevious = (int)jObj["lastSeats"];
                    partySummary.votesPercent = (double)jObj["votesProcent"];
                    partySummary.votesPercentPrevious = (double)jObj["lastVotesProcent"];

                    // A repeated party ID makes Add throw, which aborts the whole call in the
                    // catch below.
                    summaryItems.Add(partySummary.id, partySummary);
                }
            }
            catch (Exception ex)
            {
                // A fetch failure ends the method here, before any transaction is opened.
                ErrorLog.Log(ErrorLogType.DBfeed, $"{instanceName}: UpdateRegionValgstederEvent(): {ex.Message}");
                return;
            }

            //Update DB
            try
            {
                // The contest write and its choice writes are committed together. An early return
                // inside this block leaves the transaction uncommitted, so it is rolled back on
                // dispose.
                using (var trans = dbConn.BeginTransaction())
                {
                    //Parties
                    int contestID = 0;
                    // An existing party contest for this valgsted is updated in place unless it is
                    // flagged manual. Otherwise a new one is inserted.
                    if (currentPartyContestIDs.TryGetValue(valgstedID, out Contest contest))
                    {
                        if (contest.manual) //--> Contest adjusted manually, we need to leave it be
                        {
                            //Leave it
                        }
                        else
                        {
                            contestID = contest.id;
                            // When either stored previous value is -1, the previous-election
                            // figures are written together with the current totals. Otherwise only
                            // pollsReported, votes and votesPercent are written, and only when one
                            // of them differs.
                            if (contest.votesPrevious == -1 || contest.votesPercentPrevious == -1.0)
                            {
                                dbCommand.CommandText = "UPDATE elc_contest SET pollsReported=@pollsReported, votes=@votes, votesPrevious=@votesPrevious, votesPercent=@votesPercent, votesPercentPrevious=@votesPercentPrevious WHERE ID=@id";
                                dbCommand.Parameters.Clear();
                                dbCommand.Parameters.AddWithValue("@pollsReported", pollsReported);
                                dbCommand.Parameters.AddWithValue("@votes", votes);
                                dbCommand.Parameters.AddWithValue("@votesPrevious", votesPrevious);
                                dbCommand.Parameters.AddWithValue("@votesPercent", votesPercent);
                                dbCommand.Parameters.AddWithValue("@votesPercentPrevious", votesPercentPrevious);
                                dbCommand.Parameters.AddWithValue("@id", contestID);
                                dbCommand.ExecuteNonQuery();
                            }
                            else if (contest.pollsReported != pollsReported || contest.votes != votes || contest.votesPercent != votesPercent)
                            {
                                dbCommand.CommandText = "UPDATE elc_contest SET pollsReported=@pollsReported, votes=@votes, votesPercent=@votesPercent WHERE ID=@id";
                                dbCommand.Parameters.Clear();
                                dbCommand.Parameters.AddWithValue("@pollsReported", pollsReported);
                                dbCommand.Parameters.AddWithValue("@votes", votes);
                                dbCommand.Parameters.AddWithValue("@votesPercent", votesPercent);
                                dbCommand.Parameters.AddWithValue("@id", contestID);
                                dbCommand.ExecuteNonQuery();
                            }

                            // Party choices are matched by feed party ID. Parties without an
                            // existing choice are not added to an existing contest.
                            foreach (KeyValuePair<int, PartySummary> entry in summaryItems)
                            {
                                if (contest.choices.TryGetValue(entry.Key, out Choice choice))
                                {
                                    int jsonVotes = entry.Value.votes;
                                    int jsonSeats = entry.Value.seats;

                                    // A change in votes or seats triggers the write. votesPercent
                                    // is written alongside but does not trigger a write on its
                                    // own.
                                    if (choice.votes != jsonVotes || choice.votes2 != jsonSeats)
                                    {
                                        dbCommand.CommandText = "UPDATE elc_choice SET votes=@votes, votes2=@votes2, votesPercent=@votesPercent WHERE ID=@id";
                                        dbCommand.Parameters.Clear();
                                        dbCommand.Parameters.AddWithValue("@votes", jsonVotes);
                                        dbCommand.Parameters.AddWithValue("@votes2", entry.Value.seats);
                                        dbCommand.Parameters.AddWithValue("@votesPercent", entry.Value.votesPercent);
                                        dbCommand.Parameters.AddWithValue("@id", choice.id);
                                        dbCommand.ExecuteNonQuery();
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        int areaID = 0;
                        // positions is the number of parties registered for the region in
                        // partyIDs. A valgsted with no entry in valgstedAreaIDs is still inserted,
                        // with areaID 0.
                        int positions = partyIDs[regionID].Count;
                        if (valgstedAreaIDs[regionID].ContainsKey(valgstedID)) //--> no polls in some municipality is completey normal on election night
                        {
                            Area area = valgstedAreaIDs[regionID][valgstedID];
                            if (!currentAreaIDs.TryGetValue(area.name, out areaID))
                            {
                                // If the area name has no database ID, no contest is created for
                                // this valgsted on this call, and the transaction is disposed
                                // without writes.
                                return;
                            }
                        }

                        // datafeedID holds the valgsted ID, while datafeedChar 'p' and
                        // officePartiID mark the row as a party contest.
                        dbCommand.CommandText = "INSERT INTO elc_contest (pollsTotal, pollsReported, positions, datafeedID, eventID, officeID, areaID, datafeedChar, votes, votesPrevious, votesPercent, votesPercentPrevious) ";
                        dbCommand.CommandText += "VALUES (100, @pollsReported, @positions, @datafeedID, @eventID, @officeID, @areaID, 'p', @votes, @votesPrevious, @votesPercent, @votesPercentPrevious)";
                        dbCommand.Parameters.Clear();
                        dbCommand.Parameters.AddWithValue("@pollsReported", pollsReported);
                        dbCommand.Parameters.AddWithValue("@positions", positions);
                        dbCommand.Parameters.AddWithValue("@datafeedID", valgstedID);
                        dbCommand.Parameters.AddWithValue("@eventID", eventID);
                        dbCommand.Parameters.AddWithValue("@officeID", officePartiID);
                        dbCommand.Parameters.AddWithValue("@areaID", areaID);
                        dbCommand.Parameters.AddWithValue("@votes", votes);
                        dbCommand.Parameters.AddWithValue("@votesPrevious", votesPrevious);
                        dbCommand.Parameters.AddWithValue("@votesPercent", votesPercent);
                        dbCommand.Parameters.AddWithValue("@votesPercentPrevious", votesPercentPrevious);
                        dbCommand.ExecuteNonQuery();

                        // This is the auto-increment ID of the contest just inserted, narrowed to
                        // int and used as contestID for each party choice below.
                        contestID = (int)dbCommand.LastInsertedId;
                        foreach (KeyValuePair<int, PartySummary> entry in summaryItems)
                        {
                            // A party is kept unless it is listed in partyIDs for the region but
                            // missing from currentPartyIDs for the region.
                            if (!partyIDs[regionID].ContainsKey(entry.Value.id) || currentPartyIDs[regionID].ContainsKey(entry.Value.id))
                            {
                                int candidateID = 0;
                                // currentSummaryCandidateIDs for the region maps feed party IDs to
                                // the candidateID stored on the choice row. Parties without a
                                // mapping get no row.
                                if (currentSummaryCandidateIDs[regionID].TryGetValue(entry.Value.id, out candidateID))
                                {
                                    // Seats and previous seats go into votes2 and votes2Previous,
                                    // as in the municipal party insert.
                                    dbCommand.CommandText = "INSERT INTO elc_choice (votes, votesPrevious, votes2, votes2Previous, datafeedID, contestID, candidateID, votesPercent, votesPercentPrevious) ";
                                    dbCommand.CommandText += "VALUES (@votes, @votesPrevious, @votes2, @votes2Previous, @datafeedID, @contestID, @candidateID, @votesPercent, @votesPercentPrevious)";
                                    dbCommand.Parameters.Clear();
                                    dbCommand.Parameters.AddWithValue("@votes", entry.Value.votes);
                                    dbCommand.Parameters.AddWithValue("@votesPrevious", entry.Value.votesPrevious);
                                    dbCommand.Parameters.AddWithValue("@votes2", entry.Value.seats);
                                    dbCommand.Parameters.AddWithValue("@votes2Previous", entry.Value.seatsPrevious);
                                    dbCommand.Parameters.AddWithValue("@datafeedID", entry.Key);
                                    dbCommand.Parameters.AddWithValue("@contestID", contestID);
                                    dbCommand.Parameters.AddWithValue("@candidateID", candidateID);
                                    dbCommand.Parameters.AddWithValue("@votesPercent", entry.Value.votesPercent);
                                    dbCommand.Parameters.AddWithValue("@votesPercentPrevious", entry.Value.votesPercentPrevious);
                                    dbCommand.ExecuteNonQuery();
                                }
                            }
                        }
                    }

                    // The commit covers the contest and all of its choice rows from this call.
                    trans.Commit();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown. The uncommitted transaction has been rolled
                // back, so the valgsted's rows keep their earlier values.
                ErrorLog.Log(ErrorLogType.DBfeed, $"{instanceName}: UpdateRegionValgstederEvent(): {ex.Message}");
            }
        }
    }
}
