/*
 * Base handler for a node of the configuration tree. It holds the owning iomie and the item passed
 * in, and gives virtual defaults that subclasses override: no parent, not deletable, an empty
 * description and help file, an unchanged context menu, and state iomx.ioma. GetControl returns
 * one empty Control cached in _main.iomt under "EmptyControl", the same look-up-or-create pattern
 * the derived handlers follow with their own keys. AddModuleMenu builds an add or replace submenu
 * from module types after passing them through FilterModuleTypes.
 */
using System.Resources;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
	internal class ConfigNodeHandler
	{
		protected iomie _main;
		protected object _item;

		public ConfigNodeHandler(iomie main, object c)
		{
			_main = main;
			_item = c;
		}

		public object Item
		{
			get { return _item; }
		}

		public virtual object ParentItem
		{
			get { return null; }
		}

		public virtual object DisplayItem { get { return _item; } }

		public virtual object GetDataObject()
		{
			return _item;
		}

		public virtual bool IsDeletable { get { return false; } }

		public virtual void UpdateContextMenu(ContextMenuStrip ctxMenu)
		{ }
        
		public virtual Control GetControl()
		{
			Control ctrl = (_main.iomt["EmptyControl"] as Control);
			if (ctrl == null)
			{
				ctrl = new Control();
				_main.iomt["EmptyControl"] = ctrl;
			}
			return ctrl;
		}

		public virtual string Description
		{
			get { return string.Empty; }
		}

		public virtual string GetHelpFile()
		{
			return "";
		}

        protected void AddModuleMenu(ModuleType[] modTypes, ContextMenuStrip menu, bool isInsert)
        {
            // The types go through iomjp.iomby and then the overridable filter before the empty
            // check, so either step can leave nothing, and then no submenu is added.
            modTypes = iomjp.iomby(modTypes);
            modTypes = FilterModuleTypes(modTypes);
            if (modTypes == null || modTypes.Length == 0)
                return;
            System.Array.Sort(modTypes, iocalf.ioca);
            int firstModType = iocalf.iocb(modTypes[0]);

            // Separators are used only when the first type after sorting has a code of 10000 or
            // more. A separator is inserted whenever code / 100 changes; for example, 10105
            // followed by 10210 gives groups 101 and 102.
            var doMakeSub = firstModType >= 10000;
            int prevSub = firstModType / 100;

            ToolStripMenuItem newModules = null;
            for(int i = 0; i < modTypes.Length; i++)
            {
                int type = ((int)modTypes[i]);
                var menuItem = iomjp.apt.iomae[type];
                if (menuItem != null)
                {
                    ((iomkx) menuItem.Tag).iomb = isInsert ? iomkw.iomc : iomkw.iomd;
                    // The first item found creates the submenu and is never preceded by a
                    // separator. Types that have no menu item are skipped.
                    if (newModules == null)
                    {
                        newModules = isInsert ? new ToolStripMenuItem(iomf.ioma("addModule")) : new ToolStripMenuItem(iomf.ioma("replaceModule"));
                    }
                        
                    else if (doMakeSub)
                    {
                        int sub = iocalf.iocb(modTypes[i]) / 100;
                        if (sub != prevSub)
                        {
                            newModules.DropDownItems.Add(new ToolStripSeparator());
                            prevSub = sub;
                        }
                    }
                    newModules.DropDownItems.Add(menuItem);
                }
                    
            }

            if (newModules != null)
            {
                menu.Items.Add(newModules);
            }
        }

	    protected virtual ModuleType[] FilterModuleTypes(ModuleType[] modTypes)
        {
            return modTypes;
        }

		public virtual iomx GetState()
		{
			return iomx.ioma;
		}
	}
}
