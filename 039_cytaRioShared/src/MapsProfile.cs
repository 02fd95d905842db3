/*
 * Profile of type Maps whose CreateNewProfile override returns a fresh MapsProfile instance.
 */
namespace cytaRio.Shared
{
	/// <summary>
	/// Map configuration.
	/// </summary>
	public class MapsProfile : ProfileBase
	{
		#region constructor
		public MapsProfile()
			: base(ProfileBaseType.Maps)
		{
		}

        protected override ProfileBase CreateNewProfile()
        {
            return new MapsProfile();
        }

        #endregion constructor

    }
}
