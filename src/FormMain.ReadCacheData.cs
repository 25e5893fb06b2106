/*
 * Rebuilds the in-memory caches for a regional and municipal election feed and makes sure matching
 * rows exist in MySQL. ReadCacheData first clears every shared dictionary on the form. When
 * regionKey is set, it reads regions, valgsted areas, parties and candidates over REST; when
 * muniKey is set, it does the same for municipalities, keeping only those under regions named in
 * regionsToUpdate. It then turns the configured filters into area IDs, loads the database IDs that
 * already exist for offices, election type, events, areas, parties and candidates, and inserts
 * whatever is missing in one transaction, recording each new ID in the same dictionaries. Any
 * exception is logged and makes the result false.
 */
using BLSoft;
using Microsoft.Win32;
using MySql.Data.MySqlClient;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace dummyReader
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Returns true only when every feed read, lookup and insert has finished. regionsToUpdate
        /// is matched against region names after the "Region " prefix has been removed, so it must
        /// hold the stripped names. Areas outside those regions are cached only at the top level:
        /// valgsted areas, parties and candidates are fetched only for matching regions and their
        /// municipalities. Each error path writes one mail log entry prefixed with instanceName and
        /// returns false straight away, leaving the dictionaries partly filled.
        /// </summary>
        private bool ReadCacheData(HashSet<string> regionsToUpdate)
        {
            // Each call rebuilds everything from scratch. Almost all of the code below uses
            // Dictionary.Add, which throws on a duplicate key, so any entry left over from an
            // earlier call would make the rebuild fail.
            partyIDs.Clear();
            muniPartyIDs.Clear();
            areaIDs.Clear();
            valgstedAreaIDs.Clear();
            valgstedMuniAreaIDs.Clear();
            areas.Clear();
            muniAreas.Clear();
            muniAreaIDs.Clear();
            muniRegionIDs.Clear();
            muniFilters.Clear();
            candidateIDs.Clear();
            allCandidateIDs.Clear();
            muniCandidateIDs.Clear();
            regionMuniCandidateIDs.Clear();
            allMuniCandidateIDs.Clear();
            currentEventIDs.Clear();
            currentAreaIDs.Clear();
            currentPartyIDs.Clear();
            currentCandidateIDs.Clear();
            currentMuniCandidateIDs.Clear();
            currentSummaryCandidateIDs.Clear();
            currentMuniSummaryCandidateIDs.Clear();

            // These are reset to 0 because the database section treats 0 as "no row found" and
            // inserts a new office or type in that case.
            electionTypeID = 0;
            officeID = 0;
            officePartiID = 0;

            // Feed IDs of the regions whose names appear in regionsToUpdate. Every later region
            // and municipality fetch is filtered through this set, so an empty regionsToUpdate
            // still caches the region list but nothing below it.
            HashSet<int> regionAreaIDsToUpdate = new HashSet<int>();

            try
            {
                // An empty regionKey skips all region feed reads. areaIDs then stays empty, and
                // because the municipality block only keeps municipalities whose parent is in
                // areaIDs, that block also ends up caching nothing.
                if (regionKey.Length > 0)
                {
                    RestClient client = new RestClient(string.Format(URL_REGIONS, feedURL, regionKey));
                    client.Timeout = -1;
                    RestRequest request = new RestRequest(Method.GET);
                    IRestResponse response = client.Execute(request);

                    // An empty or non-JSON body makes JObject.Parse throw. This call is outside
                    // the per-item try, so the outer catch logs it and returns false.
                    JObject rss = JObject.Parse(response.Content);

                    // Each item must carry id, name and seats. A missing or non-numeric value
                    // makes the cast throw, which the inner catch logs before it returns false.
                    JArray areaArray = (JArray)rss["area"];
                    foreach (JObject areaObj in areaArray)
                    {
                        try
                        {
                            Area area = new Area();
                            area.id = (int)areaObj["id"];
                            // A region is its own parent, so regions and lower areas share the
                            // same parentID/parentName fields.
                            area.parentID = area.id;
                            area.name = (string)areaObj["name"];
                            // Example: "Region X" becomes "X". This stripped name is the key in
                            // areas, the value compared with regionsToUpdate and with the filter
                            // keys, and the name later inserted into elc_area.
                            area.name = area.name.Replace("Region ", string.Empty);
                            area.parentName = area.name;
                            area.positions = (int)areaObj["seats"];

                            // areas.Add throws if two regions share a name after the prefix is
                            // stripped, and areaIDs.Add throws on a repeated id. Both cases end in
                            // the inner catch and a false result.
                            areas.Add(area.name, area);

                            // Every region goes into areas and areaIDs, but only the regions named
                            // in regionsToUpdate are marked for the detailed fetches below.
                            if (regionsToUpdate.Contains(area.name))
                            {
                                regionAreaIDsToUpdate.Add(area.id);
                            }

                            areaIDs.Add(area.id, area);
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Log(ErrorLogType.Mail, instanceName + ": " + ex.Message);
                            return false;
                        }
                    }

                    // Hent valgsteder i regionerne
                    foreach (int areaID in areaIDs.Keys)
                    {
                        // Only regions marked for update trigger the per-region valgsted request,
                        // so an update of one region costs one request here instead of one per
                        // region.
                        if (regionAreaIDsToUpdate.Contains(areaID))
                        {
                            if (areaIDs.TryGetValue(areaID, out Area regionArea))
                            {
                                string areaName = regionArea.name;

                                // The start value of 1 is always replaced, because the lookup
                                // below uses the same key and succeeds whenever the one above did.
                                // Each valgsted area therefore inherits its region's seat count,
                                // for example 41 seats for every valgsted in a 41-seat region.
                                int positions = 1;

                                if (areaIDs.TryGetValue(areaID, out Area area))
                                {
                                    positions = area.positions;

                                    client = new RestClient(string.Format(URL_VALGSTEDER, feedURL, regionKey, areaID));
                                    client.Timeout = -1;
                                    request = new RestRequest(Method.GET);
                                    response = client.Execute(request);

                                    rss = JObject.Parse(response.Content);

                                    JArray valgstedArray = (JArray)rss["valgsteder"];
                                    // valgstedAreaIDs is keyed by region feed ID, then by valgsted
                                    // ID. A valgsted ID repeated within one region makes Add
                                    // throw, which ends the method with false.
                                    valgstedAreaIDs.Add(areaID, new Dictionary<int, Area>());
                                    foreach (JObject valgstedObj in valgstedArray)
                                    {
                                        try
                                        {
                                            Area valgstedArea = new Area();
                                            // parentID and parentName point to the region.
                                            // parentName is what is later written as datafeedChar
                                            // when the valgsted is inserted into elc_area.
                                            valgstedArea.parentID = areaID;
                                            valgstedArea.id = (int)valgstedObj["id"];
                                            valgstedArea.name = (string)valgstedObj["name"];
                                            valgstedArea.parentName = areaName;
                                            valgstedArea.positions = positions;
                                            valgstedAreaIDs[areaID].Add(valgstedArea.id, valgstedArea);
                                        }
                                        catch (Exception ex)
                                        {
                                            ErrorLog.Log(ErrorLogType.Mail, instanceName + ": " + ex.Message);
                                            return false;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // A separate pass over the same marked regions fetches each region's party
                    // list. partyIDs must be complete before the regional candidate inserts, which
                    // look parties up by region.
                    foreach (int areaID in areaIDs.Keys)
                    {
                        if (regionAreaIDsToUpdate.Contains(areaID))
                        {
                            client = new RestClient(string.Format(URL_PARTIES_REGIONS, feedURL, regionKey, areaID));
                            client.Timeout = -1;
                            request = new RestRequest(Method.GET);
                            response = client.Execute(request);

                            rss = JObject.Parse(response.Content);

                            JArray partyArray = (JArray)rss["partier"];
                            // partyIDs is keyed by region feed ID, then party feed ID. This loop
                            // has no per-item try, so a malformed party goes straight to the outer
                            // catch.
                            partyIDs.Add(areaID, new Dictionary<int, Party>());
                            foreach (JObject partyObj in partyArray)
                            {
                                Party party = new Party();
                                party.id = (int)partyObj["id"];
                                // Both fields start as the full name. A non-null shortName
                                // replaces it, and an empty one falls back to the name again.
                                // Examples: null gives name, "" gives name, "AB" gives "AB". A
                                // missing shortName key yields a null token, and reading .Type on
                                // it throws.
                                party.name = party.shortName = (string)partyObj["name"];
                                if (partyObj["shortName"].Type != JTokenType.Null)
                                {
                                    party.shortName = (string)partyObj["shortName"];
                                }
                                if (party.shortName.Length == 0)
                                {
                                    party.shortName = party.name;
                                }
                                // letter may be null. The party insert uses it with a ?? fallback
                                // to an empty string.
                                party.letter = (string)partyObj["letter"];
                                partyIDs[areaID].Add(party.id, party);
                            }
                        }
                    }

                    // One request returns the candidates for the whole regionKey. Regions that are
                    // not being updated are dropped client side by their areaId.
                    client = new RestClient(string.Format(URL_CANDIDATES, feedURL, regionKey));
                    client.Timeout = -1;
                    request = new RestRequest(Method.GET);
                    response = client.Execute(request);

                    rss = JObject.Parse(response.Content);

                    JArray candidateArray = (JArray)rss["kandidats"];
                    foreach (JObject candidateObj in candidateArray)
                    {
                        try
                        {
                            Candidate candidate = new Candidate();

                            // areaId is read before anything else so that candidates of unmarked
                            // regions are skipped without parsing the rest of the item.
                            candidate.areaID = (int)candidateObj["areaId"];

                            if (!regionAreaIDsToUpdate.Contains(candidate.areaID))
                            {
                                continue;
                            }

                            candidate.id = (int)candidateObj["id"];
                            // Example: "Anna Marie Jensen, X" is cut at the comma to "Anna Marie
                            // Jensen", then split at the first space into fname "Anna" and lname
                            // "Marie Jensen". A name with no space sets only lname and leaves
                            // fname as the Candidate default.
                            string candidateName = (string)candidateObj["name"];
                            if (candidateName.Contains(","))
                            {
                                candidateName = candidateName.Substring(0, candidateName.IndexOf(','));
                            }
                            if (candidateName.Contains(" "))
                            {
                                candidate.fname = candidateName.Substring(0, candidateName.IndexOf(' '));
                                candidate.lname = candidateName.Substring(candidateName.IndexOf(' ') + 1);
                            }
                            else
                            {
                                candidate.lname = candidateName;
                            }
                            // partiID is the party's feed ID. The insert step looks it up in
                            // partyIDs under the candidate's region to find the database party.
                            candidate.partiID = (int)candidateObj["parti"]["id"];

                            // candidateIDs groups candidates by region feed ID and creates each
                            // inner dictionary on first use.
                            if (!candidateIDs.ContainsKey(candidate.areaID))
                            {
                                candidateIDs.Add(candidate.areaID, new Dictionary<int, Candidate>());
                            }
                            candidateIDs[candidate.areaID].Add(candidate.id, candidate);

                            // Regional candidate IDs must be unique across the whole feed: unlike
                            // the municipal path, a repeat here is not ignored but throws and ends
                            // the method with false.
                            allCandidateIDs.Add(candidate.id, candidate);
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Log(ErrorLogType.Mail, instanceName + ": " + ex.Message);
                            return false;
                        }
                    }
                }

                // The municipality block works like the region block, but it depends on areaIDs
                // and regionAreaIDsToUpdate from above to decide which municipalities to keep.
                if (muniKey.Length > 0)
                {
                    RestClient client = new RestClient(string.Format(URL_MUNIS, feedURL, muniKey));
                    client.Timeout = -1;
                    RestRequest request = new RestRequest(Method.GET);
                    IRestResponse response = client.Execute(request);

                    JObject rss = JObject.Parse(response.Content);

                    JArray areaArray = (JArray)rss["kommuner"];
                    foreach (JObject areaObj in areaArray)
                    {
                        try
                        {
                            Area area = new Area();
                            // parentRegionId is read first so that municipalities of unmarked
                            // regions are skipped before any other field is parsed.
                            area.parentID = (int)areaObj["parentRegionId"];

                            if (!regionAreaIDsToUpdate.Contains(area.parentID))
                            {
                                continue;
                            }

                            // A municipality whose parent is not a cached region is skipped. Its
                            // parent's name is needed below for parentName.
                            if (!areaIDs.TryGetValue(area.parentID, out Area regionArea))
                            {
                                continue;
                            }

                            area.id = (int)areaObj["id"];
                            area.name = (string)areaObj["name"];
                            // The region name stored here is later written as the municipality's
                            // datafeedChar in elc_area.
                            area.parentName = regionArea.name;

                            // muniAreas maps a municipality name to its ID, and the first
                            // municipality with a given name wins. Filter names are resolved
                            // through this map.
                            if (!muniAreas.ContainsKey(area.name))
                            {
                                muniAreas.Add(area.name, area.id);
                            }

                            if (!muniAreaIDs.ContainsKey(area.parentID))
                            {
                                muniAreaIDs.Add(area.parentID, new Dictionary<int, Area>());
                            }
                            // muniAreaIDs groups municipalities by region feed ID. A municipality
                            // ID repeated in the feed makes Add throw here, and also makes
                            // muniRegionIDs.Add throw below.
                            muniAreaIDs[area.parentID].Add(area.id, area);

                            // Reverse map from municipality ID to region ID, used by the seat,
                            // party and candidate steps to find a municipality's region.
                            muniRegionIDs.Add(area.id, area.parentID);
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Log(ErrorLogType.Mail, instanceName + ": " + ex.Message);
                            return false;
                        }
                    }

                    // Seat counts come from a separate results feed. This step must run before the
                    // municipal valgsted fetch, because each valgsted copies its municipality's
                    // positions value.
                    client = new RestClient(string.Format(URL_MUNIS_RESULTS, feedURL, muniKey));
                    client.Timeout = -1;
                    request = new RestRequest(Method.GET);
                    response = client.Execute(request);

                    rss = JObject.Parse(response.Content);

                    areaArray = (JArray)rss["area"];
                    foreach (JObject areaObj in areaArray)
                    {
                        try
                        {
                            int muniAreaID = (int)areaObj["id"];
                            // Result entries for municipalities that were not kept above, or that
                            // belong to unmarked regions, are skipped without error.
                            if (!muniRegionIDs.ContainsKey(muniAreaID))
                            {
                                continue;
                            }
                            int regionID = muniRegionIDs[muniAreaID];
                            if (!regionAreaIDsToUpdate.Contains(regionID))
                            {
                                continue;
                            }
                            int positions = (int)areaObj["seats"];
                            // This double index cannot miss: each muniRegionIDs entry was added in
                            // the same pass that put the municipality into muniAreaIDs under that
                            // region. A municipality with no result entry keeps the Area default
                            // for positions.
                            muniAreaIDs[regionID][muniAreaID].positions = positions;
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Log(ErrorLogType.Mail, instanceName + ": " + ex.Message);
                            return false;
                        }
                    }

                    // Hent partier i kommunerne
                    foreach (int areaID in areaIDs.Keys)
                    {
                        if (regionAreaIDsToUpdate.Contains(areaID))
                        {
                            // muniAreaIDs is indexed directly, so each marked region must have had
                            // at least one municipality kept above. If one has none, the
                            // KeyNotFoundException ends in the outer catch and the method returns
                            // false.
                            foreach (int muniAreaID in muniAreaIDs[areaID].Keys)
                            {
                                client = new RestClient(string.Format(URL_PARTIES_MUNIS, feedURL, muniKey, muniAreaID));
                                client.Timeout = -1;
                                request = new RestRequest(Method.GET);
                                response = client.Execute(request);

                                rss = JObject.Parse(response.Content);

                                JArray partyArray = (JArray)rss["partier"];
                                // Parties are cached per municipality, keyed by municipality ID.
                                // The insert step later puts these IDs into the same
                                // currentPartyIDs dictionary as region IDs.
                                muniPartyIDs.Add(muniAreaID, new Dictionary<int, Party>());
                                foreach (JObject partyObj in partyArray)
                                {
                                    try
                                    {
                                        Party party = new Party();
                                        party.id = (int)partyObj["id"];
                                        party.name = party.shortName = (string)partyObj["name"];
                                        // Same shortName fallback as for regional parties. Here a
                                        // malformed party is caught per item, but the method still
                                        // returns false.
                                        if (partyObj["shortName"].Type != JTokenType.Null)
                                        {
                                            party.shortName = (string)partyObj["shortName"];
                                        }
                                        if (party.shortName.Length == 0)
                                        {
                                            party.shortName = party.name;
                                        }
                                        party.letter = (string)partyObj["letter"];
                                        muniPartyIDs[muniAreaID].Add(party.id, party);
                                    }
                                    catch (Exception ex)
                                    {
                                        ErrorLog.Log(ErrorLogType.Mail, instanceName + ": " + ex.Message);
                                        return false;
                                    }
                                }
                            }
                        }
                    }

                    // Hent valgsteder i kommuner
                    foreach (int areaID in muniAreaIDs.Keys) // Region ID
                    {
                        // muniAreaIDs only holds municipalities of marked regions, so no further
                        // filtering is needed here. There is one request per municipality.
                        foreach (KeyValuePair<int, Area> kvp in muniAreaIDs[areaID])
                        {
                            // positions is the seat count set from the results feed above, and
                            // each valgsted of this municipality inherits it.
                            int positions = kvp.Value.positions; // Antal mandater i kommune
                            string areaName = kvp.Value.name;
                            client = new RestClient(string.Format(URL_MUNI_VALGSTEDER, feedURL, muniKey, kvp.Value.id));
                            client.Timeout = -1;
                            request = new RestRequest(Method.GET);
                            response = client.Execute(request);

                            rss = JObject.Parse(response.Content);

                            JArray valgstedArray = (JArray)rss["valgsteder"];
                            // valgstedMuniAreaIDs is keyed by municipality ID. The valgsted's
                            // parentName is the municipality name, and that name becomes its
                            // datafeedChar in elc_area.
                            valgstedMuniAreaIDs.Add(kvp.Key, new Dictionary<int, Area>());
                            foreach (JObject valgstedObj in valgstedArray)
                            {
                                try
                                {
                                    Area valgstedArea = new Area();
                                    valgstedArea.id = (int)valgstedObj["id"];
                                    valgstedArea.parentID = kvp.Key;
                                    valgstedArea.name = (string)valgstedObj["name"];
                                    valgstedArea.parentName = areaName;
                                    valgstedArea.positions = positions;
                                    valgstedMuniAreaIDs[kvp.Key].Add(valgstedArea.id, valgstedArea);
                                }
                                catch (Exception ex)
                                {
                                    ErrorLog.Log(ErrorLogType.Mail, instanceName + ": " + ex.Message);
                                    return false;
                                }
                            }
                        }
                    }
                    // The same URL template as the regional candidates, but filled with muniKey,
                    // so it returns the municipal candidate list.
                    client = new RestClient(string.Format(URL_CANDIDATES, feedURL, muniKey));
                    client.Timeout = -1;
                    request = new RestRequest(Method.GET);
                    response = client.Execute(request);

                    rss = JObject.Parse(response.Content);

                    JArray candidateArray = (JArray)rss["kandidats"];
                    foreach (JObject candidateObj in candidateArray)
                    {
                        try
                        {
                            Candidate candidate = new Candidate();

                            candidate.areaID = (int)candidateObj["areaId"];
                            // Only candidates whose areaId is a kept municipality pass. This also
                            // drops municipalities of unmarked regions, because only those were
                            // added to muniRegionIDs.
                            if (!muniRegionIDs.ContainsKey(candidate.areaID))
                            {
                                continue;
                            }
                            candidate.regionID = muniRegionIDs[candidate.areaID];
                            candidate.id = (int)candidateObj["id"];
                            // Entries with id 0 are skipped, so no candidate is cached or inserted
                            // under that ID.
                            if (candidate.id == 0)
                            {
                                continue;
                            }
                            string candidateName = (string)candidateObj["name"];
                            // Same name split as for regional candidates: the text before the
                            // first comma, then the first word as fname and the rest as lname.
                            if (candidateName.Contains(","))
                            {
                                candidateName = candidateName.Substring(0, candidateName.IndexOf(','));
                            }
                            if (candidateName.Contains(" "))
                            {
                                candidate.fname = candidateName.Substring(0, candidateName.IndexOf(' '));
                                candidate.lname = candidateName.Substring(candidateName.IndexOf(' ') + 1);
                            }
                            else
                            {
                                candidate.lname = candidateName;
                            }
                            candidate.partiID = (int)candidateObj["parti"]["id"];

                            // muniCandidateIDs is region, then municipality, then candidate. A
                            // candidate repeated in the same municipality is silently ignored
                            // instead of throwing.
                            if (!muniCandidateIDs.ContainsKey(candidate.regionID))
                            {
                                muniCandidateIDs.Add(candidate.regionID, new Dictionary<int, Dictionary<int, Candidate>>());
                            }
                            if (!muniCandidateIDs[candidate.regionID].ContainsKey(candidate.areaID))
                            {
                                muniCandidateIDs[candidate.regionID].Add(candidate.areaID, new Dictionary<int, Candidate>());
                            }
                            if (!muniCandidateIDs[candidate.regionID][candidate.areaID].ContainsKey(candidate.id))
                            {
                                muniCandidateIDs[candidate.regionID][candidate.areaID].Add(candidate.id, candidate);
                            }

                            // regionMuniCandidateIDs flattens the municipalities of one region, so
                            // a candidate listed in several municipalities of that region is kept
                            // once, from the first municipality read.
                            if (!regionMuniCandidateIDs.ContainsKey(candidate.regionID))
                            {
                                regionMuniCandidateIDs.Add(candidate.regionID, new Dictionary<int, Candidate>());
                            }
                            if (!regionMuniCandidateIDs[candidate.regionID].ContainsKey(candidate.id))
                            {
                                regionMuniCandidateIDs[candidate.regionID].Add(candidate.id, candidate);
                            }

                            // This flat index holds each candidate once, as listed in its first
                            // municipality. The municipal candidate inserts iterate over this
                            // collection.
                            if (!allMuniCandidateIDs.ContainsKey(candidate.id))
                            {
                                allMuniCandidateIDs.Add(candidate.id, candidate);
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Log(ErrorLogType.Mail, instanceName + ": " + ex.Message);
                            return false;
                        }
                    }
                }

                // filters maps a region name to a set of municipality names. Example: "X" -> {"A",
                // "B"} becomes muniFilters[region ID of X] = {ID of A, ID of B}. Unknown region
                // keys and unknown municipality names are dropped without error.
                foreach (KeyValuePair<string, HashSet<string>> kvp in filters)
                {
                    if (areas.ContainsKey(kvp.Key))
                    {
                        int regionID = areas[kvp.Key].id;
                        // Each region name maps to a distinct region ID, because areaIDs.Add would
                        // have thrown on a shared ID, so this Add cannot collide.
                        muniFilters.Add(regionID, new HashSet<int>());
                        foreach (string name in kvp.Value)
                        {
                            if (muniAreas.ContainsKey(name))
                            {
                                int id = muniAreas[name];
                                muniFilters[regionID].Add(id);
                            }
                        }
                    }
                }


                // Connect Timeout and Default Command Timeout are in seconds (30 and 60). utf8mb4
                // lets the names in the feed be stored as full Unicode.
                string connStr = string.Format("data source={0};user id={1};password={2};database={3};port={4};Connect Timeout=30;Default Command Timeout=60;CharSet=utf8mb4", MySQLServer, MySQLUserid, MySQLPassword, DatabaseName, MySQLPort);
                using (MySqlConnection conn = new MySqlConnection(connStr))
                {
                    // A failure to open the connection goes to the outer catch and the method
                    // returns false.
                    conn.Open();
                    using (MySqlCommand cmd = new MySqlCommand())
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.Connection = conn;

                        // hent kontorer, valgtype og events
                        cmd.CommandText = "SELECT id FROM elc_office WHERE name='Councillor'";
                        // Only the first matching row is used. If none is found, officeID stays 0
                        // and triggers the insert below.
                        using (MySqlDataReader dataReader = cmd.ExecuteReader())
                        {
                            if (dataReader.Read())
                            {
                                officeID = dataReader.GetInt32(0);
                            }
                        }
                        // The new row's ID comes from LastInsertedId, which is cast to int. From
                        // then on the ID is kept only in the field.
                        if (officeID == 0)
                        {
                            cmd.CommandText = string.Format("INSERT INTO elc_office (name, nameShort) VALUES ('{0}', '{0}')", OFFICE);
                            cmd.ExecuteNonQuery();
                            officeID = (int)cmd.LastInsertedId;
                        }

                        // Same lookup-or-insert pattern for the party office, stored in
                        // officePartiID.
                        cmd.CommandText = "SELECT id FROM elc_office WHERE name='Parti'";
                        using (MySqlDataReader dataReader = cmd.ExecuteReader())
                        {
                            if (dataReader.Read())
                            {
                                officePartiID = dataReader.GetInt32(0);
                            }
                        }
                        if (officePartiID == 0)
                        {
                            cmd.CommandText = string.Format("INSERT INTO elc_office (name, nameShort) VALUES ('{0}', '{0}')", OFFICE_PARTI);
                            cmd.ExecuteNonQuery();
                            officePartiID = (int)cmd.LastInsertedId;
                        }

                        // Same pattern for the election type. When it is missing, a row named
                        // 'Danish Regional' with all four use flags set is created.
                        cmd.CommandText = "SELECT id FROM elc_type WHERE name = 'Danish Regional'";
                        using (MySqlDataReader dataReader = cmd.ExecuteReader())
                        {
                            if (dataReader.Read())
                            {
                                electionTypeID = dataReader.GetInt32(0);
                            }
                        }
                        if (electionTypeID == 0)
                        {
                            cmd.CommandText = "INSERT INTO elc_type (name, useParties, useOffices, useAreas, usePosition, areaLabel) VALUES('Danish Regional', 1, 1, 1, 1, 'Region')";
                            cmd.ExecuteNonQuery();
                            electionTypeID = (int)cmd.LastInsertedId;
                        }

                        // Existing events are scoped to this hub, or to events with no hub when
                        // hubID is null, so events of other hubs are never matched by name.
                        if (!hubID.HasValue)
                        {
                            cmd.CommandText = "SELECT id, name FROM elc_event WHERE hubID IS NULL";
                        }
                        else
                        {
                            cmd.CommandText = string.Format("SELECT id, name FROM elc_event WHERE hubID={0}", hubID);
                        }
                        using (MySqlDataReader dataReader = cmd.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                string eventName = dataReader.GetString(1);
                                // Events are keyed by name, and the first row read wins when names
                                // repeat.
                                if (!currentEventIDs.ContainsKey(eventName))
                                {
                                    currentEventIDs.Add(eventName, dataReader.GetInt32(0));
                                }
                            }
                        }

                        // hent andre ting
                        cmd.CommandText = "SELECT ID, name FROM elc_area";
                        // Every area in the table is loaded, name to ID. Names are the only match
                        // key, so an area in the feed is inserted only when no row of that name
                        // exists.
                        using (MySqlDataReader dataReader = cmd.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                string areaName = dataReader.GetString(1);
                                if (!currentAreaIDs.ContainsKey(areaName))
                                {
                                    currentAreaIDs.Add(areaName, dataReader.GetInt32(0));
                                }
                            }
                        }

                        // datafeedChar holds the owning area's feed ID as text, which is the same
                        // value the party insert below writes. Rows whose datafeedChar is not
                        // numeric are skipped. The map is area feed ID, then party feed ID, then
                        // database ID.
                        cmd.CommandText = "SELECT ID, datafeedID, datafeedChar FROM elc_party WHERE datafeedID IS NOT NULL AND datafeedChar IS NOT NULL";
                        using (MySqlDataReader dataReader = cmd.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                string key = dataReader.GetString(2);
                                // Example: datafeedChar "1084" with datafeedID 5 and ID 77 gives
                                // currentPartyIDs[1084][5] = 77. Repeated pairs keep the first ID.
                                if (int.TryParse(key, out int partyAreaID))
                                {
                                    int datafeedID = dataReader.GetInt32(1);
                                    if (!currentPartyIDs.ContainsKey(partyAreaID))
                                    {
                                        currentPartyIDs.Add(partyAreaID, new Dictionary<int, int>());
                                    }
                                    if (!currentPartyIDs[partyAreaID].ContainsKey(datafeedID))
                                    {
                                        int value = dataReader.GetInt32(0);
                                        currentPartyIDs[partyAreaID].Add(datafeedID, value);
                                    }
                                }
                            }
                        }

                        // Existing regional candidates are found by their datafeedChar equal to
                        // regionKey and are keyed by feed ID, so the insert step can skip them.
                        cmd.CommandText = "SELECT ID, datafeedID name FROM elc_candidate WHERE datafeedChar='" + MySqlHelper.EscapeString(regionKey) + "' AND datafeedID IS NOT NULL";
                        using (MySqlDataReader dataReader = cmd.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                int datafeedID = dataReader.GetInt32(1);
                                if (!currentCandidateIDs.ContainsKey(datafeedID))
                                {
                                    currentCandidateIDs.Add(datafeedID, dataReader.GetInt32(0));
                                }
                            }
                        }
                        // Same for municipal candidates, matched on muniKey. Regional and
                        // municipal candidates are therefore kept apart even when they share a
                        // feed ID.
                        cmd.CommandText = "SELECT ID, datafeedID name FROM elc_candidate WHERE datafeedChar='" + MySqlHelper.EscapeString(muniKey) + "' AND datafeedID IS NOT NULL";
                        using (MySqlDataReader dataReader = cmd.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                int datafeedID = dataReader.GetInt32(1);
                                if (!currentMuniCandidateIDs.ContainsKey(datafeedID))
                                {
                                    currentMuniCandidateIDs.Add(datafeedID, dataReader.GetInt32(0));
                                }
                            }
                        }

                        // The first key is C.datafeedID and the second is P.datafeedID. For the
                        // summary rows inserted below, C.datafeedID is the area's feed ID, so the
                        // entry for area A and party P lands at [A][P]. The map is read again only
                        // through that area/party pair.
                        cmd.CommandText = "SELECT C.ID, P.datafeedID, C.datafeedID FROM elc_candidate C JOIN elc_party P ON C.partyID=P.ID WHERE C.datafeedID IS NOT NULL AND P.datafeedID IS NOT NULL AND C.datafeedChar='" + MySqlHelper.EscapeString(regionKey) + "'";
                        using (MySqlDataReader dataReader = cmd.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                int partyID = dataReader.GetInt32(1);
                                int candidateID = dataReader.GetInt32(2);
                                if (!currentSummaryCandidateIDs.ContainsKey(candidateID))
                                {
                                    currentSummaryCandidateIDs.Add(candidateID, new Dictionary<int, int>());
                                }
                                if (!currentSummaryCandidateIDs[candidateID].ContainsKey(partyID))
                                {
                                    currentSummaryCandidateIDs[candidateID].Add(partyID, dataReader.GetInt32(0));
                                }
                            }
                        }
                        // Same summary map for the municipal key, with municipality IDs as the
                        // first key.
                        cmd.CommandText = "SELECT C.ID, P.datafeedID, C.datafeedID FROM elc_candidate C JOIN elc_party P ON C.partyID=P.ID WHERE C.datafeedID IS NOT NULL AND P.datafeedID IS NOT NULL AND C.datafeedChar='" + MySqlHelper.EscapeString(muniKey) + "'";
                        using (MySqlDataReader dataReader = cmd.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                int partyID = dataReader.GetInt32(1);
                                int candidateID = dataReader.GetInt32(2);
                                if (!currentMuniSummaryCandidateIDs.ContainsKey(candidateID))
                                {
                                    currentMuniSummaryCandidateIDs.Add(candidateID, new Dictionary<int, int>());
                                }
                                if (!currentMuniSummaryCandidateIDs[candidateID].ContainsKey(partyID))
                                {
                                    currentMuniSummaryCandidateIDs[candidateID].Add(partyID, dataReader.GetInt32(0));
                                }
                            }
                        }

                        // indsæt/opdater
                        using (MySqlTransaction transaction = conn.BeginTransaction())
                        {
                            // Only the event inserts are inside this try. Failures in the area,
                            // party and candidate inserts further down reach the outer catch
                            // instead, and in every failing case Commit is never reached.
                            try
                            {
                                // Each of the four named events is created only when no event of
                                // that name exists in the hub scope loaded above. The hubID column
                                // is written only when hubID has a value.
                                if (!currentEventIDs.ContainsKey(regionEvent))
                                {
                                    if (!hubID.HasValue)
                                    {
                                        cmd.CommandText = string.Format("INSERT INTO elc_event (name, nameShort, date, sourceID, typeID) VALUES ('{0}', '{0}', '{1}', {2}, {3})", MySqlHelper.EscapeString(regionEvent), electionDate.ToString(MYSQL_DATETIME_FORMAT), dataSourceID, electionTypeID);
                                    }
                                    else
                                    {
                                        cmd.CommandText = string.Format("INSERT INTO elc_event (name, nameShort, date, sourceID, typeID, hubID) VALUES ('{0}', '{0}', '{1}', {2}, {3}, {4})", MySqlHelper.EscapeString(regionEvent), electionDate.ToString(MYSQL_DATETIME_FORMAT), dataSourceID, electionTypeID, hubID);
                                    }
                                    cmd.ExecuteNonQuery();
                                    // The new ID is recorded so that the same name is never
                                    // inserted twice in one run.
                                    currentEventIDs.Add(regionEvent, (int)cmd.LastInsertedId);
                                }

                                // Same insert-if-missing step for the municipal event.
                                if (!currentEventIDs.ContainsKey(muniEvent))
                                {
                                    if (!hubID.HasValue)
                                    {
                                        cmd.CommandText = string.Format("INSERT INTO elc_event (name, nameShort, date, sourceID, typeID) VALUES ('{0}', '{0}', '{1}', {2}, {3})", MySqlHelper.EscapeString(muniEvent), electionDate.ToString(MYSQL_DATETIME_FORMAT), dataSourceID, electionTypeID);
                                    }
                                    else
                                    {
                                        cmd.CommandText = string.Format("INSERT INTO elc_event (name, nameShort, date, sourceID, typeID, hubID) VALUES ('{0}', '{0}', '{1}', {2}, {3}, {4})", MySqlHelper.EscapeString(muniEvent), electionDate.ToString(MYSQL_DATETIME_FORMAT), dataSourceID, electionTypeID, hubID);
                                    }
                                    cmd.ExecuteNonQuery();
                                    currentEventIDs.Add(muniEvent, (int)cmd.LastInsertedId);
                                }

                                // Same step for the regional valgsted event.
                                if (!currentEventIDs.ContainsKey(regionValgstederEvent))
                                {
                                    if (!hubID.HasValue)
                                    {
                                        cmd.CommandText = string.Format("INSERT INTO elc_event (name, nameShort, date, sourceID, typeID) VALUES ('{0}', '{0}', '{1}', {2}, {3})", MySqlHelper.EscapeString(regionValgstederEvent), electionDate.ToString(MYSQL_DATETIME_FORMAT), dataSourceID, electionTypeID);
                                    }
                                    else
                                    {
                                        cmd.CommandText = string.Format("INSERT INTO elc_event (name, nameShort, date, sourceID, typeID, hubID) VALUES ('{0}', '{0}', '{1}', {2}, {3}, {4})", MySqlHelper.EscapeString(regionValgstederEvent), electionDate.ToString(MYSQL_DATETIME_FORMAT), dataSourceID, electionTypeID, hubID);
                                    }
                                    cmd.ExecuteNonQuery();
                                    currentEventIDs.Add(regionValgstederEvent, (int)cmd.LastInsertedId);
                                }

                                // Same step for the municipal valgsted event.
                                if (!currentEventIDs.ContainsKey(muniValgstederEvent))
                                {
                                    if (!hubID.HasValue)
                                    {
                                        cmd.CommandText = string.Format("INSERT INTO elc_event (name, nameShort, date, sourceID, typeID) VALUES ('{0}', '{0}', '{1}', {2}, {3})", MySqlHelper.EscapeString(muniValgstederEvent), electionDate.ToString(MYSQL_DATETIME_FORMAT), dataSourceID, electionTypeID);
                                    }
                                    else
                                    {
                                        cmd.CommandText = string.Format("INSERT INTO elc_event (name, nameShort, date, sourceID, typeID, hubID) VALUES ('{0}', '{0}', '{1}', {2}, {3}, {4})", MySqlHelper.EscapeString(muniValgstederEvent), electionDate.ToString(MYSQL_DATETIME_FORMAT), dataSourceID, electionTypeID, hubID);
                                    }
                                    cmd.ExecuteNonQuery();
                                    currentEventIDs.Add(muniValgstederEvent, (int)cmd.LastInsertedId);
                                }

                            }
                            catch (Exception ex)
                            {
                                // Returning here leaves the using block without calling Commit, so
                                // none of this run's event inserts are committed.
                                ErrorLog.Log(ErrorLogType.Mail, instanceName + ": " + ex.Message);
                                return false;
                            }
                            // All cached regions are inserted here, not only the marked ones. A
                            // region row uses its stripped name as name, nameShort and
                            // datafeedChar, and its feed ID as code.
                            foreach (KeyValuePair<int, Area> kvp in areaIDs)
                            {
                                if (!currentAreaIDs.ContainsKey(kvp.Value.name))
                                {
                                    cmd.CommandText = string.Format("INSERT INTO elc_area (name, nameShort, datafeedChar, code) VALUES ('{0}', '{0}', '{0}', {1})", MySqlHelper.EscapeString(kvp.Value.name), kvp.Key);
                                    cmd.ExecuteNonQuery();
                                    currentAreaIDs.Add(kvp.Value.name, (int)cmd.LastInsertedId);
                                }
                            }
                            // A municipality row takes its parent region's name as datafeedChar.
                            // Because matching is by name, a municipality that shares a name with
                            // an existing area is not inserted.
                            foreach (Dictionary<int, Area> areaDict in muniAreaIDs.Values)
                            {
                                foreach (KeyValuePair<int, Area> kvp in areaDict)
                                {
                                    if (!currentAreaIDs.ContainsKey(kvp.Value.name))
                                    {
                                        cmd.CommandText = string.Format("INSERT INTO elc_area (name, nameShort, datafeedChar, code) VALUES ('{0}', '{0}', '{1}', {2})", MySqlHelper.EscapeString(kvp.Value.name), MySqlHelper.EscapeString(kvp.Value.parentName), kvp.Key);
                                        cmd.ExecuteNonQuery();
                                        currentAreaIDs.Add(kvp.Value.name, (int)cmd.LastInsertedId);
                                    }
                                }
                            }
                            // Municipal valgsted areas follow, with the municipality name as
                            // datafeedChar. Inserting them before the regional valgsted areas
                            // means that, for equal names, the municipal one is the row created.
                            foreach (Dictionary<int, Area> areaDict in valgstedMuniAreaIDs.Values)
                            {
                                foreach (KeyValuePair<int, Area> kvp in areaDict)
                                {
                                    if (!currentAreaIDs.ContainsKey(kvp.Value.name))
                                    {
                                        cmd.CommandText = string.Format("INSERT INTO elc_area (name, nameShort, datafeedChar, code) VALUES ('{0}', '{0}', '{1}', {2})", MySqlHelper.EscapeString(kvp.Value.name), MySqlHelper.EscapeString(kvp.Value.parentName), kvp.Key);
                                        cmd.ExecuteNonQuery();
                                        currentAreaIDs.Add(kvp.Value.name, (int)cmd.LastInsertedId);
                                    }
                                }
                            }
                            // Regional valgsted areas come last, with the region name as
                            // datafeedChar.
                            foreach (Dictionary<int, Area> areaDict in valgstedAreaIDs.Values)
                            {

                                foreach (KeyValuePair<int, Area> kvp in areaDict)
                                {
                                    if (!currentAreaIDs.ContainsKey(kvp.Value.name))
                                    {
                                        cmd.CommandText = string.Format("INSERT INTO elc_area (name, nameShort, datafeedChar, code) VALUES ('{0}', '{0}', '{1}', {2})", MySqlHelper.EscapeString(kvp.Value.name), MySqlHelper.EscapeString(kvp.Value.parentName), kvp.Key);
                                        cmd.ExecuteNonQuery();
                                        currentAreaIDs.Add(kvp.Value.name, (int)cmd.LastInsertedId);
                                    }
                                }
                            }

                            // Regional parties are inserted per region. datafeedChar is the region
                            // feed ID as text, which matches how the party lookup above parses it.
                            foreach (int mainAreaID in partyIDs.Keys)
                            {
                                if (!currentPartyIDs.ContainsKey(mainAreaID))
                                {
                                    currentPartyIDs.Add(mainAreaID, new Dictionary<int, int>());
                                }
                                foreach (KeyValuePair<int, Party> kvp in partyIDs[mainAreaID])
                                {
                                    if (!currentPartyIDs[mainAreaID].ContainsKey(kvp.Key))
                                    {
                                        // letter fills both nameShort and altName, with an empty
                                        // string when the feed gave none.
                                        cmd.CommandText = string.Format("INSERT INTO elc_party (name, nameShort, altName, datafeedID, datafeedChar) VALUES ('{0}', '{1}', '{1}', {2}, '{3}')", MySqlHelper.EscapeString(kvp.Value.name), MySqlHelper.EscapeString(kvp.Value.letter ?? string.Empty), kvp.Key, mainAreaID);
                                        cmd.ExecuteNonQuery();
                                        currentPartyIDs[mainAreaID].Add(kvp.Key, (int)cmd.LastInsertedId);
                                    }

                                    // Opret summary candidates hvis ikke de eksisterer
                                    if (!currentSummaryCandidateIDs.ContainsKey(mainAreaID))
                                    {
                                        currentSummaryCandidateIDs.Add(mainAreaID, new Dictionary<int, int>());
                                    }
                                    // One summary candidate per area and party: an empty
                                    // firstName, the party name as lastName, and the area feed ID
                                    // as datafeedID. The database party ID comes from
                                    // currentPartyIDs, which the step just above guarantees holds
                                    // this party, so the index cannot miss.
                                    if (!currentSummaryCandidateIDs[mainAreaID].ContainsKey(kvp.Key))
                                    {
                                        cmd.CommandText = string.Format("INSERT INTO elc_candidate (firstName, lastName, partyID, datafeedID, datafeedChar) VALUES ('', '{0}', {1}, {2}, '{3}')", MySqlHelper.EscapeString(kvp.Value.name), currentPartyIDs[mainAreaID][kvp.Key], mainAreaID, MySqlHelper.EscapeString(regionKey));
                                        cmd.ExecuteNonQuery();
                                        currentSummaryCandidateIDs[mainAreaID].Add(kvp.Key, (int)cmd.LastInsertedId);
                                    }
                                }
                            }
                            // Kommuner
                            foreach (int mainAreaID in muniPartyIDs.Keys)
                            {
                                // Municipality IDs share currentPartyIDs with region IDs. A
                                // municipality and a region with the same feed ID would therefore
                                // share one party map.
                                if (!currentPartyIDs.ContainsKey(mainAreaID))
                                {
                                    currentPartyIDs.Add(mainAreaID, new Dictionary<int, int>());
                                }
                                foreach (KeyValuePair<int, Party> kvp in muniPartyIDs[mainAreaID])
                                {
                                    if (!currentPartyIDs[mainAreaID].ContainsKey(kvp.Key))
                                    {
                                        cmd.CommandText = string.Format("INSERT INTO elc_party (name, nameShort, altName, datafeedID, datafeedChar) VALUES ('{0}', '{1}', '{1}', {2}, '{3}')", MySqlHelper.EscapeString(kvp.Value.name), MySqlHelper.EscapeString(kvp.Value.letter ?? string.Empty), kvp.Key, mainAreaID);
                                        cmd.ExecuteNonQuery();
                                        currentPartyIDs[mainAreaID].Add(kvp.Key, (int)cmd.LastInsertedId);
                                    }

                                    // Opret summary candidates hvis ikke de eksisterer
                                    if (!currentMuniSummaryCandidateIDs.ContainsKey(mainAreaID))
                                    {
                                        currentMuniSummaryCandidateIDs.Add(mainAreaID, new Dictionary<int, int>());
                                    }
                                    if (!currentMuniSummaryCandidateIDs[mainAreaID].ContainsKey(kvp.Key))
                                    {
                                        // Municipal summary candidates are tagged with muniKey, so
                                        // they are found again through
                                        // currentMuniSummaryCandidateIDs on the next run.
                                        cmd.CommandText = string.Format("INSERT INTO elc_candidate (firstName, lastName, partyID, datafeedID, datafeedChar) VALUES ('', '{0}', {1}, {2}, '{3}')", MySqlHelper.EscapeString(kvp.Value.name), currentPartyIDs[mainAreaID][kvp.Key], mainAreaID, MySqlHelper.EscapeString(muniKey));
                                        cmd.ExecuteNonQuery();
                                        currentMuniSummaryCandidateIDs[mainAreaID].Add(kvp.Key, (int)cmd.LastInsertedId);
                                    }
                                }
                            }

                            // Regional candidates that are not yet in the database are inserted
                            // with regionKey as datafeedChar. Each new ID is recorded so that
                            // later runs skip the candidate.
                            foreach (KeyValuePair<int, Candidate> kvp in allCandidateIDs)
                            {
                                if (!currentCandidateIDs.ContainsKey(kvp.Key))
                                {
                                    int partyID = 0;
                                    // partyIDs always has the candidate's region, because
                                    // candidates were kept only for marked regions and each marked
                                    // region got a party dictionary. If the party or its database
                                    // ID is not found, partyID stays 0 and the candidate is
                                    // inserted without a party.
                                    if (partyIDs[kvp.Value.areaID].TryGetValue(kvp.Value.partiID, out Party candidateParty))
                                    {
                                        // TryGetValue sets partyID to 0 when the area or party is
                                        // missing from the database map, which sends the insert to
                                        // the version without a party.
                                        currentPartyIDs[kvp.Value.areaID].TryGetValue(candidateParty.id, out partyID);
                                    }
                                    if (partyID == 0)
                                    {
                                        cmd.CommandText = string.Format("INSERT INTO elc_candidate (firstName, lastName, datafeedChar, datafeedID) VALUES ('{0}', '{1}', '{2}', {3})", MySqlHelper.EscapeString(kvp.Value.fname), MySqlHelper.EscapeString(kvp.Value.lname), MySqlHelper.EscapeString(regionKey), kvp.Key);
                                    }
                                    else
                                    {
                                        cmd.CommandText = string.Format("INSERT INTO elc_candidate (firstName, lastName, datafeedChar, datafeedID, partyID) VALUES ('{0}', '{1}', '{2}', {3}, {4})", MySqlHelper.EscapeString(kvp.Value.fname), MySqlHelper.EscapeString(kvp.Value.lname), MySqlHelper.EscapeString(regionKey), kvp.Key, partyID);
                                    }
                                    cmd.ExecuteNonQuery();
                                    currentCandidateIDs.Add(kvp.Key, (int)cmd.LastInsertedId);
                                }
                            }

                            // Municipal candidates are inserted the same way, with muniKey as
                            // datafeedChar.
                            foreach (KeyValuePair<int, Candidate> kvp in allMuniCandidateIDs)
                            {
                                if (!currentMuniCandidateIDs.ContainsKey(kvp.Key))
                                {
                                    int partyID = 0;
                                    // muniPartyIDs always has the candidate's municipality:
                                    // candidates were kept only when their municipality is in
                                    // muniRegionIDs, and every such municipality got a party
                                    // dictionary in the fetch above.
                                    if (muniPartyIDs[kvp.Value.areaID].TryGetValue(kvp.Value.partiID, out Party candidateParty))
                                    {
                                        currentPartyIDs[kvp.Value.areaID].TryGetValue(candidateParty.id, out partyID);
                                    }
                                    if (partyID == 0)
                                    {
                                        cmd.CommandText = string.Format("INSERT INTO elc_candidate (firstName, lastName, datafeedChar, datafeedID) VALUES ('{0}', '{1}', '{2}', {3})", MySqlHelper.EscapeString(kvp.Value.fname), MySqlHelper.EscapeString(kvp.Value.lname), MySqlHelper.EscapeString(muniKey), kvp.Key);
                                    }
                                    else
                                    {
                                        cmd.CommandText = string.Format("INSERT INTO elc_candidate (firstName, lastName, datafeedChar, datafeedID, partyID) VALUES ('{0}', '{1}', '{2}', {3}, {4})", MySqlHelper.EscapeString(kvp.Value.fname), MySqlHelper.EscapeString(kvp.Value.lname), MySqlHelper.EscapeString(muniKey), kvp.Key, partyID);
                                    }
                                    cmd.ExecuteNonQuery();
                                    currentMuniCandidateIDs.Add(kvp.Key, (int)cmd.LastInsertedId);
                                }
                            }

                            // Commit runs only after every area, party and candidate insert has
                            // succeeded. An exception anywhere before this skips it.
                            transaction.Commit();
                        }
                    }
                    // The using block would also close the connection. The explicit Close runs
                    // only on the success path.
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                // Catches every failure not handled inside, including HTTP/JSON errors outside the
                // per-item tries and all database errors after the event step, and reports it as
                // false.
                ErrorLog.Log(ErrorLogType.Mail, instanceName + ": " + ex.Message);
                return false;
            }

            // Reached only when all feed reads and database writes finished and the transaction
            // was committed.
            return true;
        }
    }
}
