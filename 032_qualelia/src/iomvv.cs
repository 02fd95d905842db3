/*
 * A modal dialog that collects signal search filters in one of two modes: three separate KKS field
 * filters, or a single global filter. The filter texts, the mode and the search-in-comments flag
 * are read from the "HPCiSignalSearch" profile section when the form is built. They are written
 * back only when OK is clicked. After the dialog closes, callers read the filters as
 * case-insensitive regexes or as upper-cased wildcard strings. Each getter returns null when its
 * mode is not selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using qualelia.Utility;

public class iomvv : Form
{
	private TextBox tbS;

	private Label label6;

	private TextBox tbKAcc;

	private Label label5;

	private TextBox tbK;

	private Label label4;

	private RadioButton rbKKS;

	private RadioButton rbGlobal;

	private TextBox tbGlobal;

	private CheckBox ckComments;

	private Label label1;

	private Button btOK;

	private Button btCancel;

	private Container components;

	public iomvv()
	{
		InitializeComponent();
		// Runs after `InitializeComponent`, because it writes into the controls that call creates.
		LoadSettings();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(iomvv));
		tbS = new TextBox();
		label6 = new Label();
		tbKAcc = new TextBox();
		label5 = new Label();
		tbK = new TextBox();
		label4 = new Label();
		rbKKS = new RadioButton();
		rbGlobal = new RadioButton();
		tbGlobal = new TextBox();
		ckComments = new CheckBox();
		label1 = new Label();
		btOK = new Button();
		btCancel = new Button();
		SuspendLayout();
		resources.ApplyResources(tbS, "tbS");
		tbS.Name = "tbS";
		resources.ApplyResources(label6, "label6");
		label6.Name = "label6";
		resources.ApplyResources(tbKAcc, "tbKAcc");
		tbKAcc.Name = "tbKAcc";
		resources.ApplyResources(label5, "label5");
		label5.Name = "label5";
		resources.ApplyResources(tbK, "tbK");
		tbK.Name = "tbK";
		resources.ApplyResources(label4, "label4");
		label4.Name = "label4";
		resources.ApplyResources(rbKKS, "rbKKS");
		rbKKS.Name = "rbKKS";
		resources.ApplyResources(rbGlobal, "rbGlobal");
		rbGlobal.Name = "rbGlobal";
		resources.ApplyResources(tbGlobal, "tbGlobal");
		tbGlobal.Name = "tbGlobal";
		resources.ApplyResources(ckComments, "ckComments");
		ckComments.Name = "ckComments";
		resources.ApplyResources(label1, "label1");
		label1.Name = "label1";
		resources.ApplyResources(btOK, "btOK");
		btOK.Name = "btOK";
		btOK.Click += OnOkClick;
		resources.ApplyResources(btCancel, "btCancel");
		btCancel.DialogResult = DialogResult.Cancel;
		btCancel.Name = "btCancel";
		btCancel.Click += OnCancelClick;
		AcceptButton = btOK;
		resources.ApplyResources(this, "$this");
		AutoScaleMode = AutoScaleMode.Font;
		CancelButton = btCancel;
		Controls.Add(btCancel);
		Controls.Add(btOK);
		Controls.Add(label1);
		Controls.Add(ckComments);
		Controls.Add(tbGlobal);
		Controls.Add(rbGlobal);
		Controls.Add(rbKKS);
		Controls.Add(tbS);
		Controls.Add(label6);
		Controls.Add(tbKAcc);
		Controls.Add(label5);
		Controls.Add(tbK);
		Controls.Add(label4);
		Name = "HPCiSignalSearchForm";
		ShowInTaskbar = false;
		SizeGripStyle = SizeGripStyle.Hide;
		ResumeLayout(false);
		PerformLayout();
	}

	/// <summary>
	/// Puts the caret in the global filter with its text selected, ready to be overtyped.
	/// </summary>
	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		tbGlobal.Focus();
		tbGlobal.SelectAll();
	}

	private void OnOkClick(object sender, EventArgs e)
	{
		// Saving happens only here, so Cancel keeps the previously stored filters.
		SaveSettings();
		DialogResult = DialogResult.OK;
	}

	private void OnCancelClick(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
	}

	private void LoadSettings()
	{
		rbKKS.Checked = Profiler.ReadProfileBool("HPCiSignalSearch", "UseKKSFilter", false);
		// Keeps the two radio buttons exclusive; global mode is chosen whenever the KKS flag is
		// false.
		rbGlobal.Checked = !rbKKS.Checked;
		tbK.Text = Profiler.ReadProfileString("HPCiSignalSearch", "KFilter", "");
		tbKAcc.Text = Profiler.ReadProfileString("HPCiSignalSearch", "KAccFilter", "");
		tbS.Text = Profiler.ReadProfileString("HPCiSignalSearch", "SFilter", "");
		tbGlobal.Text = Profiler.ReadProfileString("HPCiSignalSearch", "GlobalFilter", "");
		ckComments.Checked = Profiler.ReadProfileBool("HPCiSignalSearch", "SearchInComments", false);
	}

	private void SaveSettings()
	{
		Profiler.WriteProfileBool("HPCiSignalSearch", "UseKKSFilter", rbKKS.Checked);
		Profiler.WriteProfileString("HPCiSignalSearch", "KFilter", tbK.Text);
		Profiler.WriteProfileString("HPCiSignalSearch", "KAccFilter", tbKAcc.Text);
		Profiler.WriteProfileString("HPCiSignalSearch", "SFilter", tbS.Text);
		Profiler.WriteProfileString("HPCiSignalSearch", "GlobalFilter", tbGlobal.Text);
		Profiler.WriteProfileBool("HPCiSignalSearch", "SearchInComments", ckComments.Checked);
	}

	private Regex CreateRegex(string pattern)
	{
		pattern = TextHelper.ConvertToSearchString(pattern);
		// The converted pattern is compiled and matches case-insensitively.
		return new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
	}

	/// <summary>
	/// This getter and the next two give regexes only in KKS mode; `iomd` gives one only in global
	/// mode.
	/// </summary>
	public Regex ecm()
	{
		if (rbKKS.Checked)
		{
			return CreateRegex(tbK.Text);
		}
		return null;
	}

	public Regex eco()
	{
		if (rbKKS.Checked)
		{
			return CreateRegex(tbKAcc.Text);
		}
		return null;
	}

	public Regex ecq()
	{
		if (rbKKS.Checked)
		{
			return CreateRegex(tbS.Text);
		}
		return null;
	}

	public Regex iomd()
	{
		if (rbKKS.Checked)
		{
			return null;
		}
		return CreateRegex(tbGlobal.Text);
	}

	/// <summary>
	/// Wraps the text in asterisks and upper-cases it. For example, "ab1" becomes "*AB1*", and
	/// empty text gives "**".
	/// </summary>
	private string ToWildcard(string text)
	{
		text = "*" + text + "*";
		return text.ToUpper();
	}

	public string ecn()
	{
		if (rbKKS.Checked)
		{
			return ToWildcard(tbK.Text);
		}
		return null;
	}

	public string ecp()
	{
		if (rbKKS.Checked)
		{
			return ToWildcard(tbKAcc.Text);
		}
		return null;
	}

	public string ecr()
	{
		if (rbKKS.Checked)
		{
			return ToWildcard(tbS.Text);
		}
		return null;
	}

	/// <summary>
	/// Returns null in KKS mode, the opposite of `ecn`, `ecp` and `ecr`.
	/// </summary>
	public string ect()
	{
		if (rbKKS.Checked)
		{
			return null;
		}
		return ToWildcard(tbGlobal.Text);
	}

	/// <summary>
	/// True when the search-in-comments box is checked, in either mode.
	/// </summary>
	public bool ioma => ckComments.Checked;
}
