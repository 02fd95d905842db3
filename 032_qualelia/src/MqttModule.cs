// The MQTT module page's (MqttModuleControl) name for the MQTT module of the configuration: iocmf (a
// CMqttModule with its connector settings, ModuleType.Mqtt).
global using MqttModule = iocmf;
