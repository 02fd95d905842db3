/*
 * Shows one numeric channel as an LED-style readout in a movable, resizable panel, with optional
 * running minimum/maximum readouts and a range bar showing where the latest value lies between
 * them. Setting ChannelId or ResetId registers that channel with the host's data provider.
 * AdvanceTime then reads the samples written since the previous advance, updates the actual,
 * minimum and maximum values, and clears them when the reset channel's value rises. ApplySettings
 * copies DigiMeterSettings onto the indicators and then calls DoLayout, which computes the
 * rectangles that OnPaint, the mouse handlers and Print all read. The properties dialog reapplies
 * the settings when it saves.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using qualelia.Client.View;
using qualelia.Client.Data;
using Dundas.Gauges.WinControl;

using valc = qualelia.View.Standard.Properties.Resources;
using qualelia.View.Utility;
using qualelia.View.Utility.UserStrings;

namespace qualelia.View.Standard.DigiMeter
{
	/// <summary>
	/// Owns two gauge containers (actual value; min and max) and a progress control as child
	/// controls. The panel itself paints the title, the close/minimize buttons, the Min/Max labels
	/// and the bevelled borders.
	/// </summary>
	internal class DigiMeter : FloatableControl, IMultiSourceView
	{
		/// <summary>
		/// Receives the same text for the panel and for each of its three child controls, so
		/// hovering anywhere shows the channel comment.
		/// </summary>
		ToolTip tooltip;

		IViewHost3 host;
		DigiMeterSettings settings;
		/// <summary>
		/// info is the displayed channel and infoReset is the channel whose rising value triggers
		/// Reset. Each is null when no IDataProvider2 service exists or the provider returns no
		/// infos.
		/// </summary>
		IChannelInfo2 info, infoReset;

		public string ChannelId
		{
			get
			{
				// An empty id stands for "no channel". GetChannels and the early-return checks in
				// the setters rely on this.
				if (info != null)
					return info.Id;
				return String.Empty;
			}

			set
			{
				// Null is turned into an empty string so that it matches the getter's empty
				// result, and setting "no channel" twice returns early.
				if (value == null) value = String.Empty;

				if (value == ChannelId)
					return;

				// The old reference is released first. ChannelId still returns the old id here
				// because info is cleared only afterwards.
				if (info != null)
				{
					host.DataProvider.RemoveReferences(new string[] { ChannelId });
					info = null;
				}

				settings.channelId = value;
				IChannelInfo2[] infos;
				// The new id is passed to AddReferencesEx even when it is empty. Only the first
				// returned info is kept.
				IDataProvider2 dataHost = host.GetService(typeof(IDataProvider2)) as IDataProvider2;
				if (dataHost != null)
				{
					dataHost.AddReferencesEx(new string[] { value }, out infos);
					info = infos == null ? null : infos[0];
				}
				else
					info = null;

				// Reset clears the values left from the previous channel. DoLayout and
				// UpdateDisplayName follow because the title can depend on the channel.
				Reset();
				DoLayout();
				UpdateTooltip();
				UpdateDisplayName();
				Invalidate(false);
			}
		}

		/// <summary>
		/// Works like ChannelId, but it does not reset values, relayout or repaint, because the
		/// reset channel is only read in AdvanceTime.
		/// </summary>
		public string ResetId
		{
			get
			{
				if (infoReset != null)
					return infoReset.Id;
				return String.Empty;
			}

			set
			{
				if (value == null) value = String.Empty;

				if (value == ResetId)
					return;

				if (infoReset != null)
				{
					host.DataProvider.RemoveReferences(new string[] { ResetId });
					infoReset = null;
				}

				settings.resetId = value;
				IChannelInfo2[] infos;
				IDataProvider2 dataHost = host.GetService(typeof(IDataProvider2)) as IDataProvider2;
				if (dataHost != null)
				{
					dataHost.AddReferencesEx(new string[] { value }, out infos);
					infoReset = infos == null ? null : infos[0];
				}
				else
					infoReset = null;
			}
		}

		/// <summary>
		/// Pixel sizes used by the layout: the side of the square title buttons, the gap between
		/// elements, and the frame width.
		/// </summary>
		const int btnLength = 13;
		const int space = 2;
		const int border = 4;

		/// <summary>
		/// Translucent pens for the bevels. DrawBorder pairs them differently for raised and sunken
		/// edges.
		/// </summary>
		Pen
			pDark = new Pen(Color.FromArgb(75, Color.Black)), // 75/255 ~ 30%
			pLight = new Pen(Color.FromArgb(125, Color.White)), // 125/255 ~ 50%
			pDarker = new Pen(Color.FromArgb(125, Color.Black)), // 125/255 ~ 50%
			pLighter = new Pen(Color.FromArgb(200, Color.White)); // 200/255 ~ 78%

		/// <summary>
		/// Image indexes for the title buttons: 0 when idle, 1 while the pointer hovers over the
		/// button, and 2 from a left press on it until release.
		/// </summary>
		int iClose, iMinimize;
		ImageList closeImages, minimizeImages;

		Font font;
		SolidBrush fore;

		/// <summary>
		/// A custom title is resolved against the host. If it contains '%', it is parsed for
		/// channel placeholders, and bSignalMetadata records whether the channel already reports a
		/// unit. ShowSignal shows the parser's display name, or the raw id when there is no parser.
		/// Any other mode gives an empty title.
		/// </summary>
		string Title
		{
			get
			{
				if (settings.titleMode == TitleMode.Custom)
				{
					string title = string.Empty;
					if (host != null)
						title = settings.customTitle.Resolve(host);
					if (string.IsNullOrEmpty(title))
						return string.Empty;
					else if (title.Contains("%"))
					{
						// Once this is true, AdvanceTime stops refreshing the title and tooltip on
						// every advance.
						bSignalMetadata = (info?.Channel?.Unit != null);
						return UserStringParser.ParseCustomTitle(title, info);
					}
					else
						return title;
				}
				else if (settings.titleMode == TitleMode.ShowSignal)
				{
					IChannelIdParser parser = host?.GetService(typeof(IChannelIdParser)) as IChannelIdParser;
					// This type test only filters out a null parser.
					if (parser is IChannelIdParser)
						return parser.GetDisplayName(ChannelId);
					else
						return ChannelId;
				}
				else
					return string.Empty;
			}
		}

		/// <summary>
		/// These rectangles are filled by LayoutTop and DoLayout. The four edge strips are each 1 +
		/// space = 3 pixels thick.
		/// </summary>
		Rectangle rTitle, rClose, rMinimize, rLeft, rTop, rRight, rBottom;
		string displayName;

		/// <summary>
		/// bResize and bMove mark a drag in progress between a left mouse down and the matching
		/// mouse up.
		/// </summary>
		bool bResize, bMove;
		bool bLocked, bHidden;
		bool bAllowInteraction = true;

        DigiMeterProgress progress;
		GaugeContainer[] gcs;
		GaugeContainer gcValue, gcMinMax;
		NumericIndicator[] inds;
		NumericIndicator indValue, indMin, indMax;
		Point pMin, pMax;

		/// <summary>
		/// Switches off the gauges' own refresh, auto layout and frames so that DoLayout alone
		/// sizes them. indValue fills its container, while indMin and indMax take the top and
		/// bottom halves of theirs.
		/// </summary>
		void Init()
		{
			progress.Block = 3;
			progress.Margin = new Padding(5, 0, 5, 3);
			foreach (GaugeContainer gc in gcs)
			{
				gc.RefreshRate = 0;
				gc.AutoLayout = false;
				gc.BackFrame.FrameWidth = 0;
				gc.BackFrame.BorderWidth = 0;
				gc.BackFrame.ShadowOffset = 0;
				gc.AntiAliasing = AntiAliasing.Graphics;
				gc.BackFrame.FrameStyle = BackFrameStyle.Simple;
				gc.BackFrame.BackGradientType = GradientType.None;
				gc.BackFrame.FrameShape = BackFrameShape.Rectangular;
			}

			foreach (NumericIndicator ni in inds)
			{
				ni.RefreshRate = 0;
				ni.BorderWidth = 0;
				ni.ShadowOffset = 0;
				// The range stays NaN until ApplySettings derives it from the digit counts.
				ni.Minimum = Double.NaN;
				ni.Maximum = Double.NaN;
				ni.ShowDecimalPoint = true;
				ni.BackColor = Color.Transparent;
				ni.ResizeMode = ResizeMode.None;
				ni.BackGradientType = GradientType.None;
				ni.IndicatorStyle = NumericIndicatorStyle.SevenSegment;
				ni.SeparatorWidth = 0;
				ni.Font = new Font(FontFamily.GenericMonospace, 8.25f);
			}
			indValue.Location.X = indValue.Location.Y = 0;
			indValue.Size.Width = indValue.Size.Height = 100;

			indMin.Location.Y = 0;
			indMax.Location.Y = 50;
			indMax.Location.X = indMin.Location.X = 0;
			indMax.Size.Width = indMin.Size.Width = 100;
			indMax.Size.Height = indMin.Size.Height = 50;
		}

		/// <summary>
		/// NaN marks "no value yet". AdvanceTime treats a NaN minimum or maximum as a slot for the
		/// next finite sample.
		/// </summary>
		void Reset()
		{
			progress.Value = float.NaN;
			indValue.Value = Double.NaN;
			indMin.Value = Double.NaN;
			indMax.Value = Double.NaN;
			valAct = Double.NaN;
			valMin = Double.NaN;
			valMax = Double.NaN;
		}

		double valAct, valMin, valMax;
		ContextMenuStrip cms = null;
		bool bSignalMetadata;

		public const string PluginViewType = "DigiMeter";
		/// <summary>
		/// When plrHost is true, the title always gets its own row and the close/minimize buttons
		/// are neither drawn nor handled.
		/// </summary>
		public DigiMeter(bool plrHost, IViewHost3 host)
		{
			this.host = host;
			bSignalMetadata = false;

			SetStyle(ControlStyles.ContainerControl | ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer, true);
			// Control doesn't support!
			SetStyle(ControlStyles.Opaque | ControlStyles.Selectable | ControlStyles.CacheText, false);

			// Lets channels be dropped onto the meter. OnDragEnter, OnDragOver and OnDragDrop
			// filter and apply them.
			this.AllowDrop = true;

			fore = new SolidBrush(Color.Black);
			tooltip = new ToolTip();

			progress = new DigiMeterProgress();

			iMinimize = iClose = 0;
			// The resource strip is cut into btnLength-square images. Images 0 to 2 are the close
			// button states and 3 to 5 the minimize button states.
			ImageList ilMicros = new ImageList();
			ilMicros.ColorDepth = ColorDepth.Depth32Bit;
			ilMicros.ImageSize = new Size(btnLength, btnLength);
			ilMicros.Images.AddStrip(qualelia.View.Standard.Properties.Resources.small_btns);

			closeImages = new ImageList();
			closeImages.ImageSize = ilMicros.ImageSize;
			closeImages.ColorDepth = ilMicros.ColorDepth;
			closeImages.Images.AddRange(new Image[] { ilMicros.Images[0], ilMicros.Images[1], ilMicros.Images[2] });

			minimizeImages = new ImageList();
			minimizeImages.ImageSize = ilMicros.ImageSize;
			minimizeImages.ColorDepth = ilMicros.ColorDepth;
			minimizeImages.Images.AddRange(new Image[] { ilMicros.Images[3], ilMicros.Images[4], ilMicros.Images[5] });

			gcs = new GaugeContainer[2];
			gcs[0] = gcValue = new GaugeContainer();
			gcs[1] = gcMinMax = new GaugeContainer();

			inds = new NumericIndicator[3];
			inds[0] = indValue = new NumericIndicator();
			inds[1] = indMin = new NumericIndicator();
			inds[2] = indMax = new NumericIndicator();

			gcValue.NumericIndicators.Add(indValue);
			gcMinMax.NumericIndicators.Add(indMin);
			gcMinMax.NumericIndicators.Add(indMax);

			// Child mouse events are forwarded so that clicks on the gauges still focus the panel
			// and reach its own button-up handling, including the context menu.
			foreach (Control ctrl in gcs)
			{
				ctrl.MouseUp += new MouseEventHandler(DoMouseUp);
				ctrl.MouseDown += new MouseEventHandler(DoMouseDown);
			}

			progress.MouseUp += new MouseEventHandler(DoMouseUp);
			progress.MouseDown += new MouseEventHandler(DoMouseDown);

			// settings must be created before ApplySettings, because the ChannelId setter writes
			// into settings and the layout reads it.
			Init();
			Reset();
			Controls.Add(gcValue);
			Controls.Add(gcMinMax);
			Controls.Add(progress);
			settings = new DigiMeterSettings(plrHost);
			ApplySettings();
		}

		/// <summary>
		/// Releases both channel references with one call, then frees the context menu, drawing
		/// objects and tooltip.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			List<string> list = new List<string>(2);
			if (info != null)
				list.Add(info.Id);
			if (infoReset != null)
				list.Add(infoReset.Id);

			if (host.DataProvider != null && list.Count > 0)
				host.DataProvider.RemoveReferences(list.ToArray());

			if (cms != null)
			{
				cms.Dispose();
				cms = null;
			}

			info = null;
			infoReset = null;
			font.Dispose();
			fore.Dispose();
			pDark.Dispose();
			pLight.Dispose();
			pDarker.Dispose();
			pLighter.Dispose();

			if (tooltip != null)
			{
				tooltip.Dispose();
				tooltip = null;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Floating decides whether the minimize button exists, so the title width and display name
		/// are recomputed whenever it changes.
		/// </summary>
		protected override bool Floating
		{
			get
			{
				return base.Floating;
			}
			set
			{
				if (this.Floating == value)
					return;

				base.Floating = value;

				DoLayout();
				UpdateDisplayName();
				Invalidate(false);
			}
		}

		private void ApplySettings()
		{
			ChannelId = settings.channelId;
			ResetId = settings.resetId;

			font = settings.font;
			this.BackColor = settings.back;
			fore.Color = settings.fore;
			this.gcMinMax.Visible = settings.showMinMax;
			this.progress.Visible = settings.showProgress;
			this.progress.BackColor = settings.ledBack;
			progress.SetForeground(settings.progStart, settings.progStop);

			string zeros = string.Empty,
				bars = string.Empty;
			// The loop runs once per digit plus one for a sign. With 5 digits and a sign,
			// OffString becomes "------" and OutOfRangeString becomes "EEEEEE".
			for (int i = 0; i < settings.ledDigitCount + (settings.sign == ShowSign.None ? 0 : 1); i++)
			{
				bars += "E";
				zeros += "-";
			}
			foreach (NumericIndicator ni in inds)
			{
				ni.ShowSign = settings.sign;
				ni.IndicatorStyle = settings.style;
				ni.ShowLeadingZeros = settings.leadingZeros;
				ni.DigitColor = settings.ledDigit;
				ni.DecimalColor = settings.ledDecimal;
				ni.LedDimColor = settings.ledDimDigit;

				// The two assignments are ordered by the current Decimals value so that Decimals
				// stays below Digits after each one. Decimals is capped at Digits - 1, so 4 digits
				// with 6 decimals gives 3.
				if (ni.Decimals < settings.ledDigitCount)
				{
					ni.Digits = settings.ledDigitCount;
					ni.Decimals = settings.ledDecimalCount < settings.ledDigitCount ? settings.ledDecimalCount : settings.ledDigitCount - 1;
				}
				else
				{
					ni.Decimals = settings.ledDecimalCount < settings.ledDigitCount ? settings.ledDecimalCount : settings.ledDigitCount - 1;
					ni.Digits = settings.ledDigitCount;
				}

				// The range is plus or minus 10^(Digits - Decimals). For example, 5 digits with 2
				// decimals allows values strictly inside ±1000 to show, and anything else shows
				// the bars string.
				ni.Maximum = Math.Pow(10, ni.Digits - ni.Decimals);
				ni.Minimum = -ni.Maximum;

				// updateTime is in milliseconds, so 1000/updateTime is updates per second, with a
				// floor of 10. 500 ms gives 10, and 50 ms gives 20.
				ni.RefreshRate = Math.Max(10f, 1000f / settings.updateTime);
				ni.OffString = zeros;
				ni.OutOfRangeString = bars;
			}
			// The stored values are reassigned so that they redisplay in the new format.
			indMax.Value = valMax;
			indMin.Value = valMin;
			indValue.Value = valAct;

			foreach (GaugeContainer gc in gcs)
			{
				gc.BackFrame.BackColor = settings.ledBack;
				gc.BackColor = settings.ledBack;
			}

			SetMinimumSize();
			DoLayout();
			UpdateDisplayName();
			this.Invalidate();
		}

		/// <summary>
		/// Allows 20 pixels per digit plus one extra digit, so 5 digits need at least 120 pixels of
		/// width. The height adds a fixed part for the header and one part for each optional
		/// section.
		/// </summary>
		void SetMinimumSize()
		{
			this.MinimumSize = new System.Drawing.Size(
				(settings.ledDigitCount + 1) * 20,
				this.font.Height + (settings.plrHost ? 30 : 50) + (settings.showMinMax ? 30 : 0) +
					(settings.showProgress ? 20 : 0));
		}

		/// <summary>
		/// The value is skipped only when both the new value and the current value lie outside the
		/// range. With a maximum of 1000 and a current value of 1500, a new 2000 is ignored but 500
		/// is set. A NaN new value always passes through.
		/// </summary>
		void SetIndicatorVal(NumericIndicator ind, double val)
		{
			bool outOfRange = val > ind.Maximum || val < ind.Minimum;
			bool wasOutOfRange = ind.Value > ind.Maximum || ind.Value < ind.Minimum;
			if ((outOfRange && outOfRange == wasOutOfRange) && !double.IsNaN(ind.Value))
				return;   // Don't set value since it will be out-of-range!
			else
				ind.Value = val;
		}

		/// <summary>
		/// Returns the y coordinate just below the header. If the title is taller than a button, or
		/// the host is plrHost, the title sets the row height and the close button is centred on
		/// it. Otherwise the title is centred on the button row. The title width stops before the
		/// minimize button when floating, before the close button otherwise, and runs to the edge
		/// for plrHost.
		/// </summary>
		int LayoutTop()
		{
			int top = 0;
			rTitle = new Rectangle(new Point(border + space, border), TextRenderer.MeasureText(Title, this.font));
			if (settings.plrHost || rTitle.Height > btnLength)
			{
				top = rTitle.Bottom;
				rClose = new Rectangle(
					this.Width - border - btnLength - space,
					rTitle.Top + (rTitle.Height - btnLength) / 2,
					btnLength, btnLength);
			}
			else
			{
				rClose = new Rectangle(this.Width - border - btnLength - space, border, btnLength, btnLength);
				rTitle.Y = rClose.Location.Y + (btnLength - rTitle.Height) / 2;
				top = rClose.Location.Y + btnLength;
			}

			rMinimize = new Rectangle(rClose.X - btnLength - space, rClose.Y, btnLength, btnLength);

			rTitle.Width = (settings.plrHost ? this.Width : this.Floating ? rMinimize.Left : rClose.Left) - rTitle.X - space;

			return top;
		}

		/// <summary>
		/// The block is made at least tall enough for both labels stacked, plus 4 pixels. The
		/// labels are right-aligned to a common column, Min centred in the upper half and Max in
		/// the lower half, with gcMinMax to their right. Returns the top of the block minus the
		/// gap.
		/// </summary>
		int LayoutBottom(int prefHeight)
		{
			Size minSz = TextRenderer.MeasureText(valc.Min + ":", this.font);
			Size maxSz = TextRenderer.MeasureText(valc.Max + ":", this.font);
			int height = minSz.Height + maxSz.Height + 4;
			height = prefHeight > height ? prefHeight : height;
			int top = this.Height - border - space - height;

			int left = border + Math.Max(minSz.Width, maxSz.Width);

			pMin = new Point(
				left - minSz.Width,
				top + (height / 2 - minSz.Height) / 2);
			pMax = new Point(
				left - maxSz.Width,
				top + height / 2 + (height / 2 - maxSz.Height) / 2);

			this.gcMinMax.Bounds = new Rectangle(
				left + space, top + space,
				this.Width - left - space - border - border,
				height - border);

			return top - space;
		}

		/// <summary>
		/// The range bar takes a third of the centre band at its bottom, and the value gauge takes
		/// the rest. With top 20 and bottom 110, the bar is 30 pixels high at y 80, and the gauge
		/// spans 24 to 78.
		/// </summary>
		void LayoutCenter(int top, int bottom)
		{
			if (settings.showProgress)
			{
				int progressHeight = (int)Math.Round((bottom - top) / 3.0);
				bottom -= progressHeight;
				this.progress.Location = new Point(2 * border, bottom);
				this.progress.Size = new Size(this.Width - (2 * 2 * border), progressHeight + space);
			}

			this.gcValue.Location = new Point(2 * border, top + border);
			this.gcValue.Size = new Size(this.Width - (2 * 2 * border), bottom - top - space);
		}

		/// <summary>
		/// The min/max block's preferred height is 40% of the space below the header when the range
		/// bar is shown and 50% when it is not. LayoutBottom may enlarge it to fit its labels.
		/// </summary>
		void DoLayout()
		{
			int top = LayoutTop();
			int bottom;
			double ratio = settings.showProgress ? 0.4 : 0.5;
			if (settings.showMinMax)
				bottom = LayoutBottom((int)Math.Round(ratio * (this.Height - top - (border + space))));
			else
				bottom = this.Height - border - (1 + space);

			LayoutCenter(top, bottom - (1 + space));

			rTop = new Rectangle(0, 0, this.Width, 1 + space);
			rLeft = new Rectangle(0, 0, 1 + space, this.Height);
			rRight = new Rectangle(this.Width - (1 + space), 0, 1 + space, this.Height);
			rBottom = new Rectangle(0, this.Height - (1 + space), this.Width, 1 + space);
		}

		/// <summary>
		/// Removes one character at a time until the text plus "..." fits rTitle.Width, always
		/// keeping at least one character. rTitle must already be laid out, so callers run DoLayout
		/// first.
		/// </summary>
		void UpdateDisplayName()
		{
			displayName = Title;
			Size sz = TextRenderer.MeasureText(displayName, this.font);
			if (sz.Width > rTitle.Width)
			{
				while (displayName.Length > 1 && TextRenderer.MeasureText(displayName + "...", this.font).Width > rTitle.Width)
					displayName = displayName.Substring(0, displayName.Length - 1);
				displayName += "...";
			}
		}

		/// <summary>
		/// The tooltip shows the channel's first comment, or an empty string when there is no
		/// channel.
		/// </summary>
		void UpdateTooltip()
		{
			string tip = string.Empty;
			if (info?.Channel != null)
				tip = info.Channel.Comment1 ?? string.Empty;
			tooltip.SetToolTip(this, tip);
			tooltip.SetToolTip(gcValue, tip);
			tooltip.SetToolTip(gcMinMax, tip);
			tooltip.SetToolTip(progress, tip);
		}

		protected override void OnResize(EventArgs e)
		{
			DoLayout();
			UpdateDisplayName();
			Update();
			base.OnResize(e);
		}

		/// <summary>
		/// upward draws a raised bevel, light at the top-left and dark at the bottom-right; false
		/// swaps the pens for a sunken look. When printing, the half-unit shift is undone at the
		/// end so the caller's transform is left unchanged.
		/// </summary>
		void DrawBorder(Graphics g, bool upward, Rectangle r, bool printing)
		{
			if (printing)
				g.TranslateTransform(0.5f, 0.5f);
			Pen
				pOut = upward ? pLight : pDarker,
				pIn = upward ? pLighter : pDark,
				pDarkerIn = upward ? pDark : pLight,
				pDarkerOut = upward ? pDarker : pLighter;

			g.DrawLine(pOut, r.X, r.Y, r.Right - 1, r.Y);
			g.DrawLine(pOut, r.X, r.Y + 1, r.X, r.Bottom - 1);

			g.DrawLine(pIn, r.X + border - space, r.Y + 1, r.Right - border + space, r.Y + 1);
			g.DrawLine(pIn, r.X + 1, r.Y + 1, r.X + 1, r.Bottom - border + space);

			g.DrawLine(pDarkerIn, r.Right - border + space, r.Y + border - space, r.Right - border + space, r.Bottom - border - 1 + space);
			g.DrawLine(pDarkerIn, r.X + border - space, r.Bottom - border + space, r.Right - border + space, r.Bottom - border + space);

			g.DrawLine(pDarkerOut, r.Right - 1, r.Y, r.Right - 1, r.Bottom - 1);
			g.DrawLine(pDarkerOut, r.X, r.Bottom - 1, r.Right - border + space, r.Bottom - 1);

			if (printing)
				g.TranslateTransform(-0.5f, -0.5f);
		}

		/// <summary>
		/// Draws in this order: title, buttons (except for plrHost, and minimize only while
		/// floating), the min/max labels and frame, the sunken frame around the gauge and bar, and
		/// finally the raised outer bevel and black outline.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.DrawString(displayName, this.font, this.fore, rTitle.Location);
			if (!settings.plrHost)
			{
				e.Graphics.DrawImageUnscaled(closeImages.Images[iClose], rClose.Location);
				if (this.Floating)
					e.Graphics.DrawImageUnscaled(minimizeImages.Images[iMinimize], rMinimize.Location);
			}

			if (settings.showMinMax)
			{
				e.Graphics.DrawString(valc.Min + ":", this.font, this.fore, pMin);
				e.Graphics.DrawString(valc.Max + ":", this.font, this.fore, pMax);
				DrawBorder(e.Graphics, false, Rectangle.Inflate(this.gcMinMax.Bounds, space, space), false);
			}

			DrawBorder(
				e.Graphics,
				false,
				Rectangle.Inflate(settings.showProgress ? Rectangle.Union(gcValue.Bounds, progress.Bounds) : gcValue.Bounds, space, space),
				false);

			DrawBorder(e.Graphics, true, Rectangle.Inflate(ClientRectangle, -1, -1), false);
			e.Graphics.DrawRectangle(Pens.Black, 0, 0, this.Width - 1, this.Height - 1);

			base.OnPaint (e);
		}

		/// <summary>
		/// Gives the panel focus when one of its child gauges is clicked.
		/// </summary>
		void DoMouseDown(object sender, MouseEventArgs e)
		{
			if (!this.Focused)
				this.Focus();
		}

		/// <summary>
		/// Converts the child's coordinates to panel coordinates through screen space, so that
		/// rClose and rMinimize tests in OnMouseUp stay valid.
		/// </summary>
		void DoMouseUp(object sender, MouseEventArgs e)
		{
			Point p = this.PointToClient((sender as Control).PointToScreen(e.Location));
			OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
		}

		/// <summary>
		/// With no button held, this updates the resize cursor and the hover state of each title
		/// button, invalidating only the button that changed. With a button held, it continues a
		/// resize or move that OnMouseDown started.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (Locked)
			{
				base.OnMouseMove(e);
				return;
			}

			if (e.Button == MouseButtons.None)
			{
				this.Cursor = GetResizeCursor(GetResizeAnchor(this, e.Location));
				if (this.Cursor == Cursors.Default && !settings.plrHost)
				{
					if (rClose.Contains(e.Location))
					{
						if (iClose != 1)
						{
							iClose = 1;
							Invalidate(rClose, false);
						}
					}
					else
						if (iClose != 0)
						{
							iClose = 0;
							Invalidate(rClose, false);
						}

					if (this.Floating)
					{
						if (rMinimize.Contains(e.Location))
						{
							if (iMinimize != 1)
							{
								iMinimize = 1;
								Invalidate(rMinimize, false);
							}
						}
						else
							if (iMinimize != 0)
							{
								iMinimize = 0;
								Invalidate(rMinimize, false);
							}
					}
				}
			}
			else if (this.bResize)
				DoResize(e.Location);
			else if (this.bMove)
				DoMove(e.Location);

			base.OnMouseMove(e);
		}

		/// <summary>
		/// A left press on a resize edge starts a resize. A press on a title button marks it as
		/// pressed. Any other left press starts a move, except for plrHost, where neither buttons
		/// nor moving apply.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (!this.Focused)
				this.Focus();

			if (Locked)
			{
				base.OnMouseDown(e);
				return;
			}

			if (e.Button == MouseButtons.Left)
			{
				AnchorStyles anchor = GetResizeAnchor(this, e.Location);
				this.Cursor = GetResizeCursor(anchor);
				if (this.Cursor != Cursors.Default)
				{
					this.bResize = true;
					StartResize(e.Location, anchor);
				}
				else if (!settings.plrHost)
				{
					bool b = false;
					if (rClose.Contains(e.Location))
					{
						iClose = 2;
						b = true;
						this.Invalidate(rClose, false);
					}
					else if (this.Floating && rMinimize.Contains(e.Location))
					{
						iMinimize = 2;
						b = true;
						this.Invalidate(rMinimize, false);
					}

					if (!b)
					{
						this.bMove = true;
						StartMove(this, e.Location);
					}
				}
			}

			base.OnMouseDown(e);
		}

		/// <summary>
		/// Close and minimize fire only if the release is still inside the pressed button, so
		/// dragging off the button cancels the action.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && !Locked)
			{
				if (this.bResize)
				{
					StopResize();
					this.bResize = false;
				}
				else if (this.bMove)
				{
					this.bMove = false;
					StopMove(e.Location);
				}
				else if (this.iClose == 2)
				{
					if (this.rClose.Contains(e.Location))
						OnClose(EventArgs.Empty);

					this.iClose = 0;
					this.Invalidate(this.rClose, false);
				}
				else if (this.iMinimize == 2)
				{
					if (this.rMinimize.Contains(e.Location))
						OnMinimize(EventArgs.Empty);

					this.iMinimize = 0;
					this.Invalidate(this.rMinimize, false);
				}
			}
			else if (e.Button == MouseButtons.Right)
			{
				// The menu is rebuilt on every right click, so its checked and enabled states
				// match the current settings and lock state.
				if (cms == null)
					cms = new ContextMenuStrip();
				cms.Items.Clear();

				ToolStripMenuItem item;
				if (info != null)
				{
					// Reset is enabled by AllowInteraction, while every other item is disabled
					// when the view is locked.
					item = new ToolStripMenuItem(valc.Reset, valc.img_reset, OnReset);
					item.Enabled = bAllowInteraction;
					cms.Items.Add(item);
					item = new ToolStripMenuItem(valc.RemoveChannel, valc.remove_small, OnRemoveChannel);
					item.Enabled = !bLocked;
					cms.Items.Add(item);
					cms.Items.Add(new ToolStripSeparator());
				}

				item = new ToolStripMenuItem(valc.ShowMinMax, null, OnMinMaxChanged);
				item.Checked = settings.showMinMax;
				item.Enabled = !bLocked;
				cms.Items.Add(item);

				item = new ToolStripMenuItem(valc.ShowRangeBar, null, OnRangeBarChanged);
				item.Checked = settings.showProgress;
				item.Enabled = !bLocked;
				cms.Items.Add(item);
				cms.Items.Add(new ToolStripSeparator());

				item = new ToolStripMenuItem(valc.Properties + "...", valc.prop_small, OnShowProperties);
				item.Enabled = !bLocked;
				cms.Items.Add(item);
				cms.Show(this, new Point(e.X, e.Y));
			}

			base.OnMouseUp(e);
		}

		public void OnRemoveChannel(object sender, EventArgs e)
		{
			ChannelId = String.Empty;
		}

		public void OnReset(object sender, EventArgs e)
		{
			Reset();
		}

		/// <summary>
		/// The menu handlers flip the setting, show or hide the child control, and relayout,
		/// because the minimum size and the proportions depend on it.
		/// </summary>
		public void OnMinMaxChanged(object sender, EventArgs e)
		{
			settings.showMinMax = !settings.showMinMax;
			this.gcMinMax.Visible = settings.showMinMax;
			SetMinimumSize();
			DoLayout();
			Invalidate();
		}

		public void OnRangeBarChanged(object sender, EventArgs e)
		{
			settings.showProgress = !settings.showProgress;
            this.progress.Visible = settings.showProgress;
			SetMinimumSize();
			DoLayout();
			Invalidate();
		}

		public void OnShowProperties(object sender, EventArgs e)
		{
			ShowProperties(this.FindForm());
		}

		List<string> dragIds = new List<string>();
		/// <summary>
		/// Keeps only INTEGER and FLOAT channels. Without a parser the list stays empty, so
		/// OnDragOver refuses the drop.
		/// </summary>
		protected override void OnDragEnter(DragEventArgs e)
		{
			dragIds.Clear();
			IChannelIdParser idParser = (IChannelIdParser)host.GetService(typeof(IChannelIdParser));
			if (idParser == null)
				return;

			string[] ids = DragDropHelper.GetIds(e.Data, host);
			foreach (string id in ids)
			{
				ChannelType type = idParser.GetChannelType(id);
				if (type == ChannelType.INTEGER || type == ChannelType.FLOAT)
					dragIds.Add(id);
			}
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			if (AllowChangeSignals && dragIds.Count > 0)
				e.Effect = e.AllowedEffect;
			else
				e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// Only the first acceptable id is used, because the meter shows a single channel.
		/// </summary>
		protected override void OnDragDrop(DragEventArgs e)
		{
			if (dragIds.Count > 0)
			{
				this.ChannelId = dragIds[0];
				Invalidate(false);
			}
		}

		public Control MainControl { get { return this; } }

		public string ViewType { get { return PluginViewType; } }

		string name = valc.DigiMeter;
		public string ViewName
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public bool Locked
		{
			get
			{
				return bLocked;
			}
			set
			{
				this.bLocked = value;
			}
		}

		public bool Hidden
		{
			get
			{
				return bHidden;
			}
			set
			{
				this.bHidden = value;
			}
		}

		bool bRealtime = true;
		/// <summary>
		/// Changing the mode clears the previous time references, so the next advance only records
		/// a start time and reads nothing.
		/// </summary>
		public bool Realtime
		{
			get { return bRealtime; }
			set
			{
				prevDataRef = 0;
				prevResetRef = 0;
				bRealtime = value;
			}
		}

		public TimeSpan UpdateTime
		{
			get { return TimeSpan.FromMilliseconds(settings.updateTime); }
		}

		/// <summary>
		/// prevDataRef and prevResetRef hold each channel's previous advance time, with 0 meaning
		/// none yet. range is reused and passed by ref to Read.
		/// </summary>
		long prevDataRef, prevResetRef;
		TimeRange range;
		IChannelDataIterator data;
		/// <summary>
		/// Reads each sample since the previous advance. Finite samples widen the minimum and
		/// maximum, and the last finite one becomes the actual value. The bar shows (actual - min)
		/// / (max - min): with min 10, max 30 and actual 25 it is 0.75. Equal min and max give
		/// negative infinity.
		/// </summary>
		public void AdvanceTime(AdvanceInfo[] advanceInfos)
		{
			if (!bRealtime || bPause)
				return;

			if (info?.Data != null)
			{
				// advanceInfos is indexed by the channel's provider id.
				AdvanceInfo info = advanceInfos[this.info.ProviderId];

				if (prevDataRef != 0)
				{
					range.End = info.AdvanceTime;
					range.Begin = prevDataRef;
					data = this.info.Data.Read(ref range);
					if (data != null)
					{
						double val;
						double last = double.NaN;
						while (!data.IsEob())
						{
							val = data.CurrentDouble;
							if (!val.IsNaNOrInfinity())
							{
								if (val < valMin || double.IsNaN(valMin))
								{
									valMin = val;
									SetIndicatorVal(indMin, valMin);
								}
								if (val > valMax || double.IsNaN(valMax))
								{
									valMax = val;
									SetIndicatorVal(indMax, valMax);
								}
								last = val;
							}
							data.Next();
						}

						if (!last.IsNaNOrInfinity())
						{
							valAct = last;
							SetIndicatorVal(indValue, valAct);
						}

						if (valMax == valMin)
							progress.Value = float.NegativeInfinity;
						else
							progress.Value = (float)((valAct - valMin) / (valMax - valMin));
					}
				}

				prevDataRef = info.AdvanceTime;

				// The title and tooltip are refreshed on every advance unless a custom title with
				// placeholders already found a unit.
				if (!bSignalMetadata)
				{
					UpdateDisplayName();
					UpdateTooltip();
					Invalidate();
				}
			}

			// A reset happens when a sample in the block is greater than the one before it. The
			// sequence 0, 0, 1 resets, while 1, 0, 0 does not. The first rise ends the scan.
			if (infoReset?.Data != null)
			{
				AdvanceInfo info = advanceInfos[this.infoReset.ProviderId];
				if (prevResetRef != 0)
				{
					range.End = info.AdvanceTime;
					range.Begin = prevResetRef;
					data = infoReset.Data.Read(ref range);
					if (data != null)
					{
						bool bReset = false;
						double now = 0;
						double last = 0;

						if (!data.IsEob())
							last = data.CurrentDouble;

						while (!data.IsEob() && !bReset)
						{
							now = data.CurrentDouble;
							if (last < now)
								bReset = true;
							last = now;
							data.Next();
						}
						if (bReset)
							Reset();
					}
				}
				prevResetRef = info.AdvanceTime;
			}
		}

		/// <summary>
		/// The time-reference overload does nothing; only the AdvanceInfo overload drives the
		/// display.
		/// </summary>
		public void AdvanceTime(long timeRef, bool bTimeResync)
		{
		}

		bool bPause;
		/// <summary>
		/// While the host reports a drag, AdvanceTime returns at once, so no samples are consumed.
		/// </summary>
		public void HandleBeginDrag()
		{
			bPause = true;
		}

		public void HandleEndDrag()
		{
			bPause = false;
		}

		/// <summary>
		/// The accessors are empty, so subscribers are never stored or called.
		/// </summary>
		public event EventHandler BeginDrag { add { } remove { }}
		public event EventHandler EndDrag { add { } remove { }}

		/// <summary>
		/// Relayout happens only if the display name changed, but values are reset on every call.
		/// </summary>
		public void OnChannelsUpdated()
		{
			string name = this.displayName;
			UpdateDisplayName();
			UpdateTooltip();
			if (name != this.displayName)
			{
				DoLayout();
				Invalidate();
			}
			Reset();
		}

		public void SaveToXml(System.Xml.XmlTextWriter xmlOut)
		{
			settings.SaveToXml(xmlOut, this.Size);
		}

		/// <summary>
		/// The size is applied after ApplySettings so that the resulting OnResize lays out with the
		/// loaded settings.
		/// </summary>
		public void LoadFromXml(System.Xml.XmlNode xmlIn)
		{
			Size size = settings.LoadFromXml(xmlIn);
			ApplySettings();
			this.Size = size;
		}

		public void AddChannel(string id)
		{
			ChannelId = id;
		}

		/// <summary>
		/// Appends rather than clears: the main channel first, then the reset channel, skipping
		/// empty ids.
		/// </summary>
		public void GetChannels(List<string> channels)
		{
			if (ChannelId != string.Empty)
				channels.Add(ChannelId);

			if (ResetId != string.Empty)
				channels.Add(ResetId);
		}

		/// <summary>
		/// The dialog is modal. The Save and Close handlers are attached only while it is open, so
		/// OnApplyProperties runs only for saves made from this dialog.
		/// </summary>
		public void ShowProperties(IWin32Window parent)
		{
			BeforePropertiesShown?.Invoke(null, this);
			GenericViewProperties props = new GenericViewProperties();
			IViewPreferencesNode node = props.AddNode(valc.DigiMeter, valc.digi_small, null, () =>
			{
				return new DigiMeterSettingsControl(settings, false, host);
			}, false);

			PropertiesShown?.Invoke(node, this);
			node.Nodes.Add(new UserInteractionPropertiesNode(settings.userInteractionSettings));
			ViewPropertiesForm frm = new ViewPropertiesForm(props);
			props.Save += OnApplyProperties;
			props.Close += OnCloseProperties;
			frm.ShowDialog(parent);
			frm.Dispose();
			props.Save -= OnApplyProperties;
			props.Close -= OnCloseProperties;
		}

		void OnApplyProperties(object sender, EventArgs e)
		{
			ApplySettings();
			PropertiesApplied?.Invoke(null, this);
		}

		void OnCloseProperties(object sender, EventArgs e)
		{ }

		public event DynamicPropertiesEventHandler BeforePropertiesShown;
		public event DynamicPropertiesEventHandler PropertiesShown;
		public event DynamicPropertiesEventHandler PropertiesApplied;

		public bool AllowInteraction
		{
			get
			{
				return bAllowInteraction;
			}
			set
			{
				this.bAllowInteraction = value;
			}
		}
		/// <summary>
		/// Returns true when the view is unlocked, or when it is locked but interaction is allowed
		/// and the user-interaction settings permit changing signals.
		/// </summary>
		public bool AllowChangeSignals
		{
			get
			{
				if (!Locked || (bAllowInteraction && settings.userInteractionSettings.AllowChangeSignals))
					return true;
				return false;
			}
		}

		public Size PixelSize { get { return this.Size; } }

		/// <summary>
		/// Fills the target area, then draws the title and gauges scaled in proportion from the
		/// on-screen layout into printRect, followed by the same borders as OnPaint.
		/// </summary>
		public void Print(Graphics printGfx, Rectangle printRect)
		{
			using (Brush backFill = new SolidBrush(BackColor))
			{
				printGfx.FillRectangle(backFill, printRect);
			}

			//draw title
			string name = Title;
			SizeF sz = printGfx.MeasureString(name, this.font);

			// Appends "..." and then cuts one character before it per step while the name is
			// longer than three characters. "Temperature..." becomes "Temperatur..." first.
			if (sz.Width > (printRect.Width - space - space))
			{
				name += "...";

				sz = printGfx.MeasureString(name, this.font);
				while (name.Length > 3 && sz.Width > (printRect.Width - space - space))
				{
					name = name.Substring(0, name.Length - 4) + "...";
					sz = printGfx.MeasureString(name, this.font);
				}
			}

			printGfx.DrawString(name, this.font, this.fore, printRect.X + space + space, printRect.Y + space + space);

			// draw gauges
			ProportionalPrintLayout printLayout = new ProportionalPrintLayout(ClientRectangle, printRect);
			Rectangle rGauge = printLayout.GetRectangle(gcValue.Bounds);
			Rectangle rProgess = printLayout.GetRectangle(progress.Bounds);
			Rectangle rMinMax = printLayout.GetRectangle(gcMinMax.Bounds);

			this.gcValue.Printing.PrintPaint(printGfx, Rectangle.Inflate(rGauge, -1, -1));
			if (this.progress.Visible)
				this.progress.Print(printGfx, rProgess);

			if (this.gcMinMax.Visible)
			{
				printGfx.DrawString(valc.Min + ":", this.font, this.fore,
					printRect.X + printLayout.GetWidth(pMin.X, true), printRect.Y + printLayout.GetHeight(pMin.Y, true));
				printGfx.DrawString(valc.Max + ":", this.font, this.fore,
					printRect.X + printLayout.GetWidth(pMax.X, true), printRect.Y + printLayout.GetHeight(pMax.Y, true));

				gcMinMax.Printing.PrintPaint(printGfx, Rectangle.Inflate(rMinMax, -1, -1));

				DrawBorder(printGfx, false, Rectangle.Inflate(rMinMax, space, space), true);
			}

			DrawBorder(printGfx, false,
				Rectangle.Inflate(this.progress.Visible ? Rectangle.Union(rGauge, rProgess) : rGauge, space, space), true);
			DrawBorder(printGfx, true, Rectangle.Inflate(printRect, -1, -1), true);
			// The half-unit offset puts the one-pixel outline inside printRect, matching the
			// on-screen Width - 1 by Height - 1 rectangle.
			printGfx.DrawRectangle(Pens.Black, printRect.X + 0.5f, printRect.Y + 0.5f, printRect.Width - 1, printRect.Height - 1);
		}
	}
}
