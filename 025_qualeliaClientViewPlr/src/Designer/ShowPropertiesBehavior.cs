/*
 * A designer behavior that, on a double-click over a glyph, posts the ShowProperties menu command
 * through the given ISynchronizeInvoke and reports the event as handled.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;

namespace qualelia.Client.View.Plr.Designer
{
    class ShowPropertiesBehavior : Behavior
    {
        readonly IMenuCommandService menuCommandService;
        private readonly ISynchronizeInvoke invoker;

        /// <summary>
        /// Passing true to the base lets events that this behavior does not override go to the
        /// parent behavior.
        /// </summary>
        public ShowPropertiesBehavior(BehaviorService behaviorService, IMenuCommandService menuCommandService,
            ISynchronizeInvoke invoker)
            : base(true, behaviorService)
        {
            this.menuCommandService = menuCommandService;
            this.invoker = invoker;
        }

        public override bool OnMouseDoubleClick(Glyph g, MouseButtons button, Point mouseLoc)
        {
            // BeginInvoke queues the command instead of running it inline, so the double-click
            // handling returns first. Its result is never waited on.
            invoker.BeginInvoke(new MethodInvoker(() => { menuCommandService.GlobalInvoke(PlrMenuCommands.ShowProperties); }),null);
            return true;
        }
    }
}
