/*
 * Defines an attribute that may be applied to an assembly more than once; its constructor accepts
 * one string and discards it without storing it.
 */
using System;
using qualelia;
using qualelia.Plugins;
using qualelia.Processing;
using qualelia.Utility;
using System.Security;
using BrateFenWrapper;
using System.Security.AccessControl;
using qualelia.Properties;
using qualelia.Logging;
using qualelia.Driver;
using qualelia.IoConfiguration;
using qualelia.HW;

[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
class AssemblyLabelAttribute : Attribute
{
   public AssemblyLabelAttribute(string s)
   { }
}
