/*
 * Provides a drop-down list of S7 symbols read from the datablock named by Source. The list starts
 * with a None entry. When a name was set that the datablock lacks, it ends with an extra entry for
 * that name. AdjustItems rebuilds the list only when the datablock index from getDB differs from
 * the cached one, and SymbolName, Source, SelectSymbol and OnDropDown all go through it. Setting
 * Source or calling SelectSymbol first writes -1 to mCachedDBIndex to invalidate that cache. SetDB
 * and GetDB use the "(DBn)" suffix that AdjustItems appends to entry names.
 */
using System;
using System.Windows.Forms;
using qualelia.Plugins;
using qualelia.Utility;
using qualelia.IoConfiguration;

namespace qualelia.Controls
{
    class S7SymbolSelector : S7SymbolSelectorComboBox
    {
        protected string mOldText;
        /// <summary>
        /// The None entry, which AdjustItems always inserts first; SymbolName treats its text as an
        /// empty name.
        /// </summary>
        protected list_item mList;
        /// <summary>
        /// Extra entry for a name not found among the datablock's symbols, appended last on each
        /// rebuild; null when there is none.
        /// </summary>
        protected list_item mSelection;
        protected bool mAdjustingItems;
        /// <summary>
        /// Index of the datablock the current items were built from; int.MinValue records a list
        /// built without a datablock, and -1 is written to invalidate the cache.
        /// </summary>
        protected int mCachedDBIndex;
        protected string mCachedSource;
        protected bool mIsOutputSelector;
        
        public S7SymbolSelector() : base()
        {
            mCachedDBIndex = -1;
            ImageList = CImageList.instance();
            mCachedSource = "";
            mOldText = null;
            mList = new list_item(Strings.None, CImageList.iSplitter);
            mSelection = null;
            mAdjustingItems = false;

            DropDownStyle = ComboBoxStyle.DropDownList;
            // With an empty source getDB returns null, so this first call records int.MinValue and
            // fills the list with only the None entry.
            AdjustItems();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && ImageList != null)
            {
                // The property is cleared before the list is disposed, so base.Dispose no longer
                // reaches it.
                var imagelist = ImageList;
                ImageList = null;
                imagelist.Dispose();
            }
            base.Dispose(disposing);
        }

		[System.ComponentModel.Browsable(false)]
		public String SymbolName
		{
			get
			{
                // The None entry reads back as an empty name, so callers never see its display
                // text.
                if (Text == mList.symbol_name) return "";
                return Text;
			}
			set
			{
                // Null or empty drops any extra entry and shows None.
                if (string.IsNullOrEmpty(value))
                {
                    if (mSelection != null)
                        SelectSymbol(null);
                    SelectedItem = mList;
                    Text = mList.symbol_name;
                    return;
                }

                AdjustItems(); // make sure our item are updated 
                list_item the_one = null;
                // Exact, case-sensitive match on the display text, so a name that carries a
                // "(DBn)" suffix must be passed with that suffix.
                foreach (list_item item in base.Items)
                {
                    if (item.symbol_name == value)
                    {
                        the_one = item;
                        break;
                    }
                }
                        
                if (the_one == null) // not found, add new one
                    SelectSymbol(value);
                else 
                    if (mSelection != null && mSelection != the_one)
                        SelectSymbol(null);

                // the_one is null only when an extra entry was just created for value, and that
                // entry then becomes the selection.
                SelectedItem = the_one ?? mSelection;
                Text = value;
			}
		}

        public string Source
        {
            get
            {
                return mCachedSource;
            }
            set
            {
                // An unchanged source returns early; a null source is stored as empty, which makes
                // getDB return null.
                if (mCachedSource == value) return;
                mCachedSource = value;
                if (mCachedSource == null)
                    mCachedSource = "";
                mCachedDBIndex = -1;
                // Re-applying the current name rebuilds the list from the new source and selects
                // the same name again, adding it as an extra entry if the new datablock lacks it;
                // the None entry reads back empty and is reselected.
                SymbolName = SymbolName;
            }
        }

        public bool OutputsOnly
        {
            get
            {
                return mIsOutputSelector;
            }
            set
            {
                mIsOutputSelector = value;
            }
        }

        public bool SetDB(int db)
        {
            // Example: db 12 looks for an entry ending in "(DB12)", such as "Motor (DB12)"; an
            // entry named just "DB12" carries no suffix and is not found. Returns false and leaves
            // the selection alone when nothing matches.
            string s = "(DB" + db.ToString() + ")";
            foreach (list_item item in Items)
            {
                if (item.symbol_name.EndsWith(s))
                {
                    SelectedItem = item;
                    Text = item.symbol_name;
                    return true;
                }
            }
            return false;
        }

        public int GetDB()
        {
            list_item item = SelectedItem as list_item;
            if (item == null || !item.symbol_name.EndsWith(")"))
                return -1;

            string s = item.symbol_name;
            // Example: "Motor (DB12)" has " (DB" at index 5, so the substring starts at 9 and
            // spans 12 - 5 - 4 - 1 = 2 characters, giving "12". An index of 0 or below, or digits
            // that don't parse, give -1.
            int index = s.LastIndexOf(" (DB");
            if (index <= 0)
                return -1;

            s = s.Substring(index + 4, s.Length - index - 4 - 1);
            int res;
            if (int.TryParse(s, out res))
                return res;
            return -1;
        }

        protected S7Datablock getDB()
        {
            if (string.IsNullOrEmpty(mCachedSource)) 
                return null;

            // useOfUUUPos(false) is applied to the shared accessor before each fetch.
            S7SymbolAccessor.Instance.useOfUUUPos(false);
            
            S7Datablock db = S7SymbolAccessor.Instance.getDatablockAndUpdateIfOlder(mCachedSource);
            // An incomplete datablock is filled before AdjustItems reads its subobjects.
            if (db != null && !db.isComplete)
                db.fillComplete();

            return db;
        }

        protected void SelectSymbol(string name)
        {
            // Selecting the same extra name again does nothing and avoids a rebuild.
            if (mSelection != null && mSelection.symbol_name == name)
                return;
            
            if (name != null)
                mSelection = new list_item(name, CImageList.iS7Symbol);
            else
                mSelection = null;

            // Invalidating the cache lets the following AdjustItems rebuild the list, so the extra
            // entry is added or removed.
            mCachedDBIndex = -1;
            AdjustItems();
        }

 		protected override void OnDropDown(System.EventArgs e)
		{
			base.OnDropDown (e);
			
			// store display value
			mOldText = Text; 
			
			if (AdjustItems()) // some items were adjusted, so select index again
				SelectedItem = mOldText;
		}

		// adjust available items.
		// return true if selected item is changed (re-selection required)
		private bool AdjustItems()
		{
			// Returns false without touching Items when the datablock index, or its absence,
			// matches the cache; otherwise it rebuilds every entry and returns true.
			S7Datablock db = getDB();
            if (null == db)
            {
                if (mCachedDBIndex == int.MinValue)
                    return false;
                mCachedDBIndex = int.MinValue;
            }
            else
            {
                if (mCachedDBIndex == db.index)
                    return false;
                mCachedDBIndex = db.index;
            }

            mAdjustingItems = true;
			
			// remove all items
			Items.Clear();
			
			// insert None image
            Items.Add(mList);

            // add the database items
			if (db != null)
			{
				// Block datablocks list their symbols under the "BLOCKS" subobject, with prefixes
				// stripped and per-type images; other datablocks use "DBS". Only the first
				// subobject with that name is used.
				bool useNrs = db.isBlock;
				string DBorCODE = (useNrs) ? "BLOCKS" : "DBS";

                foreach (S7Subobject subobject in db.subObjects)
                {
                    if (subobject.Name == DBorCODE)
                    {
                        foreach (S7Symbol sym in subobject.symbols)
                        {
                            // skip item when "is output" test fails
                            if (OutputsOnly)
                            {
                                sym.dataBlockNr();
                                // In outputs-only mode a symbol is kept only when it has
                                // descriptors, is not an input, and its first descriptor is an
                                // S7IODescriptor with ioType 1.
                                if (sym.descrs.Count == 0 || sym.isInput())
                                    continue;
                                S7IODescriptor descr = sym.descrs[0] as S7IODescriptor;
                                if (descr == null || descr.ioType != 1)
                                    continue;
                            }

                            string symb_name = sym.Name;

                            if (useNrs)
                            {
                                // Example: "FB.Motor" becomes "Motor"; a dot at the start or end
                                // leaves the name unchanged.
                                int colon_index = symb_name.IndexOf('.');
                                if (colon_index > 0 && colon_index < symb_name.Length - 1)
                                    symb_name = symb_name.Substring(colon_index + 1);
                            }

                            int db_nr = sym.dataBlockNr();
                            if (db_nr > 0)
                            {
                                // now we can set the DBx value
                                string db_string = "DB" + db_nr.ToString();
                                // Example: symbol "Motor" with datablock number 12 becomes "Motor
                                // (DB12)", while a symbol already named "DB12" keeps its name.
                                // Numbers of 0 or below add nothing.
                                if (db_string != symb_name)
                                {
                                    // DB definition found; show it (not when the name is identical...)
                                    symb_name += " (" + db_string + ")";
                                }
                            }

                            Items.Add(new list_item(symb_name, GetSymbolImage(sym, useNrs)));
                        }
                        break;
                    }
                }
			}
            // The extra entry goes after all datablock symbols, so it stays selectable even when
            // the source lacks it.
            if (null != mSelection)
                Items.Add(mSelection);

            base.AdjustItems();

			mAdjustingItems = false;

			return true;
		}

        // image of a symbol: blocks are shown depending on their type
        protected int GetSymbolImage(S7Symbol sym, bool useNrs)
        {
            // Non-block datablocks all use the datablock image; for blocks, types 1, 2, 6 and 7
            // get the input image and every other type gets the output image.
            if (!useNrs)
                return CImageList.iDatablock;

            switch (sym.blockType)
            {
                case 1:
                case 2:
                case 6:
                case 7:
                    return CImageList.iInput;
            }
            return CImageList.iOutput;
        }

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged (e);
		}

        protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged (e);
		}
	}
}
