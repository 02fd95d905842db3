/*
 * Builds an archiver configuration with one profile whose signals sit on one MQTT topic and one
 * Kafka topic, loads it into the profile page, deletes the profile through the page's delete
 * handler, and checks the configuration lists afterwards.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using qualelia;
using qualelia.Controls;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;
using Xunit;

public class ArchiverProfileDeleteTests
{
    // The archiver's profile page: deleting a profile takes its signals off the MQTT and Kafka levels' topics too,
    // so the saved configuration names no removed profile (before, they kept it).
    [Fact]
    public void DeletedProfileLeavesNoSignalOnMqttOrKafkaTopics()
    {
        var ioConfig = new CIoConfig(new CModule[0], new CGroup[0]);
        var config = new ArchiverConfiguration(ioConfig);
        Profile profile = Profile.CreateProfile("Fast", ProfileType.Normal, false);
        config.Profiles.Add(profile);
        var mqttTopic = new MqttTopicConfiguration();
        // Each topic gets one signal bound to the same profile, so both levels must be cleared by
        // the one delete.
        mqttTopic.Signals.Add(new ArchiverSignal(new SignalId(1, 0, false), profile));
        var mqtt = new MqttLevelConfiguration();
        mqtt.Topics.Add(mqttTopic);
        config.MqttLevels.Add(mqtt);
        var kafkaTopic = new KafkaTimeTopicConfiguration();
        kafkaTopic.Signals.Add(new ArchiverSignal(new SignalId(1, 1, false), profile));
        var kafka = new KafkaTimeLevelConfiguration();
        kafka.Topics.Add(kafkaTopic);
        config.KafkaLevels.Add(kafka);

        using (var page = new ibahr())
        {
            page.iomax(new ibagr(ioConfig, config));
            ((ListBox)page.Controls.Find("lbProfiles", true)[0]).SelectedIndex = 1;
            // The click handler is non-public, so it is called by reflection with a null sender.
            typeof(ibahr).GetMethod("OnDeleteProfileClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(page, new object[] { null, EventArgs.Empty });
        }

        // The page is disposed by now; these checks read the same topic and profile lists built
        // above.
        Assert.DoesNotContain(profile, config.Profiles);
        Assert.Empty(mqttTopic.Signals);
        Assert.Empty(kafkaTopic.Signals);
    }
}
