/*
 * Provides a DevExpress popup editor for DynamicSignalValue, a value that holds either plain data
 * or a reference to a signal. DynamicSignalValueEdit creates a DynamicSignalValuePopup, which
 * borrows the signal tree held by the properties object. Picking a node builds a new value and
 * closes the popup; the edit then disposes the popup and, inside a grid, closes and reopens the
 * cell editor. Setting EditValue switches whether text can be typed, and typed text is converted
 * to the type of the default value. DynamicSignalValuePainter draws an icon followed by the
 * signal's name or the plain value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using qualelia.IoConfiguration.Modules;
using qualelia.Utility;
using cytaRio.Shared.Gui.Controls.Tree;

namespace qualelia.Module.Common.UserControls
{
	class DynamicSignalValuePopup : PopupBaseSizeableForm
	{
		private CSignalTreeEx _tree;

		private DynamicSignalValueProperties Properties
		{
			get { return (DynamicSignalValueProperties)base.Properties; }
		}

		private DynamicSignalValueProperties _p;

		private object _result;

		public override object ResultValue
		{
			get { return _result; }
		}

		/// <summary>
		/// Stays Empty until the popup is resized; from then on CalcFormSizeCore returns the stored
		/// size.
		/// </summary>
		private Size _formSize = Size.Empty;

		public DynamicSignalValuePopup(DynamicSignalValueEdit edit)
			: base(edit)
		{
			_p = (DynamicSignalValueProperties)edit.Properties;
			// The tree belongs to the properties object and is shared with the painter, so Dispose
			// only removes it from Controls and never disposes it.
			_tree = _p._tree;
			Controls.Add(_tree);
			Font = SystemFonts.DefaultFont;
		}

		protected override void OnBeforeShowPopup()
		{
			if (_tree != null)
			{
				_tree.Location = Point.Empty;
				_tree.Dock = DockStyle.None;
				UpdateTreeBounds();

				var v = OwnerEdit.EditValue as DynamicSignalValue;
				// Preselects the current signal's node, or the default signal's node when the
				// value is missing or plain.
				SignalId id = (v != null && v.IsSignal) ? v.Signal : this._p._defaultSignal;

				_tree.Tree.SelectedNode = _tree.GetSignalNode(id);
				// Starts the result at the current value, so closing without a pick returns it
				// unchanged.
				_result = v;
				// Subscribing only after the preselection keeps that selection from triggering an
				// immediate close.
				_tree.Tree.AfterSelect += _tree_AfterSelect;
			}
			base.OnBeforeShowPopup();
		}

		void _tree_AfterSelect(TreeControl sender, NodeEventArgs e)
		{
			if (_tree == null || e.Node == null)
			{
				return;
			}

			bool success;
			var signalId = SignalId.Parse(e.Node.Key as string, out success);
			if(!success)
			{
				// root node -> not selectable
				signalId = this._p._defaultSignal; 
			}

			var oldValue = OwnerEdit.EditValue as DynamicSignalValue;
			// Keeps the old plain part, or the default value, so that switching between signal and
			// plain does not lose it.
			var v = new DynamicSignalValue(oldValue == null ? _p._defaultValue : oldValue.NameOrValue);
			// Choosing the default signal, directly or through a node whose key does not parse,
			// gives a plain value.
			if (signalId == _p._defaultSignal)
			{
				v.IsSignal = false;
			}
			else
			{
				v.IsSignal = true;
				v.Signal = signalId;
			}

			_result = v;
			ClosePopup(PopupCloseMode.Normal);
		}

		protected override void Dispose(bool disposing)
		{
			if (_tree != null)
			{
				_tree.Tree.AfterSelect -= _tree_AfterSelect;
				Controls.Remove(_tree);
			}
			base.Dispose(disposing);
		}

		protected override Size CalcFormSizeCore()
		{
			if (_formSize != Size.Empty)
			{
				// remembering the last size assigned by the user
				return _formSize;
			}

			// The popup is at least 250 px wide and as wide as the editor: an editor 180 px wide
			// gives 250×250, and one 400 px wide gives 400×250.
			int width = Math.Max(250, OwnerEdit.Width);
			return CalcFormSize(new Size(width, 250));
		}

		private void UpdateTreeBounds()
		{
			if (_tree != null)
			{
				_tree.Location = Point.Empty;
				_tree.Dock = DockStyle.None;

				Rectangle bounds = ClientRectangle;
				// Leaves a 25 px strip for the size grip: when the grip is at the top, the tree is
				// moved down by 25; otherwise it is shortened by 25 at the bottom.
				var pos = ((SimplePopupBaseSizeableFormViewInfo)ViewInfo).GripObjectInfo.GripPosition;
				if (pos == SizeGripPosition.RightTop || pos == SizeGripPosition.LeftTop)
				{
					bounds.Y += 25;
				}
				else
				{
					bounds.Height -= 25;
				}
				_tree.Bounds = bounds;
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			UpdateTreeBounds();

			_formSize = ClientSize;
		}
	}

	#region DynamicSignalValueEdit

	public class DynamicSignalValueEdit : PopupBaseEdit
	{
		private DynamicSignalValuePopup popup;

		// Once the user accepted a new value, this closes and reopens the grid editor
		// in order to refresh it (see below).
		System.Windows.Forms.Timer repaintTimer = null;

		static DynamicSignalValueEdit()
		{
			DynamicSignalValueProperties.Initialize();
		}

		public DynamicSignalValueEdit()
		{
			popup = null;
			repaintTimer = null;
		}


		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing)
			{
				if (repaintTimer != null)
				{
					repaintTimer.Dispose();
					repaintTimer = null;
				}
			}
		}

		private DynamicSignalValueProperties prop
		{
			get { return Properties as DynamicSignalValueProperties; }
		}


		public override string EditorTypeName
		{
			get { return "DynamicSignalValueEdit"; }
		}

		/// <summary>
		/// Created on first use and reused until ClosePopup disposes it, so every opening after a
		/// close builds a fresh popup.
		/// </summary>
		protected override PopupBaseForm CreatePopupForm()
		{
			if (popup == null)
			{
				popup = new DynamicSignalValuePopup(this);
			}
			return popup;
		}

		protected override void ClosePopup(PopupCloseMode closeMode)
		{
			base.ClosePopup(closeMode);
			if (popup != null)
			{
				popup.Dispose();
			}
			popup = null;
		}

		protected override void AcceptPopupValue(object Value)
		{
			// This is a reference comparison: any new object from the popup counts as a change,
			// while the untouched value returned by the popup does not.
			bool valueChanged = (Value != EditValue);
			base.AcceptPopupValue(Value);

			if (valueChanged)
			{
				if (repaintTimer == null)
				{
					// The 10 ms one-shot timer defers the grid refresh until the accept has
					// finished; it is created once and then only re-enabled.
					repaintTimer = new Timer();
					repaintTimer.Interval = 10;
					repaintTimer.Tick += Repaint_Tick;
				}
				repaintTimer.Enabled = true;
			}
		}

		private void Repaint_Tick(object sender, EventArgs e)
		{
			repaintTimer.Enabled = false;

			// Only acts when the editor is hosted in a GridControl. After committing, it reopens
			// the editor only for plain values, which are typed in Standard mode.
			DevExpress.XtraGrid.GridControl grid = Parent as DevExpress.XtraGrid.GridControl;
			if (grid != null)
			{
				// this will commit the editor (which we are currently editing)
				grid.FocusedView.CloseEditor();

				if (Properties.TextEditStyle == TextEditStyles.Standard)
				{
					// and here we show this editor again
					grid.FocusedView.ShowEditor();
				}
			}
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			// A signal value cannot be typed, so entering the editor opens the popup straight
			// away.
			if (Properties.TextEditStyle == TextEditStyles.DisableTextEditor)
			{
				ShowPopup();
			}
		}

		public override object EditValue
		{
			get
			{
				return base.EditValue;
			}
			set
			{
				DynamicSignalValue v = value as DynamicSignalValue;
				if (v != null)
				{
					// Workaround to fix a problem in DevExpress grid with Drop down combo editors 
					// (when the selected text would be directly editable again in the editor):
					// For that the Properties.TextEditStyle must reflect the IsSignal state!
					value = v;
				}

				base.EditValue = value;
				this.UpdateDisplayText();

				// Values that are not a DynamicSignalValue, such as typed strings, leave the text
				// style unchanged.
				if (v != null)
				{
					if (v.IsSignal)
					{
						Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
					}
					else
					{
						Properties.TextEditStyle = TextEditStyles.Standard;
					}
				}
			}
		}

		public DynamicSignalValue DynamicSignalValue
		{
			get { return EditValue as DynamicSignalValue; }
			set { EditValue = value; }
		}

		protected override void ParseEditorValue()
		{
			// Only typed text is parsed. With a default value of 0 (int), "42" becomes a plain
			// value of 42. If conversion fails, the old value is restored, or a fresh default is
			// used when there was none.
			string s = EditValue as string;
			if (s != null)
			{
				try
				{
					DynamicSignalValue v = new DynamicSignalValue(prop._defaultValue);
					TypeConverter cv = TypeDescriptor.GetConverter(prop._defaultValue.GetType());
					v.NameOrValue = cv.ConvertFromString(s);

					EditValue = v;
				}
				catch (Exception)
				{
					if (OldEditValue == null)
					{
						EditValue = new DynamicSignalValue(prop._defaultValue);
					}
					else
					{
						EditValue = OldEditValue as DynamicSignalValue;
					}
				}
			}
		}
	}


	class DynamicSignalValuePainter : ButtonEditPainter
	{
		protected override void DrawText(ControlGraphicsInfoArgs info)
		{
			PopupBaseEditViewInfo ei = info.ViewInfo as PopupBaseEditViewInfo;
			DynamicSignalValue v = ei.EditValue as DynamicSignalValue;
			DynamicSignalValueProperties prop = ei.Item as DynamicSignalValueProperties;

			// Draws nothing when the value is not a DynamicSignalValue.
			if (v != null)
			{
				// show following texts/icons:
				// - if has signal:
				//		- signal full name and icon 
				// - else normal text and icon

				string text;
				Image image;
				if (v.IsSignal)
				{
					CSignalTreeEx tree = prop._tree;
					Node node = tree.GetSignalNode(v.Signal);
					if (node != null)
					{
						text = node.Text;
						// Falls back to the tree's image list entry when the node has no image of
						// its own.
						image = node.Image ?? node.TreeControl.ImageList.Images[node.ImageIndex];
					}
					else
					{
						// Signal not found in the list -> show only name/ID and default icon
						text = v.Signal.ToString();
						image = prop._signalImage;
					}
				}
				else
				{
					// A null NameOrValue is shown as empty text.
					text = v.NameOrValue?.ToString() ?? "";
					image = prop._normalImage;
				}

				// calculate offset to display icon in the center
				Rectangle contentRect = ei.ContentRect;
				Point ptImage = ei.ContentRect.Location;
				// The icon sits 1 px in from the left and is centred vertically: with a content
				// height of 20 and an image 16 high, the offset is 2.
				ptImage = new Point(ptImage.X + 1, ptImage.Y + (contentRect.Height - image.Height) / 2);
				var rightmost = contentRect.Right;

				// draw image
				contentRect.X = ptImage.X + image.Width + 4;
				// The text starts 4 px after the icon and keeps the original right edge: with
				// X=10, Width=100 and a 16 px image, the text gets X=31 and Width=79.
				contentRect.Width = rightmost - contentRect.X;

				info.Graphics.DrawImageUnscaled(image, ptImage);
				ei.PaintAppearance.DrawString(info.Cache, text, contentRect);
			}
		}
	}

	#endregion

}
