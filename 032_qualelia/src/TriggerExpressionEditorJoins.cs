// The trigger expression editor (src/TriggerExpressionEditor.cs) names under their readable names
// the classes the built files hold under obfuscated ones:
// - its configuration descriptor is the I/O configuration (iocagx.CreateConfiguration), which the
//   trigger module page hands in (iomcz.iocc);
// - its expression provider is the trigger module page that opens it (TriggerModuleControl: ioma
//   takes the applied trigger, iomd ends the editing);
// - the trigger it edits is a trigger signal of the module (iocbjm: ioea is its expression);
// - its pages implement ITriggerPage (iork loads an expression, iorl writes it back, iorm gets the signals);
//   the edge, level and constant pages are iomaah, iomaag and iomaaf.
global using ConfigurationDescriptor = iocagx;
global using ExpressionProvider = qualelia.Controls.TriggerModuleControl;
global using TriggerInfo = iocbjm;
global using EdgeTriggerPage = iomaah;
global using LevelTriggerPage = iomaag;
global using ConstantTriggerPage = iomaaf;
