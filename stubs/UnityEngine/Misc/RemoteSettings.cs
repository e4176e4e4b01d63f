// Stand-in for Unity's UnityEngine.RemoteSettings: not the engine, a plain replacement so the scripts run on .NET.
// The values come from the local JSON file named by StandIn.RemoteSettingsFile, a flat object such as
// { "GameOverRoundsInterstitial": 3, "IsBannerEnabled": true }; with no file every call returns its default.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Remote configuration values. The file is read once, on the first Get or fetch. The fetch starts when
    /// the first handler subscribes to Updated: on the next frame the file is read and Updated is raised once.
    /// Engine.Reset forgets the values, the handlers and the fetch, so the next run reads the file again.
    /// </summary>
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        private static UpdatedEventHandler s_Updated;
        private static Dictionary<string, JsonElement> s_Values;
        private static bool s_FetchStarted;

        static RemoteSettings()
        {
            Engine.ResetStandIns += reset;
        }

        /// <summary>Raised once, on the frame after the first subscription, when the values have been read.</summary>
        public static event UpdatedEventHandler Updated
        {
            add
            {
                s_Updated += value;
                if (!s_FetchStarted)
                {
                    s_FetchStarted = true;
                    GameObject l_Fetcher = new GameObject("RemoteSettings (stand-in fetch)");
                    Object.DontDestroyOnLoad(l_Fetcher);
                    l_Fetcher.AddComponent<RemoteSettingsFetch>();
                }
            }
            remove
            {
                s_Updated -= value;
            }
        }

        public static bool GetBool(string i_Key, bool i_DefaultValue)
        {
            JsonElement l_Value;
            if (tryGet(i_Key, out l_Value) && (l_Value.ValueKind == JsonValueKind.True || l_Value.ValueKind == JsonValueKind.False))
            {
                return l_Value.GetBoolean();
            }
            return i_DefaultValue;
        }

        public static int GetInt(string i_Key, int i_DefaultValue)
        {
            JsonElement l_Value;
            int l_Result;
            if (tryGet(i_Key, out l_Value) && l_Value.ValueKind == JsonValueKind.Number && l_Value.TryGetInt32(out l_Result))
            {
                return l_Result;
            }
            return i_DefaultValue;
        }

        /// <summary>Stand-in only: the fetch's frame has come; read the file and raise Updated.</summary>
        internal static void CompleteFetch()
        {
            load();
            if (s_Updated != null)
            {
                s_Updated();
            }
        }

        private static bool tryGet(string i_Key, out JsonElement o_Value)
        {
            load();
            return s_Values.TryGetValue(i_Key, out o_Value);
        }

        private static void load()
        {
            if (s_Values != null)
            {
                return;
            }
            s_Values = new Dictionary<string, JsonElement>();
            string l_File = StandIn.RemoteSettingsFile;
            if (string.IsNullOrEmpty(l_File))
            {
                return;
            }
            try
            {
                using (JsonDocument l_Document = JsonDocument.Parse(File.ReadAllText(l_File)))
                {
                    foreach (JsonProperty l_Property in l_Document.RootElement.EnumerateObject())
                    {
                        s_Values[l_Property.Name] = l_Property.Value.Clone();
                    }
                }
            }
            catch (Exception e)
            {
                // A missing or broken file leaves every key at its default, as an offline device would.
                Console.WriteLine("RemoteSettings: cannot read " + l_File + ": " + e.Message);
                s_Values.Clear();
            }
        }

        private static void reset()
        {
            s_Updated = null;
            s_Values = null;
            s_FetchStarted = false;
        }
    }

    /// <summary>Stand-in only: completes the remote settings fetch on its first frame, then goes away.</summary>
    internal sealed class RemoteSettingsFetch : MonoBehaviour
    {
        private void Update()
        {
            RemoteSettings.CompleteFetch();
            Destroy(gameObject);
        }
    }
}
