/*
 * Opens the dynamics page for a dynamic whose placeholder points at a label inside a PLR view, and
 * checks that the page's property grid can be edited. The label view comes from the local view
 * objects plug-in, found by type name in the PLR assembly. It is added to the PLR view, and the
 * placeholder refers to it by the instance's Guid.
 */
using System.Linq;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.Client.View.Plr;
using qualelia.Client.View.Plr.Dynamics.Data;
using qualelia.Client.View.Plr.Dynamics.UI.DynamicProperties;
using qualelia.Client.View.Plr.Dynamics.UI.PreferenceWindow;
using qualelia.Client.View.Plr.PropertyModel;
using qualelia.View.Utility;
using Xunit;

namespace View.Plugins.Tests
{
    public class DynamicsPreferenceWindowControlTests
    {
        [Fact]
        public void DynamicsPageLetsTheUserEditTheDynamicsValues()
        {
            var host = new DockingTestHost();
            IViewPlugin2 plugin = host.LoadPlugin("View.Plr.dll");
            using (var plrView = (PlrView)plugin.CreateView("PLR view", host))
            using (IView view = ((IViewPlugin2)System.Activator.CreateInstance(typeof(PlrViewInstance).Assembly.GetType(
                "qualelia.Client.View.Plr.ViewObjects.LocalViewObjectsPlugin"))).CreateView("Label", host))
            {
                // The returned instance carries the Guid that the placeholder uses.
                PlrViewInstance instance = plrView.AddView(view);
                var dynamic = new Dynamic();
                dynamic.Placeholders.Elements.Add(new PlaceholderInstance { ViewIds = ViewIdSet.OfIds(instance.Guid.ToString()) });
                // the object's properties → Dynamics → the dynamic's page
                var page = new DynamicsPreferenceWindowControl(plrView, dynamic, view);
                page.LoadProperties();

                // The grid is searched only two levels deep, among the page's children and their
                // children. Single demands exactly one DynamicsPropertyGrid there.
                Control grid = page.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).Single(c => c is DynamicsPropertyGrid);
                Assert.True(grid.Enabled);
            }
        }
    }
}
