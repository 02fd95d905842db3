/*
 * Keeps one shared registry of MQTT client ids per IP address, so that the same id is not handed
 * out twice for one address. Each id is stored under its IP with a flag that marks it as an
 * archiver id or not. IsValidId checks an id and reserves it in one step. GetDefaultClientId keeps
 * generating candidates until one of them reserves. Clear releases every id of one kind across all
 * addresses, and all three methods lock the same instance.
 */
using System;
using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
    public class MqttIdDuplicatesChecker
    {
        /// <summary>
        /// Outer key is the IP, inner key the client id, inner value true when the id was reserved
        /// by an archiver.
        /// </summary>
        private Dictionary<string, Dictionary<string, bool>> currentIds;
        static MqttIdDuplicatesChecker localInstance;

        private MqttIdDuplicatesChecker()
        {
            currentIds = new Dictionary<string, Dictionary<string, bool>>();
        }

        public static MqttIdDuplicatesChecker Instance
        {
            get
            {
                if (localInstance == null)
                    localInstance = new MqttIdDuplicatesChecker();
                return localInstance;
            }
        }

        public string GetDefaultClientId(string Ip, bool isArchiver)
        {
            string clientId;
            DateTime now = DateTime.Now;
            // The lock is re-entrant, so the nested lock taken inside IsValidId on the same thread
            // does not block.
            lock (this)
            {
                do
                {
                    // The candidate is a prefix plus a yyMMddhhmmss stamp. If that id is already
                    // taken for this IP, the stamp moves forward one second and the loop tries
                    // again, so a stamp ending 0930 is retried as 0931.
                    clientId = CMqttConnectorSettings.SanitizeId((isArchiver ? "qualeliaPDAMQTTstore" : "qualeliaPDAMQTT") + now.ToString("yyMMddhhmmss"));
                    now = now.AddSeconds(1);
                } while ( !IsValidId(Ip, clientId, isArchiver) );
            }
            return clientId;
        }

        /// <summary>
        /// A true result means the id is now recorded for that IP. Calling this twice with the same
        /// IP and id returns true, then false.
        /// </summary>
        public bool IsValidId(string Ip, string ClientId, bool isArchiver)
        {
            lock (this)
            {
                if (!currentIds.ContainsKey(Ip))
                    currentIds.Add(Ip, new Dictionary<string, bool>());
                if (currentIds[Ip].ContainsKey(ClientId))
                    return false;
                currentIds[Ip].Add(ClientId, isArchiver);
                return true;
            }
        }

        public void Clear(bool isArchiver)
        {
            lock (this)
            {
                foreach (var dev in currentIds.Values)
                {
                    // Keys are collected first and removed afterwards, because removing from a
                    // dictionary while enumerating it throws. Emptied per-IP dictionaries are
                    // kept.
                    List<string> keysToDelete = new List<string>();
                    foreach (var ids in dev)
                    {
                        if (ids.Value == isArchiver)
                            keysToDelete.Add(ids.Key);
                    }
                    foreach (var key in keysToDelete)
                    {
                        dev.Remove(key);
                    }
                }
            }
        }
    }
}
