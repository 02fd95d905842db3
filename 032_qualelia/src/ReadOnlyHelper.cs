// The read-only state of input controls under the name some pages use.
global using ReadOnlyHelper = ControlReadOnlyHelper;
