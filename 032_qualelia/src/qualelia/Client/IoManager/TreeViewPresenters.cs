/*
 * Maps each kind of configuration item in the IO manager's tree view to a presenter that supplies
 * its editor control, its context-menu items and whether the node is suitable for data. Most
 * presenters derive from CloudPresenter, and their GetControl follows one pattern: look up a
 * control in _controls under a fixed string key, build it if the lookup yields none, store it
 * under that key and return it, so later calls reuse one instance. Where one control class serves
 * several module kinds, both the key and a constructor argument change, so each variant is cached
 * separately. Some presenters pick the key from the concrete type or ModuleType of m_theModule,
 * and several create IoGlobal.ClientServices on demand. Group, rack, segment and multi-module link
 * presenters return no control at all.
 */
using System;
using System.Windows.Forms;

using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.Data;
using qualelia.Controller.Cpu;
using qualelia.Server.Wago;
using qualelia.Client.IoManager;

namespace qualelia.Client.IoManager
{
	/// <summary>
	/// Presents a CfgWagoPmm item as a subscriber-side sub-client, with a single cached terminal
	/// control as its editor.
	/// </summary>
	class WagoPmmPresenter : SubClientPresenter
	{
		/// <summary>
		/// SubModuleType.Subscriber is passed to the base constructor and also written onto pmm
		/// itself, so the config object agrees with the presenter even if pmm arrived with a
		/// different sub-module type.
		/// </summary>
		public WagoPmmPresenter(TreeView tv, CfgWagoPmm pmm)
			: base(tv, pmm, SubModuleType.Subscriber)
		{
			pmm.SubModuleType = SubModuleType.Subscriber;
		}
		public override Control GetControl()
		{
			_ = ModuleInfo;
			// The first call finds no Control under this key, so it builds a
			// WagoPMMTerminalControl and stores it; every later call that sees the same _controls
			// returns that same instance. Most GetControl methods below repeat this
			// lookup-create-store pattern.
			Control ctrl = _controls["WagoPMMTerminalControl"] as Control;
			if(ctrl == null)
			{
				ctrl = new WagoPMMTerminalControl();
				_controls["WagoPMMTerminalControl"] = ctrl;
			}
			return ctrl;
		}
	}

	/// <summary>
	/// Presents a CfgLink whose Module is a WagoPmmSM and exposes the PMM module that sits behind
	/// that sub-module.
	/// </summary>
	class WagoPmmSubPresenter : IOPresenter
	{
		public WagoPmmSubPresenter(TreeView tv, CfgLink cl)
			: base(tv, cl)
		{
		}
		public CfgWagoPmm PmmModule
		{
			get
			{
				// Assumes _tag is a CfgLink whose Module is a WagoPmmSM; if either cast fails, the
				// member access throws instead of returning null.
				return ((_tag as CfgLink).Module as WagoPmmSM).PmmModule;
			}
		}
		public override object ModuleInfo
		{
			get
			{
				return (_tag as CfgLink).Module;
			}
		}
		public override string ModuleInfoShort
		{
			get
			{
				// Puts each semicolon-separated part of ModInfo on its own line, so "A;B;C"
				// becomes three lines; with no PMM module the short info is an empty string.
				if(PmmModule != null)
          return PmmModule.ModuleIO.ModInfo.Replace(';', '\n');
				return String.Empty;
			}
		}
		/// <summary>
		/// Constant false: a PMM sub-module node is never treated as suitable for data, whatever
		/// its state.
		/// </summary>
		public override bool DataSuitable { get{ return false; } }
		public override Control GetControl()
		{
			Control ctrl = _controls["WagoPMMSubModuleControl"] as Control;
			if(ctrl == null)
			{
				ctrl = new WagoPMMSubModuleControl();
				_controls["WagoPMMSubModuleControl"] = ctrl;
			}
			return ctrl;
		}
		public override void ShowContextMenu(ContextMenuStrip menu)
		{
			base.ShowContextMenu (menu);
		}
		/// <summary>
		/// For a link tag, the result is whatever the module's ApplyModule builds from that link,
		/// not the link itself; a tag that is not a CfgLink is returned unchanged.
		/// </summary>
		public override object GetConfigData()
		{
			CfgLink l = _tag as CfgLink;
			if(l != null)
			{
				return l.Module.ApplyModule(l);
			}
			return _tag;
		}
	}

	/// <summary>
	/// Presents a CfgFob card and resolves its module through the card's main link rather than
	/// through a link tag.
	/// </summary>
	class FobPresenter : SpecialPresenter
	{
		public FobPresenter(TreeView tv, CfgFob fob)
			: base(tv, fob)
		{
		}
		public override object ModuleInfo
		{
			get
			{
				// The CfgFob is read as a CfgCard so that MainLink can be reached; a tag that is
				// not a CfgFob yields null.
				CfgFob c = _tag as CfgFob;
				if(c != null)
					return ((CfgCard)c).MainLink.Module;
				return null;
			}
		}
		public override bool DataSuitable
		{
			get
			{
				// A locked module makes the node unsuitable; a null ModuleInfo, or one that is not
				// a CfgModule, counts as suitable.
				CfgModule m = ModuleInfo as CfgModule;
				if(m != null && m.Locked)
					return false;
				return true;
			}
		}
		public override Control GetControl()
		{
			// Uses the same key and control class as FobMPresenter, so where both presenters share
			// _controls they get one FobMModuleControl instance.
			Control ctrl = _controls["FobMModuleControl"] as Control;
			if(ctrl == null)
			{
				ctrl = new FobMModuleControl();
				_controls["FobMModuleControl"] = ctrl;
			}
			return ctrl;
		}
		public override void ShowContextMenu(ContextMenuStrip menu)
		{
			base.ShowContextMenu(menu);
      // The designer entry is appended after whatever items the base menu has already added.
      menu.Items.Add(MainForm.IOUI.AddDesigner);
		}
	}

	class OpcPresenter : CloudPresenter
	{
		public OpcPresenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
		{
		}
		public override Control GetControl()
		{
			// OpcPresenter and OpcOutputPresenter both build OpcClientControl, with false here and
			// true there. The two keys keep the variants apart, so neither overwrites the other in
			// _controls.
			Control ctrl = _controls["OPCModuleControl"] as Control;
			if(ctrl == null)
			{
				ctrl = new OpcClientControl(false);
				_controls["OPCModuleControl"] = ctrl;
			}
			return ctrl;
		}
	}

	class OpcOutputPresenter : CloudPresenter
	{
		public OpcOutputPresenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
		{
		}
		public override Control GetControl()
		{
			// The output variant's key; the true argument below is the only other difference from
			// OpcPresenter.
			string key = "OPCOutputModuleControl";
			Control ctrl = _controls[key] as Control;
			if(ctrl == null)
			{
				ctrl = new OpcClientControl(true);
				_controls[key] = ctrl;
			}
			return ctrl;
		}
	}

	class VirtualPresenter : CloudPresenter
	{
		public VirtualPresenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
		{
		}
		public override Control GetControl()
		{
			Control ctrl = _controls["VirtualModuleControl"] as Control;
			if(ctrl == null)
			{
				// The false argument is what separates this control from the retentive one built
				// under VirtualRetentiveModuleControl.
				ctrl = new VirtualModuleControl(false);
				_controls["VirtualModuleControl"] = ctrl;
			}
			return ctrl;
		}
	}

	class VirtualRetentivePresenter : CloudPresenter
	{
		public VirtualRetentivePresenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
		{
		}
		public override Control GetControl()
		{
			Control ctrl = _controls["VirtualRetentiveModuleControl"] as Control;
			if(ctrl == null)
			{
				// The true argument together with the separate key keeps the retentive variant
				// apart from the instance VirtualPresenter builds with false.
				ctrl = new VirtualModuleControl(true);
				_controls["VirtualRetentiveModuleControl"] = ctrl;
			}
			return ctrl;
		}
	}

  class SimolinkPresenter : CloudPresenter
  {
    public SimolinkPresenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      Control ctrl = _controls["SimolinkModuleControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new SimolinkModuleControl();
        _controls["SimolinkModuleControl"] = ctrl;
      }
      return ctrl;
    }
  }

	class ReflMemPresenter : CloudPresenter
	{
		public ReflMemPresenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
		{
		}
		public override Control GetControl()
		{
      // The control depends on the concrete type of m_theModule: a CfgDig512 gets the Dig512
      // control and any other module gets the plain ReflMem control, each cached under its own
      // key.
      if (m_theModule is CfgDig512)
      {
        Control ctrl = _controls["RMDig512ModuleControl"] as Control;
        if(ctrl == null)
        {
          ctrl = new RMDig512ModuleControl();
          _controls["RMDig512ModuleControl"] = ctrl;
        }
        return ctrl;
      }
      else
      {
        Control ctrl = _controls["ReflMemModuleControl"] as Control;
        if(ctrl == null)
        {
          ctrl = new ReflMemModuleControl();
          _controls["ReflMemModuleControl"] = ctrl;
        }
        return ctrl;
      }
		}
	}

	class S7RequestPresenter : CloudPresenter
	{
		public S7RequestPresenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
		{
		}
    public override Control GetControl()
    {
      // Same split as ReflMemPresenter: a CfgDig512 module gets the 512 variant, every other
      // module the standard S7Request control, and each has its own key.
      if(m_theModule is CfgDig512)
      {
        Control ctrl = _controls["S7RequestDig512ModuleControl"] as Control;
        if(ctrl == null)
        {
          ctrl = new S7Request512ModuleControl();
          _controls["S7RequestDig512ModuleControl"] = ctrl;
        }
        return ctrl;
      }
      else
      {
        Control ctrl = _controls["S7RequestModuleControl"] as Control;
        if(ctrl == null)
        {
          ctrl = new S7RequestModuleControl();
          _controls["S7RequestModuleControl"] = ctrl;
        }
        return ctrl;
      }
    }
	}

	class HpciLitePresenter : CloudPresenter
	{
		public HpciLitePresenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
		{
		}
		public override Control GetControl()
		{
			Control ctrl = _controls["HPCiLiteModuleControl"] as Control;
			if(ctrl == null)
			{
				// HpciLitePresenter and HpciRequestPresenter share HpciModuleControl, built with
				// true here and false there, and cache it under different keys so the two variants
				// stay separate.
				ctrl = new HpciModuleControl(true);
				_controls["HPCiLiteModuleControl"] = ctrl;
			}
			return ctrl;
		}
	}

	class HpciRequestPresenter : CloudPresenter
	{
		public HpciRequestPresenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
		{
		}
		public override Control GetControl()
		{
			Control ctrl = _controls["HPCiRequestModuleControl"] as Control;
			if(ctrl == null)
			{
				ctrl = new HpciModuleControl(false);
				_controls["HPCiRequestModuleControl"] = ctrl;
			}
			return ctrl;
		}
	}

  class HpciDataPresenter : CloudPresenter
  {
    public HpciDataPresenter(TreeView tv, CfgLink cl)
      : base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      Control ctrl = _controls["HPCiDataModuleControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new HpciDataModuleControl();
        _controls["HPCiDataModuleControl"] = ctrl;
      }
      return ctrl;
    }
    /// <summary>
    /// The empty override adds nothing and does not call the base, so this node's context menu
    /// stays empty.
    /// </summary>
    public override void ShowContextMenu(ContextMenuStrip menu)
    {
    }
  }

	class FobFastPresenter : CloudPresenter
	{
		public FobFastPresenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
		{
		}
		public override Control GetControl()
		{
			Control ctrl = _controls["FobFastModuleControl"] as Control;
			if(ctrl == null)
			{
				ctrl = new FobFastModuleControl();
				_controls["FobFastModuleControl"] = ctrl;
			}
			return ctrl;
		}
	}

  class FobMPresenter : CloudPresenter
  {
    public FobMPresenter(TreeView tv, CfgLink cl)
      : base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      Control ctrl = _controls["FobMModuleControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new FobMModuleControl();
        _controls["FobMModuleControl"] = ctrl;
      }
      return ctrl;
    }
  }

  class SDPresenter : CloudPresenter
	{
    /// <summary>
    /// This is the only presenter here that forwards a sub-module type to CloudPresenter; it
    /// defaults to null, which is what every other presenter passes.
    /// </summary>
    public SDPresenter(TreeView tv, CfgLink cl, Type subModuleType = null)
      : base(tv, cl, subModuleType)
    {
    }
    public override Control GetControl()
    {
      // ClientServices is created before base.GetControl runs, so it already exists while the base
      // builds or returns the control.
      if(IoGlobal.ClientServices == null)
      {
        IoGlobal.ClientServices = new ClientServices();
      }
      return base.GetControl();
    }
	}

	class SdLitePresenter : CloudPresenter
	{
		public SdLitePresenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
		{
		}
		public override Control GetControl()
		{
			Control ctrl = _controls["SDLiteModuleControl"] as Control;
			if(ctrl == null)
			{
				ctrl = new SDLiteModuleControl();
				_controls["SDLiteModuleControl"] = ctrl;
			}
			return ctrl;
		}
	}

	class SdRequestPresenter : CloudPresenter
	{
		public SdRequestPresenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
		{
		}
		public override Control GetControl()
		{
			Control ctrl = _controls["SDRequestModuleControl"] as Control;
			if(ctrl == null)
			{
				// SdRequestPresenter and TdcRequestPresenter share SDRequestModuleControl; the
				// flag (false here, true there) and the separate keys keep the two variants apart.
				ctrl = new SDRequestModuleControl(false);
				_controls["SDRequestModuleControl"] = ctrl;
			}
			return ctrl;
		}
	}

	class TdcRequestPresenter : CloudPresenter
	{
		public TdcRequestPresenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
		{
		}
		public override Control GetControl()
		{
			Control ctrl = _controls["TDCRequestModuleControl"] as Control;
			if(ctrl == null)
			{
				ctrl = new SDRequestModuleControl(true);
				_controls["TDCRequestModuleControl"] = ctrl;
			}
			return ctrl;
		}
	}

	class SdDataPresenter : CloudPresenter
	{
		public SdDataPresenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
		{
		}
		public override Control GetControl()
		{
			Control ctrl = _controls["SDDataModuleControl"] as Control;
			if(ctrl == null)
			{
				// The fully qualified name selects the SDDataModuleControl in the Simadyn
				// namespace.
				ctrl = new qualelia.Client.IoManager.Simadyn.SDDataModuleControl();
				_controls["SDDataModuleControl"] = ctrl;
			}
			return ctrl;
		}
    /// <summary>
    /// Empty on purpose in effect: no items are added and the base menu is not called.
    /// </summary>
    public override void ShowContextMenu(ContextMenuStrip menu)
    {
    }
	}

  class EthernetIPPresenter : CloudPresenter
  {
    public EthernetIPPresenter(TreeView tv, CfgLink cl)
      : base(tv, cl, null)
    {
    }

    public override Control GetControl()
    {
      // Assumes _tag is a CfgLink, because the cast result is used directly. Only a subscriber
      // link gets the dedicated EthernetIP control; any other sub-module type falls back to the
      // control that CloudPresenter supplies.
      if ( ( _tag as CfgLink ).SubModuleType == SubModuleType.Subscriber )
      {
        Control ctrl = _controls["EthernetIPModuleControl"] as Control;
        if ( ctrl == null )
        {
          ctrl = new EthernetIPModuleControl();
          _controls["EthernetIPModuleControl"] = ctrl;
        }
        return ctrl;
      }
      return base.GetControl();
    }
  }

  class PcLinkPresenter : CloudPresenter
  {
    public PcLinkPresenter(TreeView tv, CfgLink cl)
      : base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      // The checks run in order: CfgDig512 first, then CfgPcLinkSymbol, then the default PcLink
      // control. Each branch caches its own instance under its own key.
      if(m_theModule is CfgDig512)
      {
        Control ctrl = _controls["PcLinkDig512ModuleControl"] as Control;
        if(ctrl == null)
        {
          ctrl = new PcLinkDig512ModuleControl();
          _controls["PcLinkDig512ModuleControl"] = ctrl;
        }
        return ctrl;
      }
      else if(m_theModule is CfgPcLinkSymbol)
      {
        Control ctrl = _controls["PcLinkSymbolModuleControl"] as Control;
        if (ctrl == null)
        {
          ctrl = new PcLinkSymbolModuleControl();
          _controls["PcLinkSymbolModuleControl"] = ctrl;
        }
        return ctrl;
      }
      else
      {
        Control ctrl = _controls["PcLinkModuleControl"] as Control;
        if (ctrl == null)
        {
          ctrl = new PcLinkModuleControl();
          _controls["PcLinkModuleControl"] = ctrl;
        }
        return ctrl;
      }
    }
  }

  class AlyzPresenter : CloudPresenter
  {
    public AlyzPresenter(TreeView tv, CfgLink cl)
      : base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      // As in SDPresenter, ClientServices is ensured before the analyzer control can be
      // constructed.
      if (IoGlobal.ClientServices == null)
      {
        IoGlobal.ClientServices = new ClientServices();
      }
      // The key names an analyzer control, while the instance built is an AlyzModuleControl; other
      // code that reads _controls must use this key string.
      Control ctrl = _controls["S7AnalyzerModuleControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new AlyzModuleControl();
        _controls["S7AnalyzerModuleControl"] = ctrl;
      }
      return ctrl;
    }
  }

  class AlyzDiagPresenter : CloudPresenter
  {
    public AlyzDiagPresenter(TreeView tv, CfgLink cl)
      : base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      Control ctrl = _controls["S7AnalyzerDiagModuleControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new AlzyDiagModuleControl();
        _controls["S7AnalyzerDiagModuleControl"] = ctrl;
      }
      return ctrl;
    }
  }

	class QualeliaXPACTPresenter : CloudPresenter
	{
		public QualeliaXPACTPresenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
		{
		}
		public override Control GetControl()
		{
      // Only the XPact type gets XPactModuleControl; every other type, XPactData included, gets
      // the data control.
      if(m_theModule.ModuleType == ModuleType.XPact)
      {
				Control ctrl = _controls["XPactModuleControl"] as Control;
				if(ctrl == null)
				{
					ctrl = new XPactModuleControl();
					_controls["XPactModuleControl"] = ctrl;
				}
				return ctrl;
			}
			else
			{
				Control ctrl = _controls["XPactDataModuleControl"] as Control;
				if(ctrl == null)
				{
					ctrl = new XPactDataModuleControl();
					_controls["XPactDataModuleControl"] = ctrl;
				}
				return ctrl;
			}
		}
	}

  class QualeliaXPAdvPresenter : CloudPresenter
  {
    public QualeliaXPAdvPresenter(TreeView tv, CfgLink cl)
      : base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      Control ctrl = _controls["XPAdvModuleControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new XPActAdvModuleControl();
        _controls["XPAdvModuleControl"] = ctrl;
      }
      return ctrl;
    }
  }

  class QualeliaXPAdvDataPresenter : CloudPresenter
  {
    public QualeliaXPAdvDataPresenter(TreeView tv, CfgLink cl)
      : base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      Control ctrl = _controls["XPAdvDataModuleControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new XPAdvDataModuleControl();
        _controls["XPAdvDataModuleControl"] = ctrl;
      }
      return ctrl;
    }
    /// <summary>
    /// No items and no base call, so this data node's context menu stays empty.
    /// </summary>
    public override void ShowContextMenu(ContextMenuStrip menu)
    {
    }
  }

	class Ziu0266Presenter : CloudPresenter
	{
		public Ziu0266Presenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
		{
		}
		public override Control GetControl()
		{
			Control ctrl = _controls["CP1616ModuleControl"] as Control;
			if(ctrl == null)
			{
				ctrl = new CP1616ModuleControl();
				_controls["CP1616ModuleControl"] = ctrl;
			}
			return ctrl;
		}
	}

	class QualeliaCapture2Presenter : CloudPresenter
	{
		public QualeliaCapture2Presenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
		{
		}
		public override Control GetControl()
		{
			Control ctrl = _controls["qualeliaCaptureModuleControl"] as Control;
			if(ctrl == null)
			{
				ctrl = new qualeliaCaptureModuleControl();
				_controls["qualeliaCaptureModuleControl"] = ctrl;
			}
			return ctrl;
		}
	}

	class ModbusSlavePresenter : CloudPresenter
	{
		public ModbusSlavePresenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
		{
		}
		public override Control GetControl()
		{
			Control ctrl = _controls["ModbusSlaveModuleControl"] as Control;
			if(ctrl == null)
			{
				ctrl = new ModbusSlaveModuleControl();
				_controls["ModbusSlaveModuleControl"] = ctrl;
			}
			return ctrl;
		}
	}

  class FM458Presenter : CloudPresenter
  {
    public FM458Presenter(TreeView tv, CfgLink cl)
      : base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      Control ctrl = _controls["FM458RequestModuleControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new FM458RequestModuleControl();
        _controls["FM458RequestModuleControl"] = ctrl;
      }
      return ctrl;
    }
  }

  class EgdPresenter : CloudPresenter
  {
    public EgdPresenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      Control ctrl = _controls["EgdModuleControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new qualelia.Client.IoManager.EGD.EgdModuleControl();
        _controls["EgdModuleControl"] = ctrl;
      }
      return ctrl;
    }
  }

  class CaptureCAMPresenter : CloudPresenter
  {
    public CaptureCAMPresenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      Control ctrl = _controls["qualeliaCaptureCAMModuleControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new qualeliaCaptureCAMModuleControl();
        _controls["qualeliaCaptureCAMModuleControl"] = ctrl;
      }
      return ctrl;
    }
  }

  class GenUdpPresenter : CloudPresenter
  {
    public GenUdpPresenter(TreeView tv, CfgLink cl)
      : base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      Control ctrl = _controls["GenUdpModuleControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new qualelia.Client.IoManager.GenUdp.GenUdpModuleControl();
        _controls["GenUdpModuleControl"] = ctrl;
      }
      return ctrl;
    }
  }

  class DpmsDevicePresenter : CloudPresenter
  {
    public DpmsDevicePresenter(TreeView tv, CfgLink cl)
      : base(tv, cl, null)
    {}
    public override Control GetControl()
    {
      Control ctrl = _controls["DpmsDeviceControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new DpmsDeviceControl();
        _controls["DpmsDeviceControl"] = ctrl;
      }
      return ctrl;
    }
    /// <summary>
    /// Adds module-type entries only for a Device module. Read-only or protected modules, and
    /// modules of any other type, get nothing from this override.
    /// </summary>
    protected override void ActionShowContextMenu(ContextMenuStrip menu)
    {
      if(m_theModule.IsReadOnly || m_theModule.IsProtected())
        return;

      if(m_theModule.ModuleType == ModuleType.Device)
      {
        // Only the first link is used: its parent real device and its hardware position decide
        // which module types are offered.
        CfgLink l = m_theModule.Links[0];
        CfgRealDevice d = m_theModule.Links[0].Parent;
        int pos = l.HardwareLink.Position;

        // GetCompatibleTypes is called between SetLinks(l) and SetLinks(l, pos), and the second
        // call passes back the link's own position. Keep the query between the two calls.
        d.SetLinks(l);
        ModuleType[] t = d.GetCompatibleTypes(pos);
        d.SetLinks(l, pos);

        // If DeviceGeneric is compatible at this position, the menu offers only DeviceGeneric and
        // returns. Otherwise it offers only DeviceRequest.
        if(Array.IndexOf(t, ModuleType.DeviceGeneric) >= 0)
        {
          AddModuleMenuItems(new ModuleType[] { ModuleType.DeviceGeneric }, menu, false);
          return;
        }
        AddModuleMenuItems(new ModuleType[] { ModuleType.DeviceRequest }, menu, false);
      }
    }
  }

  class DpmsGenericPresenter : CloudPresenter
  {
    public DpmsGenericPresenter(TreeView tv, CfgLink cl)
      : base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      Control ctrl = _controls["DpmsGenericModuleControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new DpmsGenericModuleControl();
        _controls["DpmsGenericModuleControl"] = ctrl;
      }
      return ctrl;
    }
  }

  class DpDiagPresenter : CloudPresenter
  {
    public DpDiagPresenter(TreeView tv, CfgLink cl)
      : base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      Control ctrl = _controls["DpDiagModuleControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new DpDiagModuleControl();
        _controls["DpDiagModuleControl"] = ctrl;
      }
      return ctrl;
    }
  }

	class CloudModulePresenter : CloudPresenter
	{
		public CloudModulePresenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
		{
		}
		public override Control GetControl()
		{
			// Keys by the runtime type name of ModuleInfo, so each config class gets its own
			// CloudModuleControl: two links whose modules share a class reuse one control, and a
			// module of a different class gets a new one. ModuleInfo must not be null here.
			string key = ModuleInfo.GetType().ToString();
			Control ctrl = _controls[key] as Control;
			if(ctrl == null)
			{
				ctrl = new CloudModuleControl();
				_controls[key] = ctrl;
			}
			return ctrl;
		}
	}

  class DpmsS7RequestPresenter : CloudPresenter
  {
    public DpmsS7RequestPresenter(TreeView tv, CfgLink cl)
      : base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      Control ctrl = _controls["DpmsS7RequestModuleControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new DpmsS7RequestModuleControl();
        _controls["DpmsS7RequestModuleControl"] = ctrl;
      }
      return ctrl;
    }
  }

  class S7RequestUdpPresenter : CloudPresenter
  {
    public S7RequestUdpPresenter(TreeView tv, CfgLink cl)
      : base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      Control ctrl = _controls["S7RequestUdpModuleControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new S7RequestUdpModuleControl();
        _controls["S7RequestUdpModuleControl"] = ctrl;
      }
      return ctrl;
    }
  }

  class S7RequestUdpDecoderPresenter : CloudPresenter
  {
    public S7RequestUdpDecoderPresenter(TreeView tv, CfgLink cl)
      : base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      Control ctrl = _controls["S7RequestUdpDecoderModuleControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new S7RequestUdpDecoderModuleControl();
        _controls["S7RequestUdpDecoderModuleControl"] = ctrl;
      }
      return ctrl;
    }
  }

  class M1RequestPresenter : CloudPresenter
  {
    public M1RequestPresenter(TreeView tv, CfgLink cl)
      : base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      Control ctrl = _controls["M1RequestModuleControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new M1RequestModuleControl();
        _controls["M1RequestModuleControl"] = ctrl;
      }
      return ctrl;
    }
  }

  class DpmsS7RequestDig512Presenter : CloudPresenter
  {
    public DpmsS7RequestDig512Presenter(TreeView tv, CfgLink cl)
      : base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      Control ctrl = _controls["DpmsS7RequestDig512ModuleControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new DpmsS7RequestDig512ModuleControl();
        _controls["DpmsS7RequestDig512ModuleControl"] = ctrl;
      }
      return ctrl;
    }
  }

  class PNS7RequestDecoderPresenter : CloudPresenter
  {
    public PNS7RequestDecoderPresenter(TreeView tv, CfgLink cl)
      : base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      Control ctrl = _controls["PNS7RequestDecoderModuleControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new PNS7RequestDecoderModuleControl();
        _controls["PNS7RequestDecoderModuleControl"] = ctrl;
      }
      return ctrl;
    }
  }

  class GenericPresenter : CloudPresenter
  {
    public GenericPresenter(TreeView tv, CfgLink cl)
      : base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      Control ctrl = _controls["GenericModuleControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new GenericModuleControl();
        _controls["GenericModuleControl"] = ctrl;
      }
      // ClientServices is created after the control, so it may be missing while a first control is
      // constructed, but it is present once the caller receives the control.
      if(IoGlobal.ClientServices == null)
        IoGlobal.ClientServices = new ClientServices();
      return ctrl;
    }
  }

	class ShiftRegisterPresenter : CloudPresenter
	{
		public ShiftRegisterPresenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
		{
		}
		public override Control GetControl()
		{
			Control ctrl = _controls["ShiftRegisterModuleControl"] as Control;
			if(ctrl == null)
			{
				ctrl = new qualelia.Client.IoManager.ShiftRegisterModuleControl();
				_controls["ShiftRegisterModuleControl"] = ctrl;
			}
			// Same order as GenericPresenter: the control is built first, then ClientServices is
			// created if it is missing.
			if(IoGlobal.ClientServices == null)
				IoGlobal.ClientServices = new ClientServices();
			return ctrl;
		}
	}

  class MmcPresenter : CloudPresenter
  {
    public MmcPresenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      Control ctrl = _controls["MmcModuleControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new MMCModuleControl();
        _controls["MmcModuleControl"] = ctrl;
      }
      return ctrl;
    }
  }

  class PlaybackPresenter : CloudPresenter
  {
    public PlaybackPresenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
    {
    }
    public override Control GetControl()
    {
      // A PlaybackDecoder module gets the decoder control; every other module type falls through
      // to the playback control below.
      if(m_theModule.ModuleType == ModuleType.PlaybackDecoder)
      {
        Control ctrl = _controls["PlaybackDecoderModuleControl"] as Control;
        if(ctrl == null)
        {
          ctrl = new PlaybackDecoderModuleControl();
          _controls["PlaybackDecoderModuleControl"] = ctrl;
        }
        return ctrl;
      }

      Control ctrl2 = _controls["PlaybackModuleControl"] as Control;
      if(ctrl2 == null)
      {
        ctrl2 = new PlaybackModuleControl();
        _controls["PlaybackModuleControl"] = ctrl2;
      }
      return ctrl2;
    }
  }

  class AnxDevicePresenter : CloudPresenter
  {
    public AnxDevicePresenter(TreeView tv, CfgLink cl)
      : base(tv, cl, null)
    {}
    public override Control GetControl()
    {
      Control ctrl = _controls["AnxDeviceControl"] as Control;
      if(ctrl == null)
      {
        ctrl = new AnxDeviceControl();
        _controls["AnxDeviceControl"] = ctrl;
      }
      return ctrl;
    }
  }


	class Ab500Presenter : CloudPresenter
	{
		public Ab500Presenter(TreeView tv, CfgLink cl)
			: base(tv, cl, null)
		{
		}
		
		public override Control GetControl()
		{
			// The key follows ModuleType: SLC500 uses the Slc500 key and every other type uses the
			// Plc5 key. Each key is filled by the first module that misses it, and that instance
			// is reused afterwards.
			string key = m_theModule.ModuleType == ModuleType.SLC500 ? "Slc500ModuleControl" : "Plc5ModuleControl";

			Control ctrl = _controls[key] as Control;
			if(ctrl == null)
			{
				// Assumes m_theModule is a CfgAb; otherwise the cast gives null and reading
				// PlcType throws. The control is built from the PlcType of the module that first
				// missed this key.
				ctrl = new AbControl((m_theModule as CfgAb).PlcType);
				_controls[key] = ctrl;
			}
			return ctrl;
		}
	}

	class ComputerPresenter : IOPresenter
	{
		public ComputerPresenter(TreeView tv, CfgComputer c)
			: base(tv, c)
		{
		}
		public override bool DataSuitable
		{
			get
			{
				// A locked computer makes the node unsuitable; a tag that is not a CfgComputer
				// counts as suitable.
				CfgComputer c = ConfigItem as CfgComputer;
				if(c != null && c.IsLocked)
					return false;
				return true;
			}
		}
		public override void ShowContextMenu(ContextMenuStrip menu)
		{
			CfgComputer c = _tag as CfgComputer;
			// A null tag or a local computer gets rename, properties and delete; a remote computer
			// gets properties only.
			if(c == null || !MainForm.Controller.IsRemote(c))
			{
				menu.Items.Add(MainForm.IOUI.RenameItem);
				menu.Items.Add(MainForm.IOUI.PropertiesItem);
				menu.Items.Add(MainForm.IOUI.DeleteItem);
			}
			else
			{
				menu.Items.Add(MainForm.IOUI.PropertiesItem);
			}
			// Update is offered only for a CfgComputer that the controller can update and is not
			// already updating, and it follows a separator.
			if(c != null && MainForm.Controller.CanUpdate(c) && !MainForm.Controller.IsUpdating(c))
			{
				menu.Items.Add(new ToolStripSeparator());
				// The UpdateItem from MainForm.IOUI has its Tag cleared before it is added, so no
				// tag set by an earlier menu carries over into this one.
				MainForm.IOUI.UpdateItem.Tag = null;
				menu.Items.Add(MainForm.IOUI.UpdateItem);
			}
		}
	}

	class CardPresenter : IOPresenter
	{
		public CardPresenter(TreeView tv, CfgCard c)
			: base(tv, c)
		{
		}
		public override void ShowContextMenu(ContextMenuStrip menu)
		{
			// A card node offers deletion and nothing else.
			menu.Items.Add(MainForm.IOUI.DeleteItem);
		}
	}

	class GroupPresenter : IOPresenter
	{
		protected CfgGroup m_group;
		/// <summary>
		/// Passes null to the base and keeps the group in its own field, so the base receives no
		/// item; the group is reached only through Group.
		/// </summary>
		public GroupPresenter(TreeView tv, CfgGroup g)
			: base(tv, null)
		{
			m_group = g;
		}
		public CfgGroup Group
		{
			get
			{
				return m_group;
			}
		}
		public override Control GetControl()
		{
			// A group node has no editor control.
			return null;
		}
	}

	class RackPresenter : IOPresenter
	{
		public RackPresenter(TreeView tv, CfgRack r)
			: base(tv, r)
		{
		}
		public CfgRack Rack
		{
			get
			{
				// The rack is read back from ConfigItem; this yields null if the item is not a
				// CfgRack.
				return ConfigItem as CfgRack;
			}
		}
		public override Control GetControl()
		{
			return null;
		}
	}

	class SegmentPresenter : IOPresenter
	{
		protected CfgSegment m_segment;
		/// <summary>
		/// Like GroupPresenter, the base receives null and the segment lives only in m_segment.
		/// </summary>
		public SegmentPresenter(TreeView tv, CfgSegment s)
			: base(tv, null)
		{
			m_segment = s;
		}
		public CfgSegment Segment
		{
			get
			{
				return m_segment;
			}
		}
		public override Control GetControl()
		{
			// A segment node has no editor control.
			return null;
		}
	}

	class MultiModuleLinkPresenter : IOPresenter
	{
		protected CfgMultiModule m_module;
		protected int m_index;
		/// <summary>
		/// Identifies one link of a multi-module by holding the module and the link's position,
		/// instead of handing the link to the base.
		/// </summary>
		public MultiModuleLinkPresenter(TreeView tv, CfgLink cl)
			: base(tv, null)
		{
			m_module = cl.Module as CfgMultiModule;
			// Requires cl.Module to be a CfgMultiModule, because otherwise Array.IndexOf is given
			// null and throws. For Links {a, b, c} with cl == b, m_index is 1; a link not found in
			// the array gives -1.
			m_index = Array.IndexOf(((CfgModule)m_module).Links, cl);
		}
		public CfgMultiModule MultiModule
		{
			get
			{
				return m_module;
			}
		}
		public int LinkIndex
		{
			get
			{
				return m_index;
			}
		}
		public override Control GetControl()
		{
			return null;
		}
	}

	class HpciControllerPresenter : IOPresenter
	{
		public HpciControllerPresenter(TreeView tv, CfgHpciController c)
			: base(tv, c)
		{
		}
		public override Control GetControl()
		{
			// The HPCi controller editor is cached under its own key, separate from the HPCi CPU
			// control below.
			Control ctrl = _controls["HPCiControllerControl"] as Control;
			if(ctrl == null)
			{
				ctrl = new HpciControllerControl();
				_controls["HPCiControllerControl"] = ctrl;
			}
			return ctrl;
		}
	}

	class HpciCpuPresenter : IOPresenter
	{
		public HpciCpuPresenter(TreeView tv, CfgHpciCpu c)
			: base(tv, c)
		{
		}
		public override Control GetControl()
		{
			Control ctrl = _controls["HPCiCPUControl"] as Control;
			if(ctrl == null)
			{
				ctrl = new HpciCpuControl();
				_controls["HPCiCPUControl"] = ctrl;
			}
			return ctrl;
		}
	}

	class QualeliaPMXConfigPresenter : IOPresenter
	{
		public QualeliaPMXConfigPresenter(TreeView tv, CXPactConfiguration c)
			: base(tv, c)
		{
		}
		public override Control GetControl()
		{
			// The XPactConfigurationControl is built once per _controls and reused for every
			// configuration node after that.
			Control ctrl = _controls["XPactConfigurationControl"] as Control;
			if(ctrl == null)
			{
				ctrl = new XPactConfigurationControl();
				_controls["XPactConfigurationControl"] = ctrl;
			}
			return ctrl;
		}
	}

}
