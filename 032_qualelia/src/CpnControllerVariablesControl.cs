/*
 * Shows a CPN controller's variables in two grids, iomdd and iomde, filling the CurrentValue
 * column at draw time from the slot that holds each variable's address in the latest controller
 * config. iomac stores that config and calls iomaj, and iomar queues a ReadCpnVars request. The
 * draw handler and iomac share controllerConfig, and syncRoot guards it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;


class CpnControllerVariablesControl : iomjl
	{
	private string unknownText;
	private qualelia.IoConfiguration.CPNControllerConfig controllerConfig;
	private object syncRoot;

	public CpnControllerVariablesControl()
		{
		this.unknownText = global::iomf.ioma("Unknown");
		this.syncRoot = new Object();

		// register event handlers
		this.iomdd.iomh += new iomcc(OnCellValueChanged);
		this.iomdd.iomi +=
			new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(OnCustomDrawCell);
		this.iomde.iomh += new iomcc(OnCellValueChanged);
		this.iomde.iomi +=
			new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(OnCustomDrawCell);

		}

	private void OnCustomDrawCell(System.Object sender,
		DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
		GridView view = sender as GridView;
		// Only the CurrentValue column is custom drawn, and every other column keeps its default
		// text.
		if (e.Column.FieldName != "CurrentValue")
			return;
		lock (this.syncRoot)
			{
			// Rows that are neither iocbay nor iocbba keep address 0 and are looked up as address
			// 0.
			int address = 0;
			iocbao variable = view.GetRow(e.RowHandle) as iocbao;
			if (variable is iocbay)
				address = ((iocbay)variable).Address;
			else if (variable is iocbba)
				address = ((iocbba)variable).Address;
			qualelia.IoConfiguration.CPNCtrlSlot slot = null;
			if (this.controllerConfig != null)
				slot = this.controllerConfig.GetSlot((uint)address, true);
			if (slot != null)
				{
				// The offset is the variable's distance into the slot; for example, address 105 in
				// a slot whose LogicalAddress is 100 gives offset 5.
				variable.iodv(slot.Value, address - (int)slot.LogicalAddress);
				e.Appearance.ForeColor = slot.Good ? Color.Black : Color.Red;
				e.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
				e.DisplayText = variable.ioof(iomjp.ape.ioma);
				}
			else
				{
				// With no config or no matching slot, the cell shows the "Unknown" text, centered
				// and red.
				e.DisplayText = this.unknownText;
				e.Appearance.ForeColor = Color.Red;
				e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
				}
			}
		}

	protected override void iomar(qualelia.IDiagnoseProvider a,
		System.Collections.Generic.List<qualelia.DiagnoseRequest> @as, ref int by)
		{
		qualelia.DiagnoseRequest request = new qualelia.DiagnoseRequest();
		// The request Id comes from the first link, and exactly one request is added per call.
		request.Id = (int)this.iomcz.Links[0].iocj;
		request.RequestType = qualelia.DiagnoseRequestType.ReadCpnVars;
		@as.Add(request);
		}

	public override void iomac(string a, int @as, object[] by)
		{
		// A null or empty payload leaves the stored config unchanged; a first element that is not
		// a CPNControllerConfig stores null, and all cells then show Unknown.
		if (by == null || by.Length == 0)
			return;

		qualelia.IoConfiguration.CPNControllerConfig config = by[0] as qualelia.IoConfiguration.CPNControllerConfig;
		lock (this.syncRoot)
			{
			this.controllerConfig = config;
			}
		this.iomaj();
		}

	protected void  OnCellValueChanged(System.Object sender, iomcd e)
	{
		// Only edits to the Address column trigger iomm(false).
		if (e.iomb == "Address")
			this.iomm(false);
	}
}
