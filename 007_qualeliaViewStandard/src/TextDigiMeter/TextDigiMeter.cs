/*
 * Shows the text value of one text channel as an LED-style readout inside a floating view that has
 * a title bar, a close button, a minimize button and resizable edges. The channel is chosen by
 * setting ChannelId, by dropping a channel on the view or through AddChannel. ChannelId takes a
 * reference from the host's data provider and releases the previous one. ApplySettings pushes the
 * settings into the gauge, the layout and the size. The host calls AdvanceTime on each tick; it
 * reads the value at the advance time, trims it to the current character count and writes it to
 * the indicator. Mouse handlers use the rectangles computed in DoLayout for hit-testing, so layout
 * must be redone whenever size, title or floating state changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;

using qualelia.View.Standard.Properties;
using qualelia.View.Standard.DigiMeter;
using qualelia.View.Utility;
using qualelia.Client.Data;
using qualelia.Client.View;

using Dundas.Gauges.WinControl;

namespace qualelia.View.Standard.TextDigiMeter
{
	internal class TextDigiMeter : FloatableControl, IMultiSourceView, IViewWithProperties2, IInteractiveView, IPrintable
	{
		public const int MaximumTextLength = 256;

		private IViewHost3 host;                              // viewhost       
		private string name = Resources.TextDigiMeter;
		private TextDigiMeterSettings settings;
		// REALTIME              
		private bool bRealtime = true;
		// DATA	
		private ITextChannelInfo3 info;
		/// <summary>
		/// Number of LED characters in use: the setting's count, or the channel's MaxLength when
		/// auto mode is on (see UpdateRequiredCharacters).
		/// </summary>
		private int actNrChars;
		// LAYOUT
		private Font font;
		private SolidBrush fore;
		private ToolTip tooltip;       // tooltip on close and minimize button
		/// <summary>
		/// Image index 0 is normal, 1 is hovered and 2 is pressed; OnMouseUp acts on the button
		/// only while its index is 2.
		/// </summary>
		private int iClose = 0;        // current img index for close button
		private int iMinimize = 0;     // current img index for minimize button
		private ImageList closeImages;
		private ImageList minimizeImages; 
		private GaugeContainer gcValue;
		private NumericIndicator indValue;
		/// <summary>
		/// Last text received in AdvanceTime; it is re-sent to the indicator when settings are
		/// reapplied and cleared by Reset.
		/// </summary>
		private string valAct;
		// CONTEXT MENU
		private ContextMenuStrip cms; // context menu
										   // metadata
		private bool bSignalMetadata;
		// LAYOUT SIZES 
		private const int btnLength = 13; // length of close button (with border)                   
		private string displayName;       // signal or user title for displaying in the view  
		private const int space = 2;      // space between label/ close or minimize button
		private const int border = 4;     // space between control area and label/drag button     
		private Rectangle rTitle;         // rectangle of the signalname or user title (regardless user title visible or not)   
		private Rectangle rClose;         // rectangle of the close button
		private Rectangle rMinimize;      // rectangle for the minimize button
		private Rectangle rLeft;          // rectangle for the left part of the border (resizable)
		private Rectangle rTop;         // rectangle for the top part of the border (resizable)  
		private Rectangle rRight;       // rectangle for the right part of the border (resizable) 
		private Rectangle rBottom;      // rectangle for the bottom part of the border (resizable)   	
										// MOUSE
		private bool bResize;         // true if resizing
		private bool bMove;           // true if moving
									  // PENS
		private Pen pDark = new Pen(Color.FromArgb(75, Color.Black));
		private Pen pLight = new Pen(Color.FromArgb(125, Color.White));
		private Pen pDarker = new Pen(Color.FromArgb(125, Color.Black));
		private Pen pLighter = new Pen(Color.FromArgb(200, Color.White));
		// DRAG & DROP
		private List<string> dragIds = new List<string>();

		// CONSTANTS
		public const string PluginViewType = "TextDigiMeter";

		// Locked / user interaction
		private bool bLocked;
		private bool bAllowInteraction = true;

		//hidden
		private bool bHidden;

		// Pausing while dragging
		private bool bPause;


		/// <summary>
		/// Order matters here: the gauge is configured by Init before settings exist, and
		/// ApplySettings runs last because it needs settings, the font and the gauge together.
		/// </summary>
		public TextDigiMeter(bool plrHost, IViewHost3 host) :
			 base()
		{
			this.host = host;

			bSignalMetadata = false;

			SetStyle(ControlStyles.ContainerControl | ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
				ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Opaque | ControlStyles.Selectable | ControlStyles.CacheText, false);
			AllowDrop = true;

			// init the needed stuff
			fore = new SolidBrush(Color.Black);
			tooltip = new ToolTip();
			iClose = iMinimize = 0;

			// load buttons for close and minimize
			var images = new ImageList();
			images.ColorDepth = ColorDepth.Depth32Bit;
			images.ImageSize = new Size(btnLength, btnLength); // with border

			// The strip is cut into 13x13 images; the first three become the close button states
			// and the next three the minimize button states, matching the 0/1/2 state indices.
			images.Images.AddStrip(Resources.small_btns);

			closeImages = new ImageList();
			closeImages.ImageSize = images.ImageSize;
			closeImages.ColorDepth = images.ColorDepth;
			closeImages.Images.AddRange(new Image[]
				{ images.Images[0], images.Images[1], images.Images[2] });

			minimizeImages = new ImageList();
			minimizeImages.ImageSize = images.ImageSize;
			minimizeImages.ColorDepth = images.ColorDepth;
			minimizeImages.Images.AddRange(new Image[]
				{ images.Images[3], images.Images[4], images.Images[5] });

			gcValue = new GaugeContainer();

			indValue = new NumericIndicator();
			gcValue.NumericIndicators.Add(indValue);

			// Gauge mouse-ups are forwarded so that a right-click over the gauge still opens this
			// view's context menu.
			gcValue.MouseUp += DoMouseUp;
			gcValue.MouseDown += DoMouseDown;

			// init gauge
			Init();
			Reset();

			Controls.Add(gcValue);

			// settings
			settings = new TextDigiMeterSettings(plrHost);
			// Seeded before ApplySettings so that UpdateRequiredCharacters there reports a change
			// only when the count differs from the setting.
			actNrChars = settings.ledCharCount;
			ApplySettings();
		}

		private void Init()
		{
			// Refresh rate 0 at first; ApplySettings later sets the indicator rate from the
			// settings' update time.
			gcValue.RefreshRate = 0;
			gcValue.AutoLayout = false;
			gcValue.BackFrame.FrameWidth = 0;
			gcValue.BackFrame.BorderWidth = 0;
			gcValue.BackFrame.ShadowOffset = 0;
			gcValue.AntiAliasing = AntiAliasing.High;
			gcValue.BackFrame.FrameStyle = BackFrameStyle.Simple;
			gcValue.BackFrame.BackGradientType = GradientType.None;
			gcValue.BackFrame.FrameShape = BackFrameShape.Square;

			indValue.IndicatorStyle = NumericIndicatorStyle.LedDisplay;
			indValue.RefreshRate = 0;
			indValue.BorderWidth = 0;
			indValue.ShadowOffset = 0;
			// NaN limits together with 0 decimals and no sign keep the indicator free of numeric
			// range handling; text is shown through OffString in SetIndicatorVal.
			indValue.Minimum = double.NaN;
			indValue.Maximum = double.NaN;
			indValue.ShowDecimalPoint = false;
			indValue.SeparatorWidth = 0;
			indValue.BackColor = Color.Black;
			indValue.ResizeMode = ResizeMode.MaintainAspectRatio;
			indValue.BackGradientType = GradientType.None;
			indValue.ShowDecimalPoint = false;
			indValue.ShowSign = ShowSign.None;
			indValue.Decimals = 0;
			indValue.Font = new Font(FontFamily.GenericMonospace, 8.25f);

			indValue.Location.X = indValue.Location.Y = 0;
			indValue.Size.Width = indValue.Size.Height = 100f;
		}

		/// <summary>
		/// Releases the data provider reference for the current channel before freeing the menu,
		/// font, brush, pens and tooltip.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// REMOVE REFERENCES               
			List<string> ids = new List<string>(1);
			if (info != null)
			{
				ids.Add(info.Id);
			}

			if (host.DataProvider != null && ids.Count > 0)
			{
				host.DataProvider.RemoveReferences(ids.ToArray());
			}

			// FREE RESOURCES
			if (cms != null)
			{
				cms.Dispose();
				cms = null;
			}

			info = null;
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

		// FLOATING
		protected override bool Floating
		{
			get
			{
				return base.Floating;
			}
			set
			{
				// Skipping an unchanged value avoids a needless relayout; a change matters because
				// the title width depends on whether the minimize button is shown.
				if (base.Floating == value)
					return;
				base.Floating = value;
				// update layout and display text
				DoLayout();
				UpdateDisplayName();
				Invalidate(false);
			}
		}

		// DATA
		public string ChannelId
		{
			get
			{
				return info != null ? info.Id : "";
			}
			// Null is treated as empty, and setting the same id returns at once, so repeated calls
			// from ApplySettings do not re-reference the channel.
			set
			{
				if (value == null) value = "";
				if (value == ChannelId) return;
				// remove references
				if (info != null)
				{
					host.DataProvider.RemoveReferences(new string[] { ChannelId });
					info = null;
				}
				// init info / data
				settings.channelId = value;
				var dataProvider = host.GetService(typeof(IDataProvider2)) as IDataProvider2;
				if (dataProvider != null)
				{
					// Only one id is requested, so the first returned info is the channel; if it
					// is not a text channel, its reference is dropped again and info stays null.
					dataProvider.AddReferencesEx(new string[] { value }, out var channelInfos);
					info = channelInfos[0] as ITextChannelInfo3;
					if (info == null && channelInfos[0] != null)
					{
						host.DataProvider.RemoveReferences(new string[] { channelInfos[0].Id });
					}
				}
				// update required characters
				if (UpdateRequiredCharacters())
				{
					UpdateNrDigits(actNrChars);
					SetMinimumSize(true);
				}
				Reset();
				DoLayout();
				UpdateTooltip();
				UpdateDisplayName();
				// Clears the display so the previous channel's text is not shown for the new one.
				SetIndicatorVal(indValue, "");
				Invalidate(false);
			}
		}

		// TITLE OR USER TITLE
		private string Title
		{
			// Gives the custom title, the parsed signal name or an empty string, depending on the
			// title mode.
			get
			{
				if (settings.titleMode == TitleMode.ShowCustomTitle)
				{
					string t = "";
					if (host != null)
						t = settings.customTitle.Resolve(host);

					if (string.IsNullOrEmpty(t)) return string.Empty;
					if (t.Contains("%"))
					{
						// Side effect: records whether the title uses channel metadata; while this
						// is true, AdvanceTime skips refreshing the display name and tooltip.
						bSignalMetadata = info?.Channel?.Unit != null;
						return qualelia.View.Utility.UserStrings.UserStringParser.ParseCustomTitle(t, info);
					}

					return t;
				}
				else if (settings.titleMode == TitleMode.ShowSignal)
				{
					// use signal name as title
					if (host == null) return ChannelId;
					var parserservice = host.GetService(typeof(IChannelIdParser)) as IChannelIdParser;
					if (parserservice != null)
						return parserservice.GetDisplayName(ChannelId);
					else return ChannelId;
				}
				else
					return string.Empty;
			}
		}

		// RESET
		private void Reset()
		{
			valAct = string.Empty;
		}

		// APPLY SETTINGS
		private void ApplySettings()
		{
			// Re-applies the channel first, so the character count and the layout see the current
			// channel info.
			ChannelId = settings.channelId;
			var recountCharacters = UpdateRequiredCharacters();

			// Layout
			font = settings.font;
			BackColor = settings.back;
			fore.Color = settings.fore;
			indValue.DigitColor = settings.ledChar;
			UpdateNrDigits(actNrChars);
			// Sets the indicator refresh rate from the update time, with a floor of 10; for
			// example 200 ms gives 5, which becomes 10, while 50 ms gives 20.
			indValue.RefreshRate = Math.Max(10, 1000.0f / settings.updateTime);
			SetIndicatorVal(indValue, this.valAct);
			gcValue.BackFrame.BackColor = settings.ledBack;
			gcValue.BackColor = settings.ledBack;
			indValue.BackColor = settings.ledBack;

			// update size
			SetMinimumSize(recountCharacters);

			// Update view
			DoLayout();
			UpdateDisplayName();
			this.Invalidate();
		}

		private void SetMinimumSize(bool bChangeSize)
		{
			// Width grows by 11 px per character and height adds 30 or 50 px to the font height;
			// for example 10 characters with a 13 px font in a non-host view give a minimum of
			// 122x63.
			MinimumSize = new Size(12 + actNrChars * 11, font.Height + (settings.plrHost ? 30 : 50));

			if (bChangeSize)
				Size = new Size(Math.Max(20, 12 + actNrChars * 12), font.Height + (settings.plrHost ? 30 : 50));

			// Setting Size through TypeDescriptor applies it as a component property change rather
			// than a plain assignment.
			SetProperty(this, nameof(Size), Size);
		}

		private void SetProperty(Control control, string propertyName, object value)
		{
			TypeDescriptor.GetProperties(control)[propertyName].SetValue(control, value);
		}

		/// <summary>
		/// Text longer than the character count is cut from the right; for example "HELLOWORLD"
		/// with 5 characters shows "HELLO".
		/// </summary>
		private void SetIndicatorVal(NumericIndicator ind, string val)
		{
			if (string.IsNullOrEmpty(val))
			{
				ind.OffString = string.Empty;
			}
			else if (val.Length > actNrChars)
			{
				ind.OffString = val.Substring(0, actNrChars);
			}
			else
			{
				ind.OffString = val;
			}
			ind.IndicatorStyle = NumericIndicatorStyle.LedDisplay;
		}

		/// <summary>
		/// Adds extra digit slots as the count grows: 10 gives 10 digits, 39 gives 39, 40 gives 41
		/// (one extra), 79 gives 81 and 80 gives 82 (two extra).
		/// </summary>
		private void UpdateNrDigits(int nr)
		{
			int nrcomma = nr / 40;
			int nrdigits = (nrcomma + 1) * 40 - nrcomma;
			if (nr >= nrdigits)
				nrcomma++;
			indValue.Digits = nr + nrcomma;
		}

		/// <summary>
		/// Returns true only when the count actually changed, so callers resize just then; in auto
		/// mode a MaxLength of 1000 is clamped to 256.
		/// </summary>
		private bool UpdateRequiredCharacters()
		{
			var newValue = settings.ledCharCount;
			if (settings.ledCharCountAuto && info != null && info.MaxLength > 0)
			{
				newValue = Math.Max(1, Math.Min(MaximumTextLength, info.MaxLength));
			}

			if (actNrChars == newValue) return false;

			actNrChars = newValue;
			return true;
		}

		// LAYOUT
		private int LayoutTop()
		{
			// Title starts at (6,4) and is sized to its measured text, whatever the title mode.
			rTitle = new Rectangle(new Point(border + space, border), TextRenderer.MeasureText(Title, font));
			int t;
			// In host mode, or with a title taller than the 13 px buttons, buttons are centered on
			// the title; otherwise the title is centered on the buttons. The returned value is the
			// bottom of whichever is taller.
			if (settings.plrHost || rTitle.Height > btnLength)
			{ // Buttons centered along the title.
				t = rTitle.Bottom;
				rClose = new Rectangle(Width - border - btnLength - space, rTitle.Top + (rTitle.Height - btnLength) / 2, btnLength, btnLength);
			}
			else
			{ // Title centered along the buttons.
				rClose = new Rectangle(Width - border - btnLength - space, border, btnLength, btnLength);
				rTitle.Y = rClose.Location.Y + (btnLength - rTitle.Height) / 2;
				t = rClose.Location.Y + btnLength;
			}
			rMinimize = new Rectangle(rClose.X - btnLength - space, rClose.Y, btnLength, btnLength);
			// Title width stops before the minimize button when floating, before the close button
			// otherwise, or spans the view in host mode; for Width 200 and floating, close X is
			// 181, minimize X is 166 and the title width is 158.
			rTitle.Width = (settings.plrHost ? Width : (Floating ? rMinimize.Left : rClose.Left)) - rTitle.X - space;
			return t;
		}

		/// <summary>
		/// The gauge is inset 8 px on each side; its height is the band between the title bottom t
		/// and b, less 2 px.
		/// </summary>
		private void LayoutCenter(int t, int b)
		{
			gcValue.Location = new Point(border + 4, t + border);
			gcValue.Size = new Size(Width - border - 4 - border - 4, b - t - space);
		}

		private void DoLayout()
		{
			int t = LayoutTop();
			// The bottom limit is Height - 7, and the gauge receives a further 3 px off; for
			// Height 63 and t 17 the gauge is 34 px high.
			int b = Height - border - 3;
			LayoutCenter(t, b - 3);
			// DRAG REGIONS
			rTop = new Rectangle(0, 0, Width, 3);
			rLeft = new Rectangle(0, 0, 3, Height);
			rRight = new Rectangle(Width - 3, 0, 3, Height);
			rBottom = new Rectangle(0, Height - 3, Width, 3);
		}

		// DISPLAY NAME
		private void UpdateDisplayName()
		{
			displayName = Title;

			Size size = TextRenderer.MeasureText(displayName, font);
			// adapt the title when too long...
			if (size.Width > rTitle.Width)
			{
				// Drops characters one at a time until the text plus "..." fits the title
				// rectangle, always keeping at least one character.
				while (displayName.Length > 1 && TextRenderer.MeasureText(displayName + "...", font).Width > rTitle.Width)
					displayName = displayName.Substring(0, displayName.Length - 1);
				displayName += "...";
			}
		}

		// TOOLTIP
		private void UpdateTooltip()
		{
			var txt = string.Empty;
			if (info?.Channel != null)
			{
				// The tooltip is the channel's first comment, or empty when there is no channel.
				txt = info.Channel.Comment1 ?? string.Empty;
			}
			tooltip.SetToolTip(this, txt);
			tooltip.SetToolTip(gcValue, txt);
		}

		// RESIZE
		protected override void OnResize(EventArgs e)
		{
			// Layout is rebuilt before the title is shortened, because the shortening measures
			// against the new title width.
			DoLayout();
			UpdateDisplayName();
			Update();
			base.OnResize(e);
		}

		/// <summary>
		/// Draws a two-pixel bevel; upward swaps light and dark pens between the top-left and
		/// bottom-right edges. When printing, a half-pixel shift aligns the lines and is undone at
		/// the end.
		/// </summary>
		private void DrawBorder(System.Drawing.Graphics g, bool upward, System.Drawing.Rectangle r, bool printing)
		{
			if (printing)
				g.TranslateTransform(0.5f, 0.5f);

			var pLeftTop = upward ? pLight : pDarker;
			var pWhiteTop = upward ? pLighter : pDark;
			var pRightBottom = upward ? pDark : pLight;
			var pBlackBottom = upward ? pDarker : pLighter;

			g.DrawLine(pLeftTop, r.X, r.Y, r.Right - 1, r.Y);
			g.DrawLine(pLeftTop, r.X, r.Y + 1, r.X, r.Bottom - 1);
			g.DrawLine(pWhiteTop, r.X + 2, r.Y + 1, r.Right - 2, r.Y + 1);
			g.DrawLine(pWhiteTop, r.X + 1, r.Y + 1, r.X + 1, r.Bottom - 2);
			g.DrawLine(pRightBottom, r.Right - 2, r.Y + 2, r.Right - 2, r.Bottom - 3);
			g.DrawLine(pRightBottom, r.X + 2, r.Bottom - 2, r.Right - 2, r.Bottom - 2);
			g.DrawLine(pBlackBottom, r.Right - 1, r.Y, r.Right - 1, r.Bottom - 1);
			g.DrawLine(pBlackBottom, r.X, r.Bottom - 1, r.Right - 2, r.Bottom - 1);

			if (printing)
				g.TranslateTransform(-0.5f, -0.5f);
		}

		// PAINTING
		protected override void OnPaint(PaintEventArgs e)
		{
			// displayname
			e.Graphics.DrawString(displayName, font, fore, rTitle.Location);

			// title bar
			if (!settings.plrHost)
			{
				// Close and minimize buttons are drawn only outside host mode, and minimize only
				// while floating, matching the hit-tests in the mouse handlers.
				e.Graphics.DrawImageUnscaled(closeImages.Images[iClose], rClose.Location);
				if (Floating)
					e.Graphics.DrawImageUnscaled(minimizeImages.Images[iMinimize], rMinimize.Location);
			}

			// gauge
			DrawBorder(e.Graphics, false, Rectangle.Inflate(gcValue.Bounds, 2, 2), false);

			// view
			DrawBorder(e.Graphics, true, Rectangle.Inflate(ClientRectangle, -1, -1), false);

			// draw a thin black rectangle around the whole view
			e.Graphics.DrawRectangle(Pens.Black, 0, 0, Width - 1, Height - 1);

			// base event
			base.OnPaint(e);
		}

		// MOUSE                                          
		private void DoMouseDown(object sender, MouseEventArgs e)
		{
			if (!Focused)
				Focus();
		}

		private void DoMouseUp(object sender, MouseEventArgs e)
		{
			if (sender == null)
				return;
			// Converts the gauge-relative point to this control's coordinates before reusing
			// OnMouseUp.
			var loc = PointToClient(((Control)sender).PointToScreen(e.Location));
			OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, loc.X, loc.Y, e.Delta));
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// A locked view ignores resize, move and button hover.
			if (Locked)
			{
				base.OnMouseMove(e);
				return;
			}

			if (e.Button == MouseButtons.None)
			{ // no button pressed => check if cursor rg or close or minimize icon
				// The resize cursor has priority; hover states are updated only when the cursor is
				// not over an edge.
				Cursor = GetResizeCursor(GetResizeAnchor(this, e.Location));
				if (Cursor == Cursors.Default && !settings.plrHost)
				{
					if (rClose.Contains(e.Location))
					{ // close button
						// Invalidates only when the state changes, to avoid repainting on every
						// move.
						if (iClose != 1)
						{
							iClose = 1;
							Invalidate(rClose, false);
						}
					}
					else
					{
						if (iClose != 0)
						{
							iClose = 0;
							Invalidate(rClose, false);
						}
					}
					if (Floating)
					{
						if (rMinimize.Contains(e.Location))
						{ // minimize button
							if (iMinimize != 1)
							{
								iMinimize = 1;
								Invalidate(rMinimize, false);
							}
						}
						else
						{
							if (iMinimize != 0)
							{
								iMinimize = 0;
								Invalidate(rMinimize, false);
							}
						}
					}
				}
			}
			else if (bResize)
				DoResize(e.Location);
			else if (bMove)
				DoMove(e.Location);

			base.OnMouseMove(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Focus is taken even when locked.
			if (!Focused)
				Focus();

			if (Locked)
			{
				base.OnMouseDown(e);
				return;
			}

			if (e.Button == MouseButtons.Left)
			{
				var anchor = GetResizeAnchor(this, e.Location);
				Cursor = GetResizeCursor(anchor);
				// A non-default cursor means the press is on an edge, so a resize starts instead
				// of a move or a button press.
				if (Cursor != Cursors.Default)
				{
					bResize = true;
					StartResize(e.Location, anchor);
				}
				else if (!settings.plrHost)
				{
					bool bPressButton = false;
					if (rClose.Contains(e.Location))
					{
						iClose = 2;
						bPressButton = true;
						Invalidate(rClose, false);
					}
					else if (Floating && rMinimize.Contains(e.Location))
					{
						iMinimize = 2;
						bPressButton = true;
						Invalidate(rMinimize, false);
					}
					// A press outside both buttons starts moving the view.
					if (!bPressButton)
					{
						bMove = true;
						StartMove(this, e.Location);
					}
				}
			}

			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && !Locked)
			{
				// Resize and move end before any button release is handled; a button acts only if
				// the release is still over it.
				if (bResize)
				{
					StopResize();
					bResize = false;
				}
				else if (bMove)
				{
					bMove = false;
					StopMove(e.Location);
				}
				else if (iClose == 2)
				{
					if (rClose.Contains(e.Location))
					{ // actual close
						OnClose(EventArgs.Empty);
					}
					iClose = 0;
					Invalidate(rClose, false);
				}
				else if (iMinimize == 2)
				{
					if (rMinimize.Contains(e.Location))
					{ // actual minimize
						OnMinimize(EventArgs.Empty);
					}
					iMinimize = 0;
					Invalidate(rMinimize, false);
				}
			}
			else if (e.Button == MouseButtons.Right)
			{
				// The menu is rebuilt on each right-click; the remove item appears only with a
				// channel, and items are disabled while locked.
				if (cms == null)
					cms = new ContextMenuStrip();
				cms.Items.Clear();
				ToolStripMenuItem remove;
				if (info != null)
				{
					remove = new ToolStripMenuItem(Resources.RemoveChannel, Resources.remove_small, OnRemoveChannel);
					remove.Enabled = !bLocked;
					cms.Items.Add(remove);
				}

				if (cms.Items.Count > 0)
					cms.Items.Add(new ToolStripSeparator());

				remove = new ToolStripMenuItem(Resources.Properties + "...", Resources.prop_small, OnShowProperties);
				remove.Enabled = !bLocked;
				cms.Items.Add(remove);

				cms.Show(this, new Point(e.X, e.Y));
			}

			base.OnMouseUp(e);
		}

		// MENU         
		public void OnRemoveChannel(object sender, EventArgs e)
		{
			// An empty id releases the channel reference through the ChannelId setter.
			ChannelId = string.Empty;
		}

		public void OnReset(object sender, EventArgs e)
		{
			Reset();
		}

		// PROPERTIES
		public void OnShowProperties(object sender, EventArgs e)
		{
			ShowProperties(FindForm());
		}

		// DRAG & DROP
		protected override void OnDragEnter(DragEventArgs e)
		{
			// Keeps only text or display-only ids; without a parser service, the list stays empty
			// and OnDragOver refuses the drop.
			dragIds.Clear();
			var parserservice = (IChannelIdParser)host.GetService(typeof(IChannelIdParser));
			if (parserservice == null)
				return;
			foreach (var id in DragDropHelper.GetIds(e.Data, host))
			{
				var type = parserservice.GetChannelType(id);
				if (type == ChannelType.Text || type == ChannelType.DisplayOnly)
				{
					dragIds.Add(id);
				}
			}
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			if (AllowChangeSignals && dragIds.Count > 0)
			{
				e.Effect = e.AllowedEffect;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			if (dragIds.Count > 0)
			{
				// Only the first accepted id is used, since the view shows one channel.
				ChannelId = dragIds[0];
				Invalidate(false);
			}
		}

		#region IView Members

		// CONTROL
		public Control MainControl
		{
			get { return this; }
		}

		// TYPE INFO
		public string ViewType
		{
			get { return PluginViewType; }
		}

		// VIEWNAME
		public string ViewName
		{
			get { return name; }
			set
			{
				name = value;
			}
		}

		// LOCKED
		public bool Locked
		{
			get { return bLocked; }
			set { bLocked = value; }
		}

		// HIDDEN
		public bool Hidden
		{
			get
			{
				return bHidden;
			}
			set { bHidden = value; }
		}

		// REALTIME
		public bool Realtime
		{
			get
			{
				return bRealtime;
			}
			set { bRealtime = value; }
		}

		// ADVANCE TIME
		public TimeSpan UpdateTime
		{
			get { return TimeSpan.FromMilliseconds(settings.updateTime); }
		}

		public void AdvanceTime(AdvanceInfo[] advanceInfos)
		{
			// No update while not in realtime mode or while paused between HandleBeginDrag and
			// HandleEndDrag.
			if (!bRealtime || bPause)
				return;

			var infoData = info?.GetTextData();
			if (infoData == null) return;

			// The advance entry is looked up by the channel's provider id, so each provider can
			// have its own time.
			var pair = advanceInfos[info.ProviderId];
			valAct = infoData.GetValue(pair.AdvanceTime);
			SetIndicatorVal(indValue, valAct);

			// for resizing name when shown    
			if (bSignalMetadata) return;
			UpdateDisplayName();
			UpdateTooltip();
			this.Invalidate();
		}

		public void AdvanceTime(long timeRef, bool bTimeResync)
		{
		}


		public void HandleBeginDrag()
		{
			bPause = true;
		}

		public void HandleEndDrag()
		{
			bPause = false;
		}

		public event EventHandler BeginDrag
		{
			add { }
			remove { }
		}

		public event EventHandler EndDrag
		{
			add { }
			remove { }
		}

		public void OnChannelsUpdated()
		{
			// Repaints only if the shortened name changed; a new character count reapplies all
			// settings, and Reset then clears the stored value.
			var oldDisplayName = displayName;
			UpdateDisplayName();
			UpdateTooltip();
			if (UpdateRequiredCharacters())
			{
				ApplySettings();
			}
			if (oldDisplayName != displayName)
				Invalidate();
			Reset();
		}

		// SETTINGS
		public void SaveToXml(XmlTextWriter xmlOut)
		{
			settings.SaveToXml(xmlOut, Size);
		}

		public void LoadFromXml(XmlNode xmlIn)
		{
			// Size is set after ApplySettings, because ApplySettings may resize the view when the
			// character count changes.
			Size size = settings.LoadFromXml(xmlIn);
			ApplySettings();
			Size = size;
		}

		#endregion

		#region IMultisourceView Members

		public void AddChannel(string id)
		{
			ChannelId = id;
		}

		public void GetChannels(List<String> channels)
		{
			if (ChannelId != String.Empty)
				channels.Add(ChannelId);
		}

		#endregion

		#region IViewWithProperties Members

		/// <summary>
		/// Events let others add property nodes; Save and Close handlers are attached only while
		/// the modal dialog is open.
		/// </summary>
		public void ShowProperties(IWin32Window parent)
		{
			BeforePropertiesShown?.Invoke(null, this);

			var props = new GenericViewProperties();
			var setNode = props.AddNode(Resources.TextDigiMeter,
				Resources.digi_text_small,
				null,
				() => new TextDigiMeterSettingsControl(settings, false, host),
				false);

			PropertiesShown?.Invoke(setNode, this);

			setNode.Nodes.Add(new UserInteractionPropertiesNode(settings.userInteractionSettings));
			var form = new ViewPropertiesForm(props);

			props.Save += OnApplyProperties;
			props.Close += OnCloseProperties;
			form.ShowDialog(parent);
			form.Dispose();
			props.Save -= OnApplyProperties;
			props.Close -= OnCloseProperties;
		}

		private void OnApplyProperties(object sender, EventArgs e)
		{
			// Apply
			ApplySettings();
			PropertiesApplied?.Invoke(null, this);
		}

		private void OnCloseProperties(object sender, EventArgs e)
		{ }

		public event DynamicPropertiesEventHandler BeforePropertiesShown;
		public event DynamicPropertiesEventHandler PropertiesShown;
		public event DynamicPropertiesEventHandler PropertiesApplied;
		#endregion

		#region IInteractiveView

		public bool AllowInteraction
		{
			get
			{
				return bAllowInteraction;
			}
			set
			{
				bAllowInteraction = value;
			}
		}

		public bool AllowChangeSignals
		{
			get
			{
				// An unlocked view always allows changing signals; a locked one allows it only
				// when interaction is enabled and the user interaction settings permit it.
				return (!Locked || (bAllowInteraction && settings.userInteractionSettings.AllowChangeSignals));
			}
		}
		#endregion

		#region IPrintable Members

		public Size PixelSize
		{
			get { return Size; }
		}

		public void Print(Graphics printGfx, Rectangle printRect)
		{
			using (var bgBrush = new SolidBrush(BackColor))
				printGfx.FillRectangle(bgBrush, printRect);

			string title = Title;
			SizeF textSize = printGfx.MeasureString(title, font);
			// If the title is too wide, "..." is added, then the last character before it is
			// removed step by step until it fits or only "..." remains.
			if (textSize.Width > printRect.Width - 4)
			{
				title += "...";
				textSize = printGfx.MeasureString(title, font);
				while (title.Length > 3 && textSize.Width > printRect.Width - 4)
				{
					title = title.Substring(0, title.Length - 4) + "...";
					textSize = printGfx.MeasureString(title, font);
				}
			}
			printGfx.DrawString(title, font, fore, printRect.X + 4, printRect.Y + 4);

			// Maps on-screen rectangles into the print rectangle, so the gauge keeps its position
			// relative to the view.
			var proportionalPrintLayout = new ProportionalPrintLayout(ClientRectangle, printRect);

			Rectangle resizableRectangle = proportionalPrintLayout.GetRectangle(gcValue.Bounds);
			gcValue.Printing.PrintPaint(printGfx, Rectangle.Inflate(resizableRectangle, -1, -1));

			// border around the gauge
			DrawBorder(printGfx, false, Rectangle.Inflate(resizableRectangle, 2, 2), true);

			DrawBorder(printGfx, true, Rectangle.Inflate(printRect, -1, -1), true);

			// view border drawn around border
			printGfx.DrawRectangle(Pens.Black, printRect.X + 0.5f, printRect.Y + 0.5f, printRect.Width - 1, printRect.Height - 1);
		}
		#endregion

	}
}
