/*
 * Tests the offline trend's file data code in View.GraphMan.dll without compile-time references to
 * it. Each type is looked up by its full name in the loaded assembly and created with binding
 * flags that also reach non-public constructors. Each test sets the object's fields by name,
 * invokes one method and checks what comes back. The three tests cover mapping a time signal onto
 * a length signal, reading the unit of length from a text file's info rows, and placing a
 * percentage X range on a file's time range.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace View.GraphMan.Tests
{
    /// <summary>The offline trend's file data: signals converted to length, text files read.</summary>
    public class FileDataTests
    {
        /// <summary>
        /// Loaded once, from the directory the test assembly runs in. If the DLL is absent, the
        /// type initializer fails, and with it every test in the class.
        /// </summary>
        static readonly Assembly Asm = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(typeof(FileDataTests).Assembly.Location), "View.GraphMan.dll"));
        /// <summary>
        /// Public and non-public instance members, used both to find constructors and to find
        /// methods.
        /// </summary>
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Builds a ReadSignal&lt;double&gt; and sets its sample array, time base and X offset as
        /// fields. In the first test, the data signal's offset of 2·TicksPerSecond, with one sample
        /// per TicksPerSecond, puts its first value at 2 s.
        /// </summary>
        static object Signal(double[] data, long timeBase, long xOffset)
        {
            // Passing true makes a renamed or missing type throw TypeLoadException here rather
            // than return null.
            Type t = Asm.GetType("qualelia.View.GraphMan.Data.ReadSignal`1", true).MakeGenericType(typeof(double));
            object s = Activator.CreateInstance(t);
            t.GetField("Data").SetValue(s, data);
            t.GetField("TimeBase").SetValue(s, timeBase);
            t.GetField("XOffset").SetValue(s, xOffset);
            return s;
        }

        /// <summary>
        /// A length signal (0 m, 1 m, … one a second) that starts 2 s before the data signal (10, 11, … from 2 s):
        /// the data over length starts at 2 m with the value 10, where the length was at the data's first sample.
        /// </summary>
        [Fact]
        public void LengthSignalStartingBeforeTheDataPlacesTheDataAtItsLength()
        {
            object lengths = Signal(new double[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 }, TimeSpan.TicksPerSecond, 0);
            object signal = Signal(new double[] { 10, 11, 12, 13, 14, 15, 16, 17 }, TimeSpan.TicksPerSecond, 2 * TimeSpan.TicksPerSecond);
            Type processorType = Asm.GetType("qualelia.View.GraphMan.Data.FileDataProcessor", true);
            // The processor's one-argument constructor is called with null.
            object processor = Activator.CreateInstance(processorType, All, null, new object[] { null }, null);
            // TimeToLength is picked by its exact parameter types (signal type, lengths type,
            // double), so only that overload can be invoked.
            object result = processorType.GetMethod("TimeToLength", All, null, new[] { signal.GetType(), lengths.GetType(), typeof(double) }, null)
                .Invoke(processor, new object[] { signal, lengths, 1.0 });
            var data = (double[])result.GetType().GetField("Data").GetValue(result);
            Assert.Equal(10, data[0], 6);
            Assert.Equal(2 * TimeSpan.TicksPerSecond, (long)result.GetType().GetField("XOffset").GetValue(result));
        }

        /// <summary>A length-based text file whose info rows give the unit of length "mm" shows that unit, not the default "m".</summary>
        [Fact]
        public void TextFileUnitOfLengthComesFromTheFile()
        {
            // GetTempFileName creates an empty file. The finally block deletes it even when an
            // assertion fails.
            string file = Path.GetTempFileName();
            try
            {
                // Five rows: a header, the unit-of-length info row, a comment row and two data
                // rows. Counted from zero, RowInfoFields 1 is the unit row and RowData 3 is the
                // first data row "1\t2".
                File.WriteAllText(file, "a\tb\n$QDR_UnitOfLength\tmm\nComment\tx\n1\t2\n3\t4\n");
                Type settingsType = Asm.GetType("qualelia.View.GraphMan.TextFileSettings", true);
                // The true argument lets a non-public parameterless constructor be used.
                object settings = Activator.CreateInstance(settingsType, true);
                settingsType.GetField("Delimiter").SetValue(settings, '\t');
                settingsType.GetField("HasInfoFields").SetValue(settings, true);
                settingsType.GetField("RowInfoFields").SetValue(settings, 1);
                settingsType.GetField("RowData").SetValue(settings, 3);
                settingsType.GetField("Lengthbased").SetValue(settings, true);
                Type readerType = Asm.GetType("qualelia.View.GraphMan.Data.TextFileReader", true);
                object reader = Activator.CreateInstance(readerType, All, null, new[] { settings }, null);
                // Open gets the file path and three nulls. GetConfig runs after it and before the
                // info field is read, in that order.
                readerType.GetMethod("Open", All).Invoke(reader, new object[] { file, null, null, null });
                readerType.GetMethod("GetConfig", All).Invoke(reader, null);
                Assert.Equal("mm", (string)readerType.GetMethod("ReadInfoField", All).Invoke(reader, new object[] { null, "$QDR_UnitOfLength" }));
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// The offline trend's X axis set to show 50 % of a file whose time runs from -5 s to 5 s starts its window at
        /// the file's beginning: -5 s to 0 s.
        /// </summary>
        [Fact]
        public void PercentageRangeStartsAtTheFilesBeginning()
        {
            Type managerType = Asm.GetType("qualelia.View.GraphMan.OfflineEmbeddedGraphManager", true);
            using (var manager = (System.Windows.Forms.Control)Activator.CreateInstance(managerType, All, null, new object[] { new TestHost() }, null))
            {
                MethodInfo createGraph = managerType.GetMethod("CreateGraph", new[] { Asm.GetType("qualelia.View.GraphMan.GraphType", true), typeof(int) });
                // The GraphType value is parsed from its name through the parameter's own type,
                // since the enum is reachable only by reflection.
                createGraph.Invoke(manager, new[] { Enum.Parse(createGraph.GetParameters()[0].ParameterType, "YT"), -1 });
                object axis = managerType.GetProperty("XAxis").GetValue(manager);
                object config = axis.GetType().GetProperty("Config").GetValue(axis);
                Type modeType = config.GetType().GetField("RangeMode").FieldType;
                // The axis configuration is changed in place through its fields.
                config.GetType().GetField("RangeMode").SetValue(config, Enum.Parse(modeType, "Percentage"));
                config.GetType().GetField("RangePercentage").SetValue(config, 50f);
                long second = TimeSpan.TicksPerSecond;
                // The file is 10 s long; 50 % of it is 5 s, counted from the beginning, so the
                // window is XTicks -5 s and YTicks 0.
                axis.GetType().GetMethod("SetFileRange").Invoke(axis, new object[] { new qualelia.Client.Data.TimeRange(-5 * second, 5 * second) });
                Assert.Equal(-5 * second, (long)axis.GetType().GetProperty("XTicks").GetValue(axis));
                Assert.Equal(0, (long)axis.GetType().GetProperty("YTicks").GetValue(axis));
            }
        }
    }
}
