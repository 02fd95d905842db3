using System;
using System.Collections.Generic;
using qualelia.IoConfiguration;

namespace qualelia.Plugins
{
    /// <summary>The server's answer to the MQTT interface page's request (MqttDiag): the state of its connectors.</summary>
    [Serializable]
    public class CMqttDiag
    {
        public List<CMqttConnectorDiag> connectors = new List<CMqttConnectorDiag>();
    }

    /// <summary>
    /// The state of one MQTT connector (module LogicalID, its broker in MqttSettings): offline or not, its topics
    /// (defined, updated), updates received, and the shortest and longest time a topic took to be updated (ms).
    /// </summary>
    [Serializable]
    public class CMqttConnectorDiag
    {
        public int LogicalID { get; set; }
        public CMqttConnectorSettings MqttSettings { get; set; }
        public bool Offline { get; set; }
        public int TopicsDefined { get; set; }
        public int TopicsUpdated { get; set; }
        public long UpdateCounter { get; set; }
        public int MinTopicUpdateTime { get; set; }
        public int MaxTopicUpdateTime { get; set; }

        public string MinTopicUpdateTimeText => MinTopicUpdateTime + " ms";
        public string MaxTopicUpdateTimeText => MaxTopicUpdateTime + " ms";
    }
}
