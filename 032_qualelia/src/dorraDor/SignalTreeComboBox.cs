/*
 * Combo box that picks a SignalId from a CSignalTreeEx drop-down. Setting Value looks the id up in
 * the tree's config, selects the matching signal or special node while suppressSelect mutes iomc,
 * and shows the node text. The config is set directly, or fetched through
 * BeforeDropDownControlBinding when the drop form loads or, after RequestConfigReload, before the
 * next drop-down. Picking a signal node sets Value and closes the drop-down; ioma keeps it open
 * while a non-signal node is selected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;

using qualelia;
using static qualelia.View.Utility.CustomCombo;

using cytaRio.Shared.Gui.Controls.Tree;
using qualelia.IoConfiguration;


namespace dorraDor
{
	public class SignalTreeComboBox : iomat
	{
		protected CSignalTreeEx		signalTree;

		protected SignalId			signalId = SignalId.Unassigned;
		protected CIoConfig			config = null;
		/// <summary>
		/// Set only while the Value setter moves the tree selection, so that the resulting
		/// AfterSelect does not feed back into Value.
		/// </summary>
		protected bool				suppressSelect;


		public static SignalTreeComboBox Replace(Control placeholder)
		{
			return Replace(placeholder, SignalTreeFilter.All, false);
		}

		/// <summary>
		/// Copies layout from the placeholder and optionally adds an unassigned special node, whose
		/// text comes from iomf.ioma unless unassignedText is given. The combo then takes the
		/// placeholder's place in its parent, so the placeholder must have one.
		/// </summary>
		public static SignalTreeComboBox Replace(Control placeholder, SignalTreeFilter filter, bool addUnassigned, string unassignedText = null, int unassignedImageIndex = 53)
		{
			SignalTreeComboBox combo = new SignalTreeComboBox();
			combo.Location = placeholder.Location;
			combo.Size = placeholder.Size;
			combo.TabIndex = placeholder.TabIndex;
			combo.Anchor = placeholder.Anchor;
			combo.Dock = placeholder.Dock;
			combo.Filter = filter;
			if (addUnassigned)
				combo.AddSpecialNode(SignalId.Unassigned.CompactNr, unassignedText==null ? iomf.ioma("Unassigned") : unassignedText, unassignedImageIndex);
			Control parent = placeholder.Parent;
			parent.Controls.Remove(placeholder);
			parent.Controls.Add(combo);
			placeholder.Dispose();
			return combo;
		}

		public SignalTreeComboBox()
			: base(false)
		{
			DropDownHeigth = 300;
			signalTree = new CSignalTreeEx();
			rx = signalTree.Tree;
			ry = rx.ImageList;
			rx.BorderStyle = TreeBorderStyle.None;
			rx.AfterSelect += new NodeEventHandler(iomc);
			base.ReadOnly = true;
		}

		public SignalId Value
		{
			get { return signalId; }
			set
			{
				if (signalId != value)
				{
					signalId = value;
					if (signalTree.Config == null)
					{
						base.Value = signalId.ToString();
						return;
					}
					
					CSignal signal = signalTree.Config.Search(Value);
					if (signal == null)
					{
						// Ids missing from the config can still match a special node added through
						// AddSpecialNode.
						Node node = signalTree.GetSpecialNode(signalId);
						if (node != null)
						{
							suppressSelect = true;
							rx.SelectedNode = node;
							suppressSelect = false;
							base.Value = node.Text;
							return;
						}
						base.Value = signalId.ToString();
						return;
					}
					suppressSelect = true;
					if (rx.SelectedNode == null || rx.SelectedNode.Tag != signal)
					{
						rx.SelectedNode = signalTree.GetSignalNode(signal.Id);
					}
					suppressSelect = false;
					if (rx.SelectedNode == null)
					{
						base.Value = signalId.ToString();
						return;
					}
					base.Value = rx.SelectedNode.Text;
				}
			}
		}

		public CIoConfig Config
		{
			get { return signalTree.Config; }
			set
			{
				if (signalTree.Config != value)
				{
					signalTree.Config = value;
					// After a config change the node for the current id is selected again. config
					// is stored even when unchanged, so that OnDropFormLoad compares against it.
					rx.SelectedNode = signalTree.GetSignalNode(signalId);
				}
				config = value;
			}
		}

		protected bool reloadConfig;
		protected bool dropFormLoaded;
		public event Func<SignalTreeComboBox, CIoConfig> BeforeDropDownControlBinding;

		public void RequestConfigReload()
		{
			reloadConfig = true;
		}


		protected override void OnDropDownControlBinding(EventArgsBindDropDownControl e)
		{
			base.OnDropDownControlBinding(e);
		}

		protected override void OnDropFormLoad(object sender, EventArgs e)
		{
			dropFormLoaded = true;
			reloadConfig = false;
			// A config that was set explicitly wins. The event is asked only when none was given,
			// and its result is kept for later loads.
			if (config == null && BeforeDropDownControlBinding != null)
			{
				config = BeforeDropDownControlBinding.Invoke(this);
			}
			if (signalTree.Config != config)
			{
				signalTree.Config = config;
			}
			// Without a config there is nothing to search, so no node is selected.
			CSignal signal = signalTree.Config == null ? null : signalTree.Config.Search(Value);
			if (signal != null)
			{
				rx.SelectedNode = signalTree.GetSignalNode(signal.Id);
			}
		}

		protected override void OnBeforeDropDown()
		{
			// A reload applies only after the drop form has loaded, since before that
			// OnDropFormLoad fetches the config itself. The flag is cleared either way.
			if (dropFormLoaded && reloadConfig && BeforeDropDownControlBinding != null)
			{
				Config = BeforeDropDownControlBinding.Invoke(this);
			}
			
			reloadConfig = false;
		}

		protected override bool OnValueValidate(string value)
		{
			return true;
		}

		protected override void iomc(TreeControl sender, NodeEventArgs e)
		{
			if (suppressSelect)
			{
				return;
			}
			// Nodes tagged with anything other than a CSignal leave Value unchanged.
			if (rx.SelectedNode != null && e.Node.Tag is CSignal)
			{
				SignalId id = ((CSignal)e.Node.Tag).Id;
				if (Value != id)
				{
					Value = id;
					DroppedDown = false;
				}
				base.Value = e.Node.Text;
			}
		}

		protected override void ioma(object sender, EventArgsCloseDropDown e)
		{			
			if (rx.SelectedNode != null && !(rx.SelectedNode.Tag is CSignal))
			{
				e.Close = false;
			}
		}

		protected override void OnPaintCustomData(PaintEventArgs e)
		{
			Graphics graphics = e.Graphics;
			Rectangle bounds = ClientRectangle;
			if (ry != null)
			{
				// With no tree node for a digital id, image 1 is drawn. Otherwise the node's
				// ImageIndex is used, and an index past the image list draws nothing.
				int imageIndex = Value.Digital ? 1 : 0;			// defaults: digital (1) or analog (0)
				Node node = signalTree.GetSignalNode(Value);
				if (node != null)
				{
					imageIndex = node.ImageIndex;
				}
				if (ry.Images.Count > imageIndex && ry.Images.Count > 0)
				{
					Image image = ry.Images[imageIndex];
					// Centered vertically: with a client height of 21 and an image height of 16,
					// the image is drawn at y = (21-16)/2 = 2.
					graphics.DrawImageUnscaled(image, bounds.X + 2, bounds.Y + (bounds.Height - image.Height) / 2);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			// signalTree was created by this control, so it is disposed with it and the field is
			// nulled.
			base.Dispose(disposing);
			if (disposing)
			{
				if (signalTree != null && !signalTree.IsDisposed)
				{
					signalTree.Dispose();
				}
				signalTree = null;
			}
		}

		public void AddSpecialNode(ulong compactNr, string displayName, int imageIndex)
		{
			signalTree.AddSpecialNode(compactNr, displayName, imageIndex);
			// If the current id matches the new node, its name is shown at once.
			if (signalId.CompactNr == compactNr)
			{
				base.Value = displayName;
			}
		}


		public SignalTreeFilter Filter
		{
			get { return signalTree.Filter; }
			set { signalTree.Filter = value; }
		}

		public Func<CSignal, bool> IsSignalAllowed
		{
			get { return signalTree.IsSignalAllowed; }
			set { signalTree.IsSignalAllowed = value; }
		}

		public Func<CModule, bool> IsModuleAllowed
		{
			get { return signalTree.IsModuleAllowed; }
			set { signalTree.IsModuleAllowed = value; }
		}
	}
}
