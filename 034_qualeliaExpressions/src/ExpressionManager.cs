/*
 * Front for expression compilation over one IChannelDataStore. The channel, placeholder,
 * time-channel and text-channel lookups that expression nodes run in their constructors all go
 * straight to the store. FilterFunctions starts null and stays so until a caller sets it.
 */
using qualelia.Expressions.Data;

namespace qualelia.Expressions
{
	/// <summary>
	/// General manager for expressions.
	/// </summary>
	public partial class ExpressionManager
	{
		protected IChannelDataStore dataStore;
        protected IFilterFunctions filterFunctions;
		
	    public ExpressionManager(IChannelDataStore dataStore)
		{
			this.dataStore = dataStore;
            this.filterFunctions = null;
		}

        public IChannelDataStore DataStore
		{
			get
			{
				return dataStore;
			}
		}

        public IFilterFunctions FilterFunctions
        {
            get
            {
                return filterFunctions;
            }
            set
            {
                filterFunctions = value;
            }
        }

		public IChannelData SearchChannel(string id)
		{
			return dataStore.SearchChannel(id);
		}
        public IChannelData SearchPlaceholder(string name)
		{
			return dataStore.SearchPlaceholder(name);			
		}

		public IChannelData GetTimeChannel()
		{
			return dataStore.GetTimeChannel();
		}
		public IChannelData SearchTextChannel(string id)
		{
			return dataStore.SearchTextChannel(id);
		}

		public IExpressionItem Compile(string expression, ref ExpressionException expressionException)
		{
			// Because the ref parameter is passed on as out, whatever the caller put in it is
			// always replaced.
			return InternalCompile(expression, out expressionException);
		}
	}
}
