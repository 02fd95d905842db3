/*
 * Keeps a bindable list of CreatorField wrappers parallel to a List<TextField>. Every reorder,
 * addition and removal is applied at the same index in both lists, so position i always wraps
 * fields[i]. UpdateList rebuilds the wrappers only when a different list is passed; for the same
 * list it just hands every wrapper the new config. Both paths end with one Reset notification. The
 * ITypedList members expose CreatorField's properties to a bound grid.
 */
using qualelia.Data;
using System.Collections.Generic;
using System.ComponentModel;

namespace qualelia.Client.IoManager.TextCreator
{
	using qualelia.IoConfiguration;

	class CreatorFields : BindingList < CreatorField >, ITypedList
    {
		private List < TextField > fields;

		private CIoConfig config;

        public CreatorFields()
        {
            AllowNew = true;
        }

		public void UpdateList ( List < TextField > fields , CIoConfig config )
		{
			this . config = config;
			if ( this . fields != fields )
			{
			    // Change events are suppressed during the rebuild, so the grid sees only the
			    // single Reset raised at the end.
			    RaiseListChangedEvents =  false;
				Clear ();
				if ( fields . Count > 0 )
				{
					foreach ( TextField field in fields )
					{
						Add ( new CreatorField ( field , config ) );
					}
				}
				this . fields = fields;
			    RaiseListChangedEvents =  true;
			}
			else 
			{
				foreach ( var item in this )
				{
					item . UpdateConfig ( config );
				}
			}
			OnListChanged ( new ListChangedEventArgs ( ListChangedType . Reset , 0 ) );
		}

		/// <summary>
		/// Swaps the item with its predecessor in both lists, for example index 2 with index 1.
		/// Index 0 cannot move up and returns false.
		/// </summary>
		public bool IncreaseItem ( int index )
		{
            if (index <= 0)
                return false;
		    CreatorField c = this[index];
            this[index] = this[index - 1];
		    this[index - 1] = c;
            TextField t = fields[index];
            fields[index] = fields[index - 1];
            fields[index - 1] = t;
            return true;
		}

		/// <summary>
		/// Swaps the item with its successor in both lists. The last index cannot move down and
		/// returns false.
		/// </summary>
		public bool DecreaseItem ( int index )
		{
            if (index >= Count - 1)
                return false;
            CreatorField c = this[index];
            this[index] = this[index + 1];
            this[index + 1] = c;
            TextField t = fields[index];
            fields[index] = fields[index + 1];
            fields[index + 1] = t;
            return true;
		}

		/// <summary>
		/// Runs for grid-created rows, which AllowNew enables. It needs fields and config from an
		/// earlier UpdateList. The new TextField is appended to the backing list before its
		/// wrapper, so both lists grow at the same index.
		/// </summary>
		protected override object AddNewCore()
		{
			TextField field = new TextField ();
			fields.Add ( field );
            CreatorField selfield = new CreatorField(field, config);
            Add(selfield);
            return selfield;
		}

		/// <summary>
		/// Removes the wrapper first and then the TextField at the same index, keeping the two
		/// lists aligned.
		/// </summary>
		protected override void RemoveItem ( int index )
		{
			base . RemoveItem ( index );
			fields . RemoveAt ( index );
		}

		#region ITypedList Members

		public PropertyDescriptorCollection GetItemProperties ( PropertyDescriptor [ ] listAccessors )
		{
			return TypeDescriptor . GetProperties ( typeof ( CreatorField ) );
		}

		public string GetListName ( PropertyDescriptor [ ] listAccessors )
		{
			return "CreatorField";
		}
		#endregion
	}
}
