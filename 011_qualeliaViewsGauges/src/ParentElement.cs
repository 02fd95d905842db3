/*
 * Wraps a gauge-library element so it can be displayed and compared as a parent choice. ParentName
 * builds a collection-qualified path such as "LinearGauges.Needle1" from the element's runtime
 * type and name. ToString builds a localized label instead, and equality and hashing both go
 * through ParentName.
 */
using System;
using Dundas.Gauges.WinControl;

namespace qualelia.Views.Gauges
{
    internal struct ParentElement
    {
        private NamedElement element;

        public ParentElement(NamedElement element)
        {
            this.element = element;
        }

        public string ParentName
        {
            get
            {
                string parentName = string.Empty;
                // An element of any other type gets no prefix, so the path is just its name; a
                // null element yields an empty string.
                if (this.element is CircularGauge)
                {
                    parentName = "CircularGauges.";
                }
                else if (this.element is LinearGauge)
                {
                    parentName = "LinearGauges.";
                }
                else if (this.element is NumericIndicator)
                {
                    parentName = "NumericIndicators.";
                }

                if (this.element != null)
                {
                    parentName += this.element.Name;
                }


                return parentName;
            }
        }

        public override string ToString()
        {

            // A missing parent shows the localized "none" text instead of a path.
            if (this.element == null)
            {
                return Properties.Resources.None;
            }

            string parentName = string.Empty;
            if (this.element is CircularGauge)
            {
                parentName = Properties.Resources.CircularGauges;
            }
            else if (this.element is LinearGauge)
            {
                parentName = Properties.Resources.LinearGauges;
            }
            else if (this.element is NumericIndicator)
            {
                parentName = Properties.Resources.NumericGauges;
            }

            return parentName + " > "+ this.element.Name;
        }

        public override bool Equals(object obj)
        {
            if (obj is ParentElement)
            {
                ParentElement pE = (ParentElement)obj;

                // Two wrappers around null elements compare equal, since both paths are empty.
                return this.ParentName.Equals(pE.ParentName);

            }
            return false;
        }

        public override int GetHashCode()
        {
            // Hashing the same string Equals compares keeps equal values' hashes equal.
            return this.ParentName.GetHashCode();
        }



    }
}
