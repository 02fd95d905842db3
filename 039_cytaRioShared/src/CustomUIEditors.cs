/*
 * These are concrete drop-down editors built on EnumColorEditor and IntColorEditor. Each
 * constructor chooses which values the list shows and which are marked with the red cross. Enum
 * editors always list every enum member and mark the chosen ones. The sample editors share one
 * static list per type. The lines editor narrows its lists to values derived from the edited
 * instance's sample count during an edit, then restores its defaults.
 */
using System;
using System.Collections.Generic;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Shared
{
    public class OrderModeEditorIoManager : EnumColorEditor<InspectraOrderMode>
    {
        public OrderModeEditorIoManager()
        {
            //add all colored enums
            this.AddColoredEnum(InspectraOrderMode.Length);
        }
    }

    /// <summary>
    /// No value is marked here, so items draw without a cross and GetPaintValueSupported returns
    /// false.
    /// </summary>
    public class OrderModeEditorClient : EnumColorEditor<InspectraOrderMode>
    {
        public OrderModeEditorClient()
        {

        }
    }

    public class SpeedTypeEditorClient : EnumColorEditor<InspectraSpeedType>
    {
        public SpeedTypeEditorClient()
        {
            // Adding to coloredEnums directly has the same effect as AddColoredEnum.
            this.coloredEnums.Add(InspectraSpeedType.SpeedPulseCounter);
            this.coloredEnums.Add(InspectraSpeedType.SpeedPulseTrain);
        }
    }

    public class SpeedTypeEditorIoManager : EnumColorEditor<InspectraSpeedType>
    {
        public SpeedTypeEditorIoManager()
        {

        }
    }



    public class NumberOfSamplesEditor_Limited : IntColorEditor
    {
        /// <summary>
        /// The static constructor builds this list once per type, and it is handed by reference to
        /// every instance as the base's allIntegers.
        /// </summary>
        private static List<int> allIntegersStatic;
        static NumberOfSamplesEditor_Limited()
        {
            allIntegersStatic = new List<int>();
            allIntegersStatic.Add(512);
            allIntegersStatic.Add(1024);
            allIntegersStatic.Add(2048);
            allIntegersStatic.Add(4096);
            allIntegersStatic.Add(8192);
            allIntegersStatic.Add(16384);
            allIntegersStatic.Add(32768);
            allIntegersStatic.Add(65536);
            allIntegersStatic.Add(131072);
            allIntegersStatic.Add(262144);
            allIntegersStatic.Add(524288);



        }
        public NumberOfSamplesEditor_Limited()
            : base(allIntegersStatic)
        {
            // Only the two largest entries get the cross.
            this.AddColoredInt(262144);
            this.AddColoredInt(524288);

        }
    }

    public class NumberOfSamplesEditor_All : IntColorEditor
    {
        private static List<int> allIntegersStatic;
        static NumberOfSamplesEditor_All()
        {
            allIntegersStatic = new List<int>();
            allIntegersStatic.Add(512);
            allIntegersStatic.Add(1024);
            allIntegersStatic.Add(2048);
            allIntegersStatic.Add(4096);
            allIntegersStatic.Add(8192);
            allIntegersStatic.Add(16384);
            allIntegersStatic.Add(32768);
            allIntegersStatic.Add(65536);
            allIntegersStatic.Add(131072);
            allIntegersStatic.Add(262144);
            allIntegersStatic.Add(524288);



        }
        /// <summary>
        /// This editor has the same eleven values as the limited editor, with none marked.
        /// </summary>
        public NumberOfSamplesEditor_All()
            : base(allIntegersStatic)
        {
        }
    }

    public class NumberOfLinesEditor_Limited : IntColorEditor
    {
        public NumberOfLinesEditor_Limited()
            : base(new List<int>())
        {
            // Reset replaces the empty list given to the base with the default lists.
            this.Reset();



        }
        private void Reset()
        {
            this.allIntegers = new List<int>();
            this.coloredIntegers = new List<int>();
            // The marked values are the eleven powers of two from 256 to 262144.
            coloredIntegers.Add(256);
            coloredIntegers.Add(512);
            coloredIntegers.Add(1024);
            coloredIntegers.Add(2048);
            coloredIntegers.Add(4096);
            coloredIntegers.Add(8192);
            coloredIntegers.Add(16384);
            coloredIntegers.Add(32768);
            coloredIntegers.Add(65536);
            coloredIntegers.Add(131072);
            coloredIntegers.Add(262144);

           // The list shows the eleven marked values first, then the eleven values from 200 to
           // 204800, unsorted, 22 items in all.
           this.allIntegers.AddRange(coloredIntegers);

            allIntegers.Add(200);
            allIntegers.Add(400);
            allIntegers.Add(800);
            allIntegers.Add(1600);
            allIntegers.Add(3200);
            allIntegers.Add(6400);
            allIntegers.Add(12800);
            allIntegers.Add(25600);
            allIntegers.Add(51200);
            allIntegers.Add(102400);
            allIntegers.Add(204800);

        }
       
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            // When the edited object exposes NumberOfSamples, the drop-down is narrowed to two
            // entries. The first is half the count, and it is marked. The second is the count
            // divided by 2.56, truncated. For 4096 samples the entries are 2048 (marked) and 1600.
            INumberOfSamples gi = context.Instance as INumberOfSamples;
            if (gi != null)
            {
                this.allIntegers.Clear();
                this.coloredIntegers.Clear();
                this.allIntegers.Add(gi.NumberOfSamples / 2);
                this.coloredIntegers.Add(gi.NumberOfSamples / 2);

                //non recursive lines
                this.allIntegers.Add((int)(gi.NumberOfSamples / 2.56));
            }

            object ret =base.EditValue(context, provider, value);

            // Restoring the defaults after the drop-down closes makes later grid painting check
            // against the full marked set again.
            this.Reset();
            return ret;


                
        }

    }



}
