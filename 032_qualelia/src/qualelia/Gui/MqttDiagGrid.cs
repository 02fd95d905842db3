/*
 * Shows one read-only grid row per MQTT input signal of a device, with name, symbol, type, value,
 * unit, last write time and messages per write. SetSignalSet sizes and binds an array of empty row
 * wrappers from the device's digital or analog input count; SetInfoArray later attaches signal
 * info objects to those rows by index and repaints. The grid text comes from the custom draw
 * handler, which reads each wrapper's string properties, greys inactive rows and paints the row
 * index into the row indicator.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Data;
using qualelia.IoConfiguration;


namespace qualelia.Gui
{
	public partial class MqttDiagGrid : System.Windows.Forms.UserControl
	{
		private StringFormat sf;
		private MqttReqInfo[] portInfoArray;
		/// <summary>
		/// Caption captured after InitializeComponent so it can be restored when an analog set
		/// follows a digital one that blanked it.
		/// </summary>
		private string dataTypeColCaption;
		/// <summary>
		/// Kept while the device and signal kind stay the same; replaced when the encoded key
		/// changes.
		/// </summary>
		GridDragDropManager gridDragDropManager;

		/// <summary>
		/// Row wrapper bound to the grid; until info is set, most properties return "?", Unit
		/// returns an empty string and Active is false.
		/// </summary>
		internal class MqttReqInfo
		{
			/// <summary>
			/// Assigned by SetInfoArray by position; null means no data for this row yet.
			/// </summary>
			public CMqttSignalInfo info;
			private int nr;

			public MqttReqInfo(int nr)
			{
				this.nr = nr;
				info = null;
			}

			public int Nr
			{
				get { return nr; }
			}

			public bool Active
			{
				get
				{
					if (info == null)
						return false;
					return info.Active;
				}
			}

			public string Name
			{
				get
				{
					if (info == null)
						return "?";
					return info.Name;
				}
			}

			public string Unit
			{
				get
				{
					if (info == null)
						return (string)"";
					return info.Unit;
				}
			}

			public string Symbol
			{
				get
				{
					if (info == null)
						return "?";
					return info.Symbol.ToString();
				}
			}


			public string Timestamp
			{
				get
				{
					if (info == null)
						return "?";
					// DateTime.MinValue marks a signal that has never been written, shown as "?".
					if (info.LastWrite == DateTime.MinValue)
						return "?";
					return info.LastWrite.ToString("yyyy-MM-dd HH:mm:ss.fff");
				}
			}
				
			public string MessagesPerWrite
			{
				get
				{
					if (info == null)
						return "?";
					// A negative count is treated as unknown and shown as "?".
					if (info.MessagesPerWrite < 0)
						return "?";
					return info.MessagesPerWrite.ToString();
				}
			}
				

			public string DataType
			{
				get
				{
					if (info == null)
						return "?";
					// signal not active, no datatype
					if (!info.Active)
						return "";

					// Types without a case here, including text types, fall back to
					// ConvertToString.
					switch (info.Type)
					{
						case qualelia.DataType.dtByte:
							return "BYTE";

                        case qualelia.DataType.SINT:
                            return "SINT";

						case qualelia.DataType.BOOL:
							return "BOOL";

						case qualelia.DataType.INT:
							return "INT";

						case qualelia.DataType.dtUInt16:
							return "WORD";

						case qualelia.DataType.DINT:
							return "DINT";

						case qualelia.DataType.dtUInt32:
							return "DWORD";

						case qualelia.DataType.REAL:
							return "REAL";

						case qualelia.DataType.LREAL:
							return "LREAL";

						default:
							return info.Type.ConvertToString();
					}
				}
			}

			public string Value
			{
				get
				{
					if (info == null)
						return "?";
					if (!info.Active)
						return "";
					string val;
					// The numeric value is cast to the width of the signal type, so a DINT holding
					// 1234.0 shows "1234"; BOOL uses 0.5 as threshold, so 0.7 shows "1"; REAL uses
					// six significant digits, so 3.14159265 shows "3.14159".
					switch (info.Type)
					{
						case qualelia.DataType.dtByte:
							val = ((byte)info.Value).ToString();
							break;

						case qualelia.DataType.SINT:
							val = ((sbyte)info.Value).ToString();
							break;

						case qualelia.DataType.BOOL:
							val = (info.Value < 0.5) ? "0" : "1";
							break;

						case qualelia.DataType.INT:
							val = ((short)info.Value).ToString();
							break;

						case qualelia.DataType.dtUInt16:
							val = ((ushort)info.Value).ToString();
							break;

						case qualelia.DataType.DINT:
							val = ((int)info.Value).ToString();
							break;

						case qualelia.DataType.dtUInt32:
							val = ((uint)info.Value).ToString();
							break;

						case qualelia.DataType.REAL:							
							val = ((float)info.Value).ToString("g6");
							break;

						default:
							// Text values are read only when info is a CMqttTextSignalInfo;
							// otherwise or when the text is null an empty string is shown.
							if (info.Type.IsText())
								val = (info as CMqttTextSignalInfo)?.TextValue ?? "";
							else
								val = info.Value.ToString("g6");
							break;
					}
					// The unit is appended after a space, for example "12.5 V".
					if (!string.IsNullOrEmpty(info.Unit))
						return val + " " + info.Unit;
					else
						return val;
				}

			}
		}


		public MqttDiagGrid(bool hideUnit)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			portInfoArray = null;
			sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			dataTypeColCaption = colDataType.Caption;

			colUnit.Visible = !hideUnit;
		}

		public void SetSignalSet(IBDevice device, bool digital)
		{
			// Builds a key such as "7_Digital" for device Id 7; a manager built for another key is
			// cleaned up first.
			string encodedConfiguration = string.Concat(device.Id.ToString(), digital ? "_Digital" : "_Analog");
			if (gridDragDropManager != null && gridDragDropManager.EncodedConfiguration != encodedConfiguration)
			{
				gridDragDropManager.Cleanup();
				gridDragDropManager = null;
			}

			int nrSignals;
			if (digital)
				nrSignals = device.GetDigitalSignals(ParentFilter.Input, true).Length;
			else
				nrSignals = device.GetAnalogSignals(ParentFilter.Input, true).Length;

			// Rows are recreated empty, so every cell shows "?" until SetInfoArray supplies data.
			portInfoArray = new MqttReqInfo[nrSignals];
			for (int i = 0; i < portInfoArray.Length; ++i)
			{
				portInfoArray[i] = new MqttReqInfo(i);
			}
			grid.DataSource = portInfoArray;
			// Digital sets hide the data type column and blank its caption.
			if (digital)
			{
				colDataType.Caption = "";
				colDataType.Visible = false;
			}
			else
			{
				colDataType.Caption = dataTypeColCaption;
				colDataType.Visible = true;
			}

			if (gridDragDropManager == null)
				gridDragDropManager = new GridDragDropManager(gridView, encodedConfiguration, 1);
			else
				gridDragDropManager.Reset();
		}

		/// <summary>
		/// The row array only grows: a longer sinfo rebinds a new array, a shorter one leaves rows
		/// past its end with null info. With 5 rows and 3 infos, rows 3 and 4 show "?"; a null
		/// sinfo clears every row.
		/// </summary>
		public void SetInfoArray(CMqttSignalInfo[] sinfo)
		{
			if (sinfo != null)
			{
				if (portInfoArray == null || sinfo.Length > portInfoArray.Length)
				{
					portInfoArray = new MqttReqInfo[sinfo.Length];
					for (int i = 0; i < portInfoArray.Length; ++i)
					{
						portInfoArray[i] = new MqttReqInfo(i);
					}
					grid.DataSource = portInfoArray;
				}
			}
			if (portInfoArray == null)
				return;

			for (int i=0; i < portInfoArray.Length; ++i)
			{
				portInfoArray[i].info = (sinfo == null || i >= sinfo.Length) ? null : sinfo[i];
			}

			// Needed because cell text is computed while drawing, so changed info objects only
			// appear after a repaint.
			gridView.InvalidateRows();
		}

		/// <summary>
		/// Replaces each cell's display text with the wrapper property for its column and greys
		/// rows whose signal is inactive.
		/// </summary>
		private void gridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			var item = gridView.GetRow(e.RowHandle) as MqttReqInfo;
			if (item == null)
				return;

			if (e.Column == colValue)
				e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			else
				e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			
			if (!item.Active)
				e.Appearance.ForeColor = SystemColors.GrayText;
			else
				e.Appearance.ForeColor = Color.Black;

			if (e.Column == colName)
				e.DisplayText = item.Name;
			else if (e.Column == colSymbol)
				e.DisplayText = item.Symbol;
			else if (e.Column == colValue)
				e.DisplayText = item.Value;
			else if (e.Column == colDataType)
				e.DisplayText = item.DataType;
			else if (e.Column == colUnit)
				e.DisplayText = item.Unit;
			else if (e.Column == colTime)
				e.DisplayText = item.Timestamp;
			else if (e.Column == colMessagesPerWrite)
				e.DisplayText = item.MessagesPerWrite;
			else
				e.DisplayText = e.DisplayText;
		}

		/// <summary>
		/// Paints the indicator background without its default content, then draws the wrapper's Nr
		/// right-aligned.
		/// </summary>
		private void gridView_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
		{
			var view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
			if(e.RowHandle < 0 || view == null){ return;	}
			if(view.IsNewItemRow(e.RowHandle)) return;
			e.Info.DisplayText = null;  // no display the number row name
			e.Info.ImageIndex = -1;    // no display node ico
			e.Painter.DrawObject(e.Info);
			e.Handled = true;
			
	
			//set row number row name
			var item = gridView.GetRow(e.RowHandle) as MqttReqInfo;
			if (item == null)
				return;
			// Insets the text 2 pixels from the top and 4 from the right edge; Nr is zero-based,
			// so the first row shows "0".
			RectangleF r = new RectangleF(e.Bounds.Left, e.Bounds.Top + 2,e.Bounds.Width - 4, e.Bounds.Height);
     		var format = new StringFormat(); 				
			format.Alignment = StringAlignment.Far; 
			e.Graphics.DrawString( item.Nr.ToString(), e.Appearance.Font, e.Appearance.GetForeBrush(e. Cache),r, format);			

		}

}
	}
