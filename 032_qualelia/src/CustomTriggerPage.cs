using System;
using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// Page of the trigger expression editor for a free expression (type 5, Custom): the condition's
/// text is edited in the expression editor and kept as it is written.
/// </summary>
internal class CustomTriggerPage : UserControl, ITriggerPage
{
    private readonly TriggerExpressionEditor owner;
    private readonly cytaRio.Shared.Gui.Controls.ExpressionEditor expressionEditor;
    private TriggerExpression trigger;
    private bool updating;

    public CustomTriggerPage(TriggerExpressionEditor parent)
    {
        owner = parent;
        expressionEditor = new cytaRio.Shared.Gui.Controls.ExpressionEditor(null, null, null, false);
        expressionEditor.Dock = DockStyle.Fill;
        expressionEditor.UpdateIoConfig(parent.Configuration);
        expressionEditor.ExpressionChanged += OnExpressionChanged;
        Controls.Add(expressionEditor);
    }

    public void iork(TriggerExpression data)
    {
        updating = true;
        trigger = data;
        expressionEditor.Expression = data.Text;
        updating = false;
    }

    public void iorl()
    {
        if (trigger == null)
            return;
        // A condition of another kind taken over here keeps its text, now as a free expression.
        trigger.Type = TriggerExpression.Custom;
        trigger.Text = expressionEditor.Expression;
        trigger.Signal = "";
    }

    public void iorm(CIoConfig config)
    {
        expressionEditor.UpdateIoConfig(config);
    }

    private void OnExpressionChanged(object sender, EventArgs e)
    {
        if (updating)
            return;
        iorl();
        owner.UpdateSelectedItem();
    }
}
