/*
 * Maps a text-form id to the id form built from its resolved signal id, caching successful
 * conversions.
 */
using System.Collections.Generic;
using qualelia.Utility;
using cytaRio.Shared.Gui.Data;

namespace cytaRio.Client.View;

public class HdIdConverter
{
	private global::qualelia.IoConfiguration.CIoConfig _config;

	private Dictionary<string, string> _pdaid2hdidcache;

	public HdIdConverter(global::qualelia.IoConfiguration.CIoConfig cfg)
	{
		_config = cfg;
	}

	/// <summary>
	/// On a miss, hdid is set to the input and false is returned when there is no config, the id is
	/// not a text id, or the name resolves to Unassigned; failures are not cached, so they are
	/// retried on each call.
	/// </summary>
	public bool TryConvertToHdId(string pdaid, out string hdid)
	{
		if (_pdaid2hdidcache != null && _pdaid2hdidcache.TryGetValue(pdaid, out hdid))
		{
			return true;
		}
		hdid = pdaid;
		if (_config == null)
		{
			return false;
		}
		if (!PdaId.ParseTextId(pdaid, out var strid))
		{
			return false;
		}
		global::qualelia.SignalId sigid = _config.ConvertTechnostringSectionNamesToIds(strid.ToEnumerable(), false)[0];
		if (sigid == global::qualelia.SignalId.Unassigned)
		{
			return false;
		}
		hdid = PdaId.CreateTextId(sigid.ToString());
		if (_pdaid2hdidcache == null)
		{
			_pdaid2hdidcache = new Dictionary<string, string>();
		}
		_pdaid2hdidcache.Add(pdaid, hdid);
		return true;
	}
}
