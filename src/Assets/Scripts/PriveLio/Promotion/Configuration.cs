/*
 * Loads the ad setup, meaning the network order and the interstitial zones, from a JSON file, and
 * finds a zone by its name and its enter or leave condition.
 */
using System;
using System.IO;
using UnityEngine;

namespace PriveLio.Promotion
{
    public class Configuration
    {
        public class Order
        {
            public AdManager.AdType adType;
            public string adNetwork;
            public string primaryKey;
            public string placementID;
        }

        public Order[] order;
        public InterstitialZone[] zones;

        public static Configuration GetConfig()
        {
            var path = Application.dataPath + "/Data/text/adconfig.txt";

            // A missing file gives null rather than an empty configuration.
            if (!File.Exists(path))
                return null;

            return JsonFx.Json.JsonReader.Deserialize<Configuration>(File.ReadAllText(path));
        }

        public InterstitialZone GetZoneByCondition(string zoneName, bool isEnter)
        {
            // Returns the first matching zone or null; zones must be non-null, as Array.Find
            // throws on a null array.
            return Array.Find(zones, zone => zone.Matches(zoneName, isEnter));
        }
    }
}
