// The machine vision module pages name a module's signals (the entities of its links) data values, and a signal
// whose value is a text a text data value: both are the configuration's signal (iocbao), whose CurrentTextValue
// is its current value as a text.
global using DataValue = iocbao;
global using DataValueText = iocbao;
