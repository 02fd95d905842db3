// The spinner helpers of 039 (qualelia.Utility.NumericUpDownHelper) for the pages in the global namespace
// that call them without importing qualelia.Utility (S7Ana200ConfigControl).
global using NumericUpDownHelper = qualelia.Utility.NumericUpDownHelper;
