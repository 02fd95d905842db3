/*
 * Generates names for designer components and for views placed on a PLR view. CreateName keeps a
 * counter per component type in Counters, so later calls for the same type continue the numbering
 * and skip names already in the container. CreateUniqueName instead starts again from the given
 * name each time, adding _1, _2 and so on until no view instance on the PlrView uses that name.
 * IsValidName accepts every name, and ValidateName does nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Linq;

namespace qualelia.Client.View.Plr.Designer
{
    class NameCreationService : INameCreationService
    {
        Dictionary<String, Int32> Counters;

        public NameCreationService()
        {
            Counters = new Dictionary<String, Int32>();
        }

        public String CreateUniqueName(PlrView plrView, String name)
        {
            int Counter = 1;
            string UniqueName = name;
            while (NameExists(plrView, UniqueName))
            {
                // Suffixes are always added to the original name, never stacked: if "Chart" and
                // "Chart_1" are taken, the result is "Chart_2".
                UniqueName = string.Format("{0}_{1}", name, Counter++);
            }
            return UniqueName;
        }

        private bool NameExists(PlrView plrView, String name)
        {
            return plrView.ViewInstances.Any(instance => instance.View.ViewName == name);
        }

        public string CreateName(IContainer container, Type dataType)
        {
            Int32 Counter;
            // The key is the type's full name, but the generated name uses only its short Name.
            // Example: the counter for Button is 2 and Button3 is in the container, so the loop
            // yields Button4 and stores 4. A null container accepts the first candidate.
            if (!Counters.TryGetValue(dataType.ToString(), out Counter))
                Counter = 0;
            String Name;
            do
            {
                Counter += 1;
                Name = dataType.Name + Counter.ToString();
            } while (container != null && container.Components[Name] != null);
            Counters[dataType.ToString()] = Counter;
            return Name;
        }

        public bool IsValidName(string name)
        {
            return true;
        }

        public void ValidateName(string name)
        {
        }
    }
}
