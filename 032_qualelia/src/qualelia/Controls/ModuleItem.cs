/*
 * Wraps a module so ToString gives its "number: name" text from ModuleTextHelper.
 */
using qualelia.Processing;

namespace qualelia.Controls
{
	internal class ModuleItem
	{
		public IoModule Module;

		public ModuleItem(IoModule module)
		{
			this.Module = module;
		}

		public override string ToString()
		{
			return ModuleTextHelper.GetText(this.Module);
		}
	}
}
