/*
 * Edits a PrefDynamicValue through a combo box whose tree holds special nodes followed by
 * channels. Either a channel is chosen, or a typed number becomes the default value under the
 * first special node. The constructor adds one tree node per SpecialDynamicValue, so
 * specialTreeIds and specialValues stay index-aligned, and index 0 is treated as the static-value
 * entry. Setting DynamicValue maps the value to a tree id and calls UpdateDisplay, which writes
 * the chosen id back into the value. Typed text is handled in m_editbox_TextChanged, and
 * bIgnoreTextChanges mutes that handler while the code rewrites the text itself.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.GraphMan.Utility;
using qualelia.View.GraphMan.Wrappers;
using qualelia.View.Properties;
using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
	public class DynamicValueEditor : ChannelTreeCombobox
	{
		/// <summary>
		/// Supplies images, display names and channel types for tree ids.
		/// </summary>
		private IChannelIdParser parser;
		/// <summary>
		/// Set while the code itself writes into the edit box, so m_editbox_TextChanged does not
		/// treat that text as user input.
		/// </summary>
		private bool bIgnoreTextChanges;
		private List<string> specialTreeIds;
		private List<SpecialDynamicValue> specialValues;
		private PrefDynamicValue dynamicValue;

		public bool OnlyPositive;

		public DynamicValueEditor(IViewHost2 host, List<SpecialDynamicValue> specialValues = null)
			: base(host)
		{
			ReadOnly = false;
			m_editbox.TextChanged += m_editbox_TextChanged;
			IViewHost3 host3 = host as IViewHost3;
			// host must also implement IViewHost3; otherwise the as-cast yields null and the
			// GetService call fails.
			parser = host3.GetService(typeof(IChannelIdParser)) as IChannelIdParser;
			if (specialValues == null)
			{
				// The default list has a single static-value entry, keyed by Util.InvalidId.
				specialValues = new List<SpecialDynamicValue>();
				specialValues.Add(new SpecialDynamicValue(Util.InvalidId, Resources.staticValue, Resources.staticValImage));
			}
			this.specialValues = specialValues;
			specialTreeIds = new List<string>(specialValues.Count);
			foreach (SpecialDynamicValue sv in specialValues)
				specialTreeIds.Add(tree.AddSpecialNode(sv.Text, sv.Image));
		}

		public PrefDynamicValue DynamicValue
		{
			get
			{
				return dynamicValue;
			}
			set
			{
				dynamicValue = value;
				if (dynamicValue.UseChannel)
					channelId = dynamicValue.ChannelId;
				else
				{
					// Falls back to the static-value node when no special id matches the stored
					// ChannelId.
					channelId = specialTreeIds[0];
					for (int i = 0; i < specialValues.Count; ++i)
						if (dynamicValue.ChannelId == specialValues[i].Id)
						{
							channelId = specialTreeIds[i];
							break;
						}
				}
				UpdateDisplay(channelId);
			}
		}

		protected override void UpdateDisplay(string id)
		{
			bIgnoreTextChanges = true;
			bool found = false;
			for (int i = 0; i < specialTreeIds.Count; ++i)
			{
				if (id == specialTreeIds[i])
				{
					displayImage = specialValues[i].Image;
					// Index 0 shows the stored number instead of a label.
					if (i == 0) //static value
						Value = dynamicValue.DefaultValue.ToString();
					else
						Value = specialValues[i].Text;
					dynamicValue.ChannelId = specialValues[i].Id;
					found = true;
					break;
				}
			}
			if (!found)
			{
				displayImage = parser.GetImage(id);
				Value = parser.GetDisplayName(id);
				dynamicValue.ChannelId = channelId;
			}
			treeId = id;
			// The edit box is writable only when no channel is used, so typed numbers are accepted
			// only for special values.
			ReadOnly = dynamicValue.UseChannel;
			bIgnoreTextChanges = false;
		}

		private void m_editbox_TextChanged(object sender, System.EventArgs e)
		{
			if (bIgnoreTextChanges)
				return;
			// Text recognised as a channel id is left alone; only numeric text updates the value.
			if (parser.GetChannelType(m_editbox.Text) != ChannelType.undefined)
				return;
			double oldValue = dynamicValue.DefaultValue;
			double parsedValue;
			if (double.TryParse(m_editbox.Text, out parsedValue))
			{
				dynamicValue.DefaultValue = parsedValue;
				// With OnlyPositive, typing -5 stores 5, and the box is rewritten while the
				// handler is muted against re-entry.
				if (OnlyPositive && dynamicValue.DefaultValue < 0)
				{
					dynamicValue.DefaultValue = -dynamicValue.DefaultValue;
					bIgnoreTextChanges = true;
					m_editbox.Text = dynamicValue.DefaultValue.ToString();
					bIgnoreTextChanges = false;
				}
				// A valid number always switches the selection to the static-value node.
				channelId = specialTreeIds[0];
				dynamicValue.ChannelId = specialValues[0].Id;
				displayImage = specialValues[0].Image;
				Invalidate();

				// The change event fires only when the number actually differs from the old
				// default.
				if (oldValue != dynamicValue.DefaultValue)
					OnValueChanged(oldValue.ToString(), m_editbox.Text);
			}
		}

		protected override void Dispose(bool disposing)
		{
			m_editbox.TextChanged -= m_editbox_TextChanged;
			base.Dispose(disposing);
		}

		protected override void tree_AfterSelect(IChannelTree sender, string id)
		{
			base.tree_AfterSelect(sender, id);
			// For a special value picked without the dropdown open, focusing the box and selecting
			// all text lets typing replace it.
			if (!DroppedDown)
				if (!DynamicValue.UseChannel)
				{
					m_editbox.Focus();
					m_editbox.Select(0, m_editbox.Text.Length);
				}
		}
	}
}
