/*
 * Wraps a FobLinkConfiguration and presents one IVisiLink entry per net slot of the fob: either an
 * existing link mapped to that net or a placeholder of type Unused. Most members forward straight
 * to the wrapped configuration, so setters here change the original. IsValid,
 * GetRecommendedDevices and IsContainedByFob instead walk the built link list and ask each entry
 * that implements IVisiFusionPartner. The list is built once in the constructor and no member here
 * rebuilds it.
 */
using System.Collections.Generic;
using qualelia;

/// <summary>
/// provides access to the configuration of an fob via a list of fob's, input/output modules
/// </summary>
internal class FobLinkConfigurationWrapper : IVisiFusionPartner, IFobLinkConfigurationView, IFobLinkConfiguration, IFobLinkNetwork {
	#region Ctor

	/// <summary>
	/// Walks slot indices up to GetChildCountWithOffset. Each slot's net number is the fob's base
	/// VisiFusion net index, taken from AddressOffline, plus the slot index; for example, base 16
	/// and slot 2 give net 18.
	/// </summary>
	public FobLinkConfigurationWrapper(FobLinkConfiguration original) {
		_original = original;
		// Starts at 4 and becomes 7 as soon as any slot maps to an existing link.
		_nLinkType = 4;
		_visiLinks = new List<IVisiLink>();
        for ( int i =0; i < original.GetChildCountWithOffset(); ++i) {
			int mappedNet = FlexUtils.GetVisiFusionNetIndex( original.AddressOffline ) + i;
            IVisiLink mappedLink = null;
            // A link is looked up only when the client mapping for the slot is valid, and the
            // first link whose net position equals the computed net wins.
            if (original.IsClientMappingValid(i)) {
                foreach (IVisiLink link in original.VisiLinks) {
                    if (link.NetConfiguration.Position == mappedNet) {
                        mappedLink = link;
                        break;
                    }
                }
            }
            if (mappedLink != null) {
                // A mapped link can span several consecutive nets: a flex fusion spans its
                // NetsToUse, an MTCA4 link spans 8, and any other link spans 1.
                int iSkip = 1;
                IVisiFusion fusion = mappedLink as IVisiFusion;
                if (fusion != null && fusion.IsFlexFusion)
                    iSkip = ((IFobLinkVisiFusionPartner)mappedLink).NetsToUse;
                else if (mappedLink is IFobLinkMTCA4)
                    iSkip = 8;
                // Together with the loop's ++i this moves past the whole span. For example, an
                // MTCA4 link found at slot 0 adds one entry covering slots 0 to 7, and slot 8 is
                // examined next.
                i += iSkip - 1;
                _visiLinks.Add(mappedLink);
                _nLinkType = 7;
            } else {
                // An unmapped slot still yields one list entry: a placeholder from a new VocLink
                // of type Unused, bound to the parent's configuration at this slot's net; only its
                // first link is kept.
                VocLink newOne = new VocLink(i, VisiLinkType.Unused, original);
                newOne.Links[0].SetLink(((IVisiLink)original.Parent)._Configuration, mappedNet);
                _visiLinks.Add(newOne.Links[0]);
            }
        } 
	}

    /// <summary>
    /// Returns the first list entry that implements IVisiFusionPartner, or null when none does.
    /// </summary>
    private IVisiFusionPartner FindFusionPartner() {
        for (int i = 0; i < _visiLinks.Count; ++i) {
            if (_visiLinks[i] is IVisiFusionPartner)
                return _visiLinks[i] as IVisiFusionPartner;
        }
        return null;
    }
	#endregion

	#region IFobLinkConfiguration Members

    public FobLinkConfiguration Original {
        get { return _original; }
    }

	/// <summary>
	/// gets the network mode of the fob
	/// </summary>
	public FlexMirrorMode MirrorMode {
		get { return _original.MirrorMode; }
		set { _original.MirrorMode = value; }
	}

	/// <summary>
    /// gets/sets the SamplesPerFrame of all fobs in the network
	/// </summary>
	public int SamplesPerFrame {
		get { return _original.SamplesPerFrame; }
		set { _original.SamplesPerFrame = value; }
	}

    public bool ExternalClock {
        get { return _original.ExternalClock; }
        set { _original.ExternalClock = value; }
    }

    public FobLinkTransferTime TransferTime {
		get { return _original.TransferTime; }
		set { _original.TransferTime = value; }
	}

    public FobLinkBusType BusType {
        get { return _original.BusType; }
        set { _original.BusType = value; }
    }

    public IoConfiguration.FobLinkProtocolEnum LinkProtocol {
        get { return _original.LinkProtocol; }
        set { _original.LinkProtocol = value; }
    }

    /// <summary>
	/// gets the address of this fob as configured in the offline configuration
	/// </summary>
	public int AddressOffline {
		get { return _original.AddressOffline; }
	}

	public VisiLinkType LinkType {
		get { return _original.LinkType; }
	}

    public List<IVisiLink> VisiLinks {
        get { return _visiLinks; }
    }

    public int NetIndex {
        get { return _original.NetIndex; }
        set { _original.NetIndex = value; }
    }

    public int ChildCount {
        get { return _original.ChildCount; }
    }

    public byte AvailableOptions {
        get { return _original.AvailableOptions; }
    }

    public CacheStatusInformation CacheConfiguration {
        get { return _original.CacheConfiguration; }
    }

    public byte[] NetSettings {
        get { return _original.NetSettings; }
        set { _original.NetSettings = value; }
    }

    public string ConfigurationClient {
        get { return _original.ConfigurationClient; }
    }

	#endregion

	#region IFobLinkConfigurationView Members

	public byte[] GetHardwareDiagnose(IDiagnoseProvider peer, int nCode, int nExtra) {
		return _original.GetHardwareDiagnose(peer, nCode, nExtra);
	}

	public void SetHardwareDiagnose(IDiagnoseProvider peer, int nCode, byte[] debugData) {
		_original.SetHardwareDiagnose(peer, nCode, debugData);
	}

    /// <summary>
    /// Forwards to the original's own GetOriginal rather than returning the wrapped object; the
    /// Original property is what returns _original itself.
    /// </summary>
    public IFobLinkConfigurationView GetOriginal() {
        return _original.GetOriginal();
    }

    public int GetSamplesPerFrame() {
        return _original.GetSamplesPerFrame();
    }

    public SetFobLinkModeArgs GetTryActivate() {
        return _original.GetTryActivate();
    }
    public SetFobLinkModeArgs GetTryDeactivate() {
        return _original.GetTryDeactivate();
    }

    public bool IsSetHardwareDiagnoseRequest(IHardwareDiagnoseRequest request, out SetFobLinkModeArgs setMode) {
        return _original.IsSetHardwareDiagnoseRequest(request, out setMode);
    }

    #region IDiagnoseProvider Members

    public DiagnoseRequest GetDiagnosticRequest(IFobDiagnostic hardwareDiagnostic) {
        return _original.GetDiagnosticRequest(hardwareDiagnostic);
    }

    public void SetDiagnosticResult(IDiagnoseProvider2 provider) {
        _original.SetDiagnosticResult(provider);
    }

    #endregion

    public bool IsActive() {
        return _original.IsActive();
    }

    public bool Contains(int modIndex) {
        return _original.Contains(modIndex);
    }

    public bool IsSupported(IVisiLink link, int visiFusionIndex) {
        return _original.IsSupported(link, visiFusionIndex);
    }

    public bool IsConfigurable() {
		return _original.IsConfigurable();
	}

    public string Description {
        get { return _original.Description; }
    }

    public bool IsValid(IVisiLink link, ref string message) {
        // A locked parent rejects every link before any partner is asked.
        if (((IVisiLink)_original.Parent).Settings.Locked) return false;

        // Succeeds as soon as any fusion partner accepts the link. The message is passed by
        // reference to each partner in turn, so a partner that rejects earlier may still have
        // changed it.
        foreach (IVisiLink vl in _visiLinks) {
            IVisiFusionPartner partner = vl as IVisiFusionPartner;
            if (partner != null && partner.IsValid(link, ref message))
                return true;
        }
        return false;
    }

    public IoConfiguration.ModuleType[] GetRecommendedDevices() {

        // The bit list, sized by the number of module types, acts as a set, so a device type
        // recommended by several partners appears only once.
        BitList bitlist = new BitList(ModuleTypeInfo.GetCount());

        foreach (IVisiLink link in _visiLinks) {
            IVisiFusionPartner partner = link as IVisiFusionPartner;
            if (partner != null) {
                IoConfiguration.ModuleType[] modules = Tools.GetVisiLinkModuleTypes(partner.GetRecommendedDevices());
                if (modules != null) {
                    for (int i = 0; i < modules.Length; ++i) {
                        bitlist[(int)modules[i]] = true;
                    }
                }
            }
        }

        int nResult = bitlist.CountSetBits();
        // No recommendation at all yields null rather than an empty array.
        if (nResult == 0)
            return null;

        IoConfiguration.ModuleType[] result = new IoConfiguration.ModuleType[nResult];
        int nIndex = 0;
        // Output follows ascending module type value; for example, bits 3 and 1 set give the types
        // 1 then 3.
        for (int i = 0; i < bitlist.Size; ++i) {
            if (bitlist[i])
                result[nIndex++] = (IoConfiguration.ModuleType) i;
        }
        return result;
    }

    public bool IsContainedByFob(IVisiLink link) {
        // True if any fusion partner in the list reports the link as contained; entries that are
        // not partners are skipped.
        foreach (IVisiLink vl in _visiLinks) {
            IVisiFusionPartner partner = vl as IVisiFusionPartner;
            if (partner != null && partner.IsContainedByFob(link))
                return true;
        }
        return false;
    }

    public bool SetTeraNetIndex(IVisiLink link) {
        return _original.SetTeraNetIndex(link);
    }

	#endregion

    #region members

    /// <summary>
    /// Receives every forwarded read and write; the wrapper keeps no copy of its settings.
    /// </summary>
    private FobLinkConfiguration _original;
    private int _nLinkType;
    /// <summary>
    /// One entry per mapped link or unmapped slot, in net order.
    /// </summary>
    private List<IVisiLink> _visiLinks;

    #endregion

}
