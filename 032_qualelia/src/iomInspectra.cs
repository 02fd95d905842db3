using System.Drawing;
using System.Windows.Forms;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using qualelia.IoConfiguration;

// Settings panels of the Inspectra (profile analysis) modules: the page a profile editor opens on,
// the common panel base, and the container that shows a profile's protection.

/// <summary>
/// Page a profile editor opens on: band settings, marker settings, calculations, the profiles, the
/// teach page (the orbit editor opens its calculations page for iomc, else its signals page).
/// </summary>
public enum iomaqh
{
    ioma,
    iomb,
    iomc,
    iomd,
    iome
}

/// <summary>
/// Settings panel of an Inspectra module (compare InspectraModuleControl): the general page with the
/// "configure profiles" link (iouc) and the "configure preprocessors" link (iomja); opens the
/// profile editor of the module (ioma) and refreshes when profiles changed (iome, ioud). iomjf hides
/// the binary (output) page, for panels that have none.
/// </summary>
internal class iomaqj : iomjl
{
    /// <summary>The binary (output) page is not shown.</summary>
    protected bool iomjf;

    /// <summary>The "configure preprocessors" link.</summary>
    protected LinkLabel iomja;

    /// <summary>The "configure profiles" link.</summary>
    protected LinkLabel iomjb;

    /// <summary>The settings panel of the general page: it holds the two links (panels add their own).</summary>
    protected Panel iomiy;

    /// <summary>The "configure profiles" link, as the settings panel's designers name it.</summary>
    protected LinkLabel iomiz => this.iomjb;

    public iomaqj()
    {
        this.iomiy = new Panel { Location = new Point(377, 180), Size = new Size(338, 60), Name = "panelSetting" };
        this.iomjb = new LinkLabel { AutoSize = true, Location = new Point(5, 3), Text = iomf.ioma("ConfigureProfiles") };
        this.iomjb.LinkArea = new LinkArea(0, this.iomjb.Text.Length);
        this.iomjb.LinkClicked += (s, e) => this.iouc(s, e);
        this.iomja = new LinkLabel { AutoSize = true, Location = new Point(5, 40), Text = iomf.ioma("ConfigurePreprocessors") };
        this.iomja.LinkArea = new LinkArea(0, this.iomja.Text.Length);
        this.iomja.LinkClicked += (s, e) => this.iouj(s, e);
        this.iomiy.Controls.Add(this.iomjb);
        this.iomiy.Controls.Add(this.iomja);
        this.iomcw.Controls.Add(this.iomiy);
        // Panels that move the settings panel below the property grid keep its links in sight.
        this.iomiy.BringToFront();
    }

    /// <summary>The Inspectra diagnostics of a spectrum (FPGA filled profile) module and its Diagnostics tab.</summary>
    private qualelia.Controls.InspectraDiagnosticsControl diagnosticsControl;
    private cytaRio.Shared.Gui.Controls.TabPageEx diagnosticsTabPage;

    public override void iomax(object selectedObject, object module)
    {
        base.iomax(selectedObject, module);
        this.ShowDiagnostics();
        this.ioug();
    }

    /// <summary>
    /// A spectrum (FPGA filled profile) module gets the Inspectra diagnostics on a Diagnostics tab (compare
    /// InspectraModuleControl.ETypeUpdated), shown afresh for the module; other modules have none.
    /// </summary>
    private void ShowDiagnostics()
    {
        iocafq spectrum = this.iomcz as iocafq;
        if (spectrum == null)
        {
            if (this.diagnosticsTabPage != null && this.iomcv.TabPages.Contains(this.diagnosticsTabPage))
                this.iomcv.TabPages.Remove(this.diagnosticsTabPage);
            return;
        }
        if (this.diagnosticsControl == null)
        {
            this.diagnosticsControl = new qualelia.Controls.InspectraDiagnosticsControl(this);
            this.diagnosticsTabPage = new cytaRio.Shared.Gui.Controls.TabPageEx(qualelia.Client.IOManagerResources.Diagnostics, this.diagnosticsControl, 56);
        }
        if (!this.iomcv.TabPages.Contains(this.diagnosticsTabPage))
            this.iomcv.TabPages.Add(this.diagnosticsTabPage);
        this.diagnosticsControl.MultiControl.InitControl(this, spectrum);
        this.diagnosticsControl.Reset();
    }

    /// <summary>The module shown or its profile changed: panels show or hide their own settings panels (the base has none).</summary>
    protected virtual void ioug()
    {
    }

    /// <summary>"Configure preprocessors" was clicked; panels open the preprocessors (the base does nothing).</summary>
    protected virtual void iouj(object sender, LinkLabelLinkClickedEventArgs e)
    {
    }

    // Hooks of the panels that their overrides only hand on to the base; the base does nothing.
    protected virtual void ioue()
    {
    }

    protected virtual void iouh()
    {
    }

    protected virtual void ioui()
    {
    }

    /// <summary>
    /// Opens the preprocessor manager of the window (the configuration's preprocessors the profiles filter with);
    /// afterwards the panel shows the module again.
    /// </summary>
    public void ioma(object profiles)
    {
        cytaRio.Shared.Gui.Controls.IEditPreprocessors editor = this.FindForm() as cytaRio.Shared.Gui.Controls.IEditPreprocessors;
        if (profiles == null || editor == null)
            return;
        if (editor.OpenPreprocessorManager(null))
            this.iome();
    }

    /// <summary>The item the panel shows (the module).</summary>
    public object iomt()
    {
        return this.iomcz;
    }

    /// <summary>The profiles were changed (by an editor): the pages show them again.</summary>
    public void iome()
    {
        this.iong();
    }

    /// <summary>
    /// Opens the profile editor of the module on the given page for the module's profile manager;
    /// afterwards the panel shows the profiles again (ioud).
    /// </summary>
    public virtual void ioma(iomaqh start, object profiles)
    {
        // A spectrum module's profiles are edited in the spectrum profile editor, on the band or marker table asked for.
        if (this.iomcz is iocafq spectrum)
        {
            iocjx spectrumProfiles = profiles as iocjx ?? spectrum.iocc?.iocdh as iocjx;
            if (spectrumProfiles == null)
                return;
            PageToActivate page = start == iomaqh.ioma ? PageToActivate.BandTable : start == iomaqh.iomb ? PageToActivate.MarkerTable : PageToActivate.Properties;
            using (var form = new qualelia.Manager.Inspectra.InspectraEditExpertProfilesForm(spectrumProfiles, this, new qualelia.CPdaSimpleCombinedProfileIO(spectrum), false, spectrum.ioco(), page))
            {
                form.ShowDialog(this);
                if (form.ProfilesChanged)
                    this.ioud(this, null, null);
            }
            return;
        }
        iocjx manager = profiles as iocjx;
        iocagd module = this.iomcz as iocagd;
        if (manager == null || module == null)
            return;
        // A process condition module's profiles are edited in the process condition profile editor.
        if (module is ProcessConditionModule processCondition)
        {
            using (var form = new qualelia.ProcessCondition.InspectraEditProcessConditionProfilesForm(this, manager, processCondition, false, processCondition.FilledProfile.Profile as InspectraProcessConditionProfile))
            {
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowDialog(this);
                if (form.ProfilesChanged)
                    this.ioud(this, null, null);
            }
            return;
        }
        using (InspectraEditOrbitProfilesForm form = new InspectraEditOrbitProfilesForm(this, manager, module, false, null, start))
        {
            form.StartPosition = FormStartPosition.CenterParent;
            form.ShowDialog(this);
            if (form.ProfilesChanged)
                this.ioud(this, null, null);
        }
    }

    /// <summary>"Configure profiles" was clicked; panels open their editor (the base opens a spectrum module's).</summary>
    protected virtual void iouc(object sender, LinkLabelLinkClickedEventArgs e)
    {
        if (this.iomcz is iocafq)
            this.ioma(iomaqh.iomd, this.iomcz.iocc?.iocdh);
    }

    /// <summary>A profile of the module (or the diagnosed one) changed: the values are shown again.</summary>
    protected virtual void ioud(object sender, InspectraProfileBase profile, InspectraProfileBase diagnosedProfile, int overruleEvent = -1)
    {
        this.iomr();
        this.iomcx.ExpandAllGridItems();
        this.ioug();
    }

    protected override void ionk()
    {
        base.ionk();
        bool editable = this.iomcz != null && !this.iomcz.IsReadOnly;
        this.iomjb.Enabled = editable;
        this.iomja.Enabled = editable;
    }

    protected override void iomag(bool flag = false)
    {
        base.iomag(flag);
        if (this.iomjf && this.iomcv.TabPages.Contains(this.iomdc))
            this.iomcv.TabPages.Remove(this.iomdc);
    }
}

/// <summary>
/// Container of a profile editor's or panel's controls that shows the protection of a profile: a
/// locked protected profile (see the manager) gets a banner naming its protection scheme, and the
/// contained controls are disabled; iomb sets the profile shown.
/// </summary>
public class iomamr : Panel
{
    readonly IProtectionManager manager;
    readonly Label banner;
    IProtectableElement element;

    public iomamr(IProtectionManager manager, IProtectableElement element)
    {
        this.manager = manager;
        this.banner = new Label
        {
            Dock = DockStyle.Top,
            Height = 24,
            TextAlign = ContentAlignment.MiddleLeft,
            BackColor = SystemColors.Info,
            ForeColor = SystemColors.InfoText,
            Visible = false
        };
        this.Controls.Add(this.banner);
        this.iomb(element);
    }

    /// <summary>Shows the protection of the profile (null: none).</summary>
    public void iomb(IProtectableElement profile)
    {
        this.element = profile;
        this.UpdateState();
    }

    protected override void OnControlAdded(ControlEventArgs e)
    {
        base.OnControlAdded(e);
        if (e.Control == this.banner)
            return;
        // Docking goes from the back: the banner takes the top before a filling control.
        this.banner.SendToBack();
        this.UpdateState();
    }

    void UpdateState()
    {
        CProtectionScheme scheme = this.element == null || this.manager == null || !this.manager.IsProtected(this.element)
            ? null : this.manager.GetProtectionScheme(this.element);
        bool locked = scheme != null && !this.element.Unlocked;
        if (locked)
        {
            string text = iomf.ioma("ProfileProtected") + ": " + scheme.Name;
            if (!string.IsNullOrEmpty(scheme.Copyright))
                text += " (" + scheme.Copyright + ")";
            this.banner.Text = text;
        }
        this.banner.Visible = locked;
        foreach (Control c in this.Controls)
            if (c != this.banner)
                c.Enabled = !locked;
    }
}
