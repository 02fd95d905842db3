/*
 * Defines license records that can be compared, cloned and stored as XML elements. The abstract
 * base holds a Name and reads or writes it as a Name element. Each subclass calls the base for
 * Name and then handles its own single field: an integer priority or a boolean reserved flag. Two
 * licenses are equal only if they are of the same subclass with equal fields, and Clone builds a
 * fresh instance through the typed CopyTo overloads.
 */
using System;
using System.Collections.Generic;
using qualelia.CaptureCAM.Utility;
using System.Xml;

namespace qualelia.CaptureCAM
{
    public abstract class SACLicense : ICloneable
    {
        public abstract object Clone();

        public string Name
        {
            get;
            set;
        }

        public SACLicense()
        {
            // Name starts empty rather than null because Equals and GetHashCode call methods on it
            // directly.
            Name = "";
        }

        public virtual void SaveToXml(XmlWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "Name", Name);
        }

        public virtual void LoadFromXml(XmlNode node)
        {
            // The current Name is passed as the default, so a missing Name element keeps the
            // existing value.
            Name = XmlHelper.LoadElementString(node, "Name", Name);
        }

        public override bool Equals(object obj)
        {
            SACLicense other = obj as SACLicense;
            if (other == null)
                return false;
            // Dispatches to the virtual typed overload, so a subclass's field comparison also
            // applies through object.Equals.
            return Equals(other);
        }

        public virtual bool Equals(SACLicense other)
        {
            if (other == null)
                return false;
            // An ordinal, case-sensitive comparison of the names.
            return Name.Equals(other.Name);
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }

        /// <summary>
        /// Copies only the base field. The subclass overloads call this and then copy their own
        /// field.
        /// </summary>
        public void CopyTo(SACLicense lic)
        {
            lic.Name = this.Name;
        }
    }

    public class SACPriorityLicense : SACLicense
    {
        private int priority;
        public int Priority 
        {
            get { return priority; }
            set { priority = value; }
        }

        public SACPriorityLicense()
            : base()
        {
            Priority = 0;
        }

        public override void SaveToXml(XmlWriter xmlOut)
        {
            base.SaveToXml(xmlOut);
            XmlHelper.AddElement(xmlOut, "Priority", priority);
        }

        public override void LoadFromXml(XmlNode node)
        {
            base.LoadFromXml(node);
            this.Priority = XmlHelper.LoadElementInt(node, "Priority", this.Priority);
        }

        public override bool Equals(SACLicense other)
        {
            // An instance of another subclass never equals a priority license, even when the Name
            // is the same.
            SACPriorityLicense thisOther = other as SACPriorityLicense;
            if (thisOther == null)
                return false;
            if (!base.Equals(thisOther))
                return false;
            return Priority == thisOther.Priority;
        }

        public override int GetHashCode()
        {
            // The hash is the name hash plus the priority, with wrapping arithmetic; for example,
            // priority 3 adds 3. Equal licenses give equal sums because Equals compares both
            // fields.
            return base.GetHashCode() + priority.GetHashCode();
        }

        /// <summary>
        /// This is a new overload, not an override. It is chosen only when the argument's static
        /// type is SACPriorityLicense, as it is in Clone.
        /// </summary>
        public void CopyTo(SACPriorityLicense lic)
        {
            base.CopyTo(lic);
            lic.Priority = this.Priority;
        }

        public override object Clone()
        {
            SACPriorityLicense newSPLic = new SACPriorityLicense();
            this.CopyTo(newSPLic);
            return newSPLic;
        }

    }

    public class SACReservedLicense : SACLicense
    {
        private bool bPDALicense;
        public bool PDALicense
        {
            get { return bPDALicense; }
            set { bPDALicense = value; }
        }

        public SACReservedLicense()
            : base()
        {
            // Reserved licenses default PDALicense to true, while priority licenses default their
            // field to 0.
            PDALicense = true;
        }

        public override void SaveToXml(XmlWriter xmlOut)
        {
            base.SaveToXml(xmlOut);
            XmlHelper.AddElement(xmlOut, "PDALicense", bPDALicense);
        }

        public override void LoadFromXml(XmlNode node)
        {
            base.LoadFromXml(node);
            // The current flag is passed as the default, so a missing PDALicense element keeps it.
            this.PDALicense = XmlHelper.LoadElementBool(node, "PDALicense", this.PDALicense);
        }

        public override bool Equals(SACLicense other)
        {
            SACReservedLicense thisOther = other as SACReservedLicense;
            if (thisOther == null)
                return false;
            if (!base.Equals(thisOther))
                return false;
            return PDALicense == thisOther.PDALicense;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() + PDALicense.GetHashCode();
        }

        public void CopyTo(SACReservedLicense lic)
        {
            base.CopyTo(lic);
            lic.PDALicense = this.PDALicense;
        }

        public override object Clone()
        {
            SACReservedLicense newSRLic = new SACReservedLicense();
            this.CopyTo(newSRLic);
            return newSRLic;
        }

    }


}
