// Delegates that joined first-commit classes use but nobody declares.

/// <summary>Handler of BitmaskControl.SignalIndexChanged (the obfuscated callers' ioml.ioma event): the signal index clicked.</summary>
public delegate void SignalIndexChangedEventHandler(object sender, int index);
