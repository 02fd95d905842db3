/*
 * Wraps a DevExpress button editor for a symbol column: its ellipsis button opens the module
 * control's symbol browser on the focused signal, and typing may only shorten the text, which
 * clears the row's Symbol. Grid must be assigned before either handler runs.
 */
using System;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Utils;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia;

internal class SinumerikSymbolGridEditor
{
	public RepositoryItemButtonEdit Editor
	{
		get
		{
			return this.editor;
		}
	}

	public SinumerikSymbolGridEditor()
	{
		this.editor = new RepositoryItemButtonEdit();
		this.editor.Name = "SinumerikSymbolGridEditor";
		this.editor.Buttons.Clear();
		this.editor.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
		this.editor.ButtonClick += this.OnButtonClick;
		this.editor.EditValueChanging += this.OnEditValueChanging;
	}

	/// <summary>
	/// An edit that shortens the text empties Symbol on the focused iocbah row and commits it; an
	/// edit of equal or greater length is cancelled.
	/// </summary>
	private void OnEditValueChanging(object sender, ChangingEventArgs e)
	{
		string newText = (e.NewValue != null) ? e.NewValue.ToString() : string.Empty;
		string oldText = (e.OldValue != null) ? e.OldValue.ToString() : string.Empty;
		if (newText.Length < oldText.Length)
		{
			GridView gridView = this.Grid.iomb;
			try
			{
				if (this.ModuleControl == null)
				{
					return;
				}
				iocbah row = gridView.GetRow(gridView.FocusedRowHandle) as iocbah;
				if (row == null)
				{
					return;
				}
				row.Symbol = string.Empty;
				gridView.UpdateCurrentRow();
			}
			catch (Exception)
			{
			}
		}
		else
		{
			e.Cancel = true;
		}
	}

	/// <summary>
	/// Null when the third ancestor of Grid is not a SinumerikModuleControl.
	/// </summary>
	private SinumerikModuleControl ModuleControl
	{
		get
		{
			return this.Grid.Parent.Parent.Parent as SinumerikModuleControl;
		}
	}

	/// <summary>
	/// Subscribes the closing handler on every click; OnSymbolBrowserClosing detaches it.
	/// </summary>
	protected virtual void OnButtonClick(object sender, ButtonPressedEventArgs e)
	{
		GridView gridView = this.Grid.iomb;
		Form parentForm = this.Grid.ParentForm;
		try
		{
			SinumerikModuleControl moduleControl = this.ModuleControl;
			if (moduleControl == null)
			{
				return;
			}
			iocbmp signal = gridView.GetRow(gridView.FocusedRowHandle) as iocbmp;
			if (signal == null)
			{
				return;
			}
			if (!moduleControl.SymbolBrowser.Visible)
			{
				moduleControl.SymbolBrowser.Visible = true;
			}
			if (parentForm != null)
			{
				moduleControl.SymbolBrowser.Location = parentForm.Location;
			}
			if (signal != null)
			{
				moduleControl.SymbolBrowser.LoadSignal(signal);
			}
			moduleControl.SymbolBrowser.CloseOnApply = true;
			moduleControl.SymbolBrowser.Activate();
			moduleControl.SymbolBrowser.FormClosing += this.OnSymbolBrowserClosing;
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Detaches itself on any close; only a user close of the current browser reapplies dynamic
	/// addressing.
	/// </summary>
	private void OnSymbolBrowserClosing(object sender, FormClosingEventArgs e)
	{
		SinumerikModuleControl moduleControl = this.ModuleControl;
		if (moduleControl == null)
		{
			return;
		}
		moduleControl.SymbolBrowser.FormClosing -= this.OnSymbolBrowserClosing;
		if (sender == moduleControl.SymbolBrowser && e.CloseReason == CloseReason.UserClosing)
		{
			moduleControl.UpdateDynamicAddressing(moduleControl.GetConfigModule() as iocbmv);
		}
	}

	protected RepositoryItemButtonEdit editor;

	public z Grid;
}
