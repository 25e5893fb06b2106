using System;
using System.Collections.Generic;
using BLSoft;
using Newtonsoft.Json;
using RestSharp;

namespace ReaderUtils
{
    public class FlowPreferenceItem
    {
        public string name;
        public string value;
    }

    /// <summary>
    /// Reads the preferences of a Flow web service, found at a URL without scheme such as
    /// "localhost/chameleon".
    /// </summary>
    public class FlowConnect
    {
        private readonly string flowURL;

        public FlowConnect(string flowURL)
        {
            this.flowURL = flowURL;
        }

        /// <summary>The name/value list at /preferences; empty when nothing or no such list answers.</summary>
        public ICollection<FlowPreferenceItem> GetPreferences()
        {
            try
            {
                RestClient client = new RestClient("http://" + flowURL + "/preferences");
                client.Timeout = 5000;
                IRestResponse response = client.Execute(new RestRequest(Method.GET));
                return JsonConvert.DeserializeObject<List<FlowPreferenceItem>>(response.Content) ?? new List<FlowPreferenceItem>();
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.library, "FlowConnect.GetPreferences(): " + ex.Message);
                return new List<FlowPreferenceItem>();
            }
        }
    }

    public static class FlowPreferenceItems
    {
        /// <summary>The value of the named preference, or the empty string when it is absent.</summary>
        public static string GetValue(this ICollection<FlowPreferenceItem> items, string name)
        {
            foreach (FlowPreferenceItem item in items)
            {
                if (item.name == name)
                {
                    return item.value ?? string.Empty;
                }
            }
            return string.Empty;
        }
    }
}
