/*
 * A value that is either static or a reference to a signal by string id. The id field decides
 * which: the two special ids for unassigned and default mean static, and any other id means
 * dynamic. Saving, loading, comparison and hashing all follow that split.
 */
using System;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Shared
{
    [Serializable]
    public class StaticOrStringValue : StaticOrDynamicValue
	{
        protected String stringId = "";

        public StaticOrStringValue() { }

        public StaticOrStringValue(double v, bool bStaticIsDefault = false)
		{
			SetStatic(new StaticValue(v), bStaticIsDefault);
		}

		public StaticOrStringValue(bool v, bool bStaticIsDefault = false)
		{
			SetStatic(new StaticValue(v), bStaticIsDefault);
		}

		public String StringId
		{
            get { return stringId; }
		}

        public override string IdAsString
        {
            get { return stringId; }
        }

        /// <summary>
        /// Passing either special id to SetDynamic also makes the value static.
        /// </summary>
        public override bool IsStatic()
		{
			return stringId == SpecialSignalValues.UnassignedIdString || stringId == SpecialSignalValues.DefaultValueIdString;
		}

		public override bool IsDefault()
		{
			return stringId == SpecialSignalValues.DefaultValueIdString;
		}

        protected override void SetToStatic(bool bDefault)
        {
            if (bDefault)
            {
                stringId = SpecialSignalValues.DefaultValueIdString;
                return;
            }
            
            stringId = SpecialSignalValues.UnassignedIdString;
        }

        public void SetDynamic(String id)
		{
            stringId = id;
		}

		public override String ToString()
		{
			if (IsStatic())
				return staticValue.ToString();
			else
				return stringId;
		}

        protected override String SaveDynamicValueString()
        {
            return stringId;
        }

		/// <summary>
		/// The loaded text is stored as is, so a saved special id comes back as a static value.
		/// </summary>
		protected override void LoadDynamicValueString(String s)
		{
			stringId = s;
		}

		/// <summary>
		/// Two static values are equal when their static values match and both or neither are the
		/// default. Two dynamic values are equal when their ids match. A static and a dynamic value
		/// are never equal.
		/// </summary>
		public override bool Equals(Object obj)
		{
			if (obj == null)
				return false;

           StaticOrStringValue objAsSsv = obj as StaticOrStringValue;

           if (objAsSsv == null)
               return false;

           if (this.IsStatic())
           {
               return objAsSsv.IsStatic() &&
               objAsSsv.staticValue.EqualsNotOverride(this.staticValue) && 
               this.IsDefault() == objAsSsv.IsDefault();
           }
           else
           {
               return !objAsSsv.IsStatic() && 
                   objAsSsv.stringId == this.stringId;
           }
		}

		public override int GetHashCode()
		{
			if (IsStatic())
				return staticValue.GetHashCode() + IsDefault().GetHashCode();
			else
				return stringId.GetHashCode();
		}

        /// <summary>
        /// The clone gets its own static value through StaticValue.Clone, while the id string is
        /// shared; a null static value throws.
        /// </summary>
        public StaticOrStringValue Clone()
        {
            return new StaticOrStringValue(){stringId = stringId, staticValue = staticValue.Clone()};
        }
	}
}
