/*
 * Routes IViewCommand objects through a tree of nested IViewContainers whose root is given to the
 * constructor. A view is addressed by a path of GUID strings joined with "+", outermost container
 * first. A bare GUID that is not held directly by the root is expanded to its full path by a
 * depth-first search. A view runs a command only if its SupportedCommandTypes bits overlap the
 * command's Type. The same path walk is used to look up view names, and a separate search finds
 * the container that holds a given view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using qualelia.Client.View;
using Crownwood.DotNetMagic.Docking;

namespace qualeliaVision
{
    class ViewCommander : IViewCommander
    {
        /// <summary>
        /// Root container; every public method falls back to it when the caller passes a null
        /// container.
        /// </summary>
        private IViewContainer _VViewTreeutionView;
        public ViewCommander(IViewContainer Vma)
        {
            _VViewTreeutionView = Vma;
        }
        #region IViewCommander Members

        public IViewTree CreateViewTree()
        {
            return new ViewTree(_VViewTreeutionView);
        }
        public IViewTree CreateViewTree(IViewContainer treeView)
        {
            return new ViewTree(treeView);
        }
        /// <summary>
        /// Broadcast form: it sends to every view under the container without activating any of
        /// them. It uses GetAllViews when the container can retrieve views that way, and otherwise
        /// uses its contained views.
        /// </summary>
        public void SendCommand(IViewCommand command, IViewContainer ViewContainer)
        {
            if (ViewContainer == null)
                ViewContainer = _VViewTreeutionView;
            IViewRetriever retriever = ViewContainer as IViewRetriever;
            if (retriever != null)
                SendCommand(command, retriever.GetAllViews(null), false, ViewContainer);
            else
                SendCommand(command, ViewContainer.GetContainedViews(null), false, ViewContainer);
        }

        /// <summary>
        /// Nested containers are handled before the container view itself, so inner views run the
        /// command first.
        /// </summary>
        private void SendCommand(IViewCommand command, List<ContainedView> views, bool selectViews, IViewContainer parent)
        {
            foreach (ContainedView cview in views)
            {
                // send recursively to all contained views
                IViewContainer viewcontainer = cview.View as IViewContainer;
                if (viewcontainer != null)
                    SendCommand(command, viewcontainer.GetContainedViews(), selectViews, parent);

                // send command to contained view
                ICommandableView cmdview = cview.View as ICommandableView;
                if (cmdview != null)
                {
                    // Bit-mask test: with SupportedCommandTypes 0b0110 and Type 0b0100, the result
                    // is nonzero and the command runs; with Type 0b1000 the view is skipped.
                    if ((cmdview.SupportedCommandTypes & command.Type) != 0)
                    {
                        if (selectViews)
                            parent.SetActiveView(cview);
                        cmdview.ExecuteCommand(command);
                    }
                }
            }
        }
        /// <summary>
        /// Depth-first search for a bare GUID in ID. As the recursion unwinds, each enclosing
        /// view's GUID is prefixed, so G inside B inside root entry A becomes "A+B+G". On a miss it
        /// returns false and leaves ID unchanged. Matching compares against Guid.ToString(), which
        /// is lowercase with hyphens, so other spellings of the same GUID do not match.
        /// </summary>
        private bool GetViewID(List<ContainedView> views, ref string ID)
        {
            foreach (ContainedView view in views)
            {
                if (view.Guid.ToString() == ID)
                {
                    return true;
                }
                IViewContainer container = view.View as IViewContainer;
                if (container != null)
                {
                    List<ContainedView> containedViews = container.GetContainedViews();
                    if (GetViewID(containedViews, ref ID))
                    {
                        ID = view.Guid.ToString() + "+" + ID;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Rewrites the caller's list in place. Entries that already contain "+" or that the root
        /// holds directly are left alone. The first bare entry that is not a GUID stops the loop,
        /// so later entries are not expanded.
        /// </summary>
        private void GetDemangledId(List<string> IDs)
        {
            for (int i = 0; i < IDs.Count; i++)
            {
                string ID = IDs[i];
                if (!ID.Contains("+"))
                {
                    Guid id;
                    if (!Guid.TryParse(ID, out id))
                        return;

                    if (_VViewTreeutionView.GetContainedView(id) == null)
                    {
                        GetViewID(_VViewTreeutionView.GetContainedViews(), ref ID);
                        IDs[i] = ID;
                    }
                }
            }
        }

        /// <summary>
        /// Same as the next overload but with selectViews true, so every view along each path and
        /// in its subtree is made active as the command reaches it.
        /// </summary>
        public void SendCommand(IViewCommand command, List<string> viewGuids, IViewContainer VViewTreeGuidsContainer)
        {
            if (VViewTreeGuidsContainer == null)
                VViewTreeGuidsContainer = _VViewTreeutionView;
            GetDemangledId(viewGuids);
            foreach (string viewGuid in viewGuids)
            {
                SendCommand(command, viewGuid.Split(new char[] { '+' }), true, VViewTreeGuidsContainer);
            }

        }

        public void SendCommand(IViewCommand command, List<string> viewGuids, string selectedGuid, IViewContainer ViewContainer)
        {
            if (ViewContainer == null)
                ViewContainer = _VViewTreeutionView;
            GetDemangledId(viewGuids);
            foreach (string viewGuid in viewGuids)
            {
                SendCommand(command, viewGuid.Split(new char[] { '+' }), false, ViewContainer);
            }

            if (string.IsNullOrEmpty(selectedGuid))
                return;

            // A bare selected GUID is expanded to its full path; if it is not found, it is used as
            // a one-segment path.
            if (!selectedGuid.Contains("+"))
                GetViewID(ViewContainer.GetContainedViews(), ref selectedGuid);

            string[] containerGuids = selectedGuid.Split(new char[] { '+' });
            // Activates the selected path one level at a time. A segment that is not a GUID ends
            // the walk. A segment that is not found leaves the container unchanged, so the next
            // segment is looked up at the same level. A view that is not a container sets
            // ViewContainer to null, which skips the remaining segments.
            for (int i = 0; i < containerGuids.Length; i++)
            {

                if (ViewContainer != null)
                {
                    Guid id;

                    if (!Guid.TryParse(containerGuids[i], out id))
                        return;
                    ContainedView containerView = ViewContainer.GetContainedView(id);

                    if (containerView != null)
                    {

                        ViewContainer.SetActiveView(containerView);

                        ViewContainer = containerView.View as IViewContainer;
                    }
                }
            }
        }
        /// <summary>
        /// Walks the path; a segment that is not a GUID, or a first segment not found, aborts the
        /// whole send. A later segment not found keeps the last resolved container, so the command
        /// goes to the deepest view found.
        /// </summary>
        private void SendCommand(IViewCommand command, string[] ViewGuids, bool selectViews, IViewContainer ViewContainer)
        {
            ContainedView ContainerView = null;
            ContainedView commandView = null;


            if (ViewContainer == null)
                ViewContainer = _VViewTreeutionView;
            for (int i = 0; i < ViewGuids.Length; i++)
            {

                if (ViewContainer != null)
                {
                    Guid id;

                    if (!Guid.TryParse(ViewGuids[i], out id))
                        return;
                    ContainerView = ViewContainer.GetContainedView(id);
                    // A missing first segment aborts the send; for later segments commandView
                    // still holds the deepest match found so far.
                    if (ContainerView == null && commandView == null)
                        return;
                    if (selectViews)
                        ViewContainer.SetActiveView(ContainerView);
                }
                if (ContainerView != null)
                {
                    ViewContainer = ContainerView.View as IViewContainer;
                    commandView = ContainerView;
                }
            }
            // After the path is resolved, each direct child of the final container is sent the
            // command as a one-segment path, which recurses again, so the whole subtree runs the
            // command before the addressed view. An empty path skips the loop above and so
            // broadcasts to the root's whole tree.
            if (ViewContainer != null)
            {
                foreach (ContainedView cview in ViewContainer.GetContainedViews())
                {
                    SendCommand(command, cview.Guid.ToString().Split(new char[] { '+' }), selectViews, ViewContainer);
                }
            }

            // commandView is null only when the path was empty; in that case no single view is
            // addressed.
            ICommandableView cmdview = commandView?.View as ICommandableView;
            if (cmdview == null)
                return;

            if ((cmdview.SupportedCommandTypes & command.Type) != 0)
            {
                cmdview.ExecuteCommand(command);
            }
        }

        /// <summary>
        /// Follows the path like the private SendCommand but activates nothing. It returns
        /// String.Empty if a segment is not a GUID or the last looked-up segment is not found;
        /// segments after a non-container view are skipped, and that view's name is returned.
        /// </summary>
        private string GetContainedViewNames(string[] ViewGuids)
        {
            Guid id;
            IViewContainer ViewContainer = _VViewTreeutionView;
            ContainedView ContainerView = null;
            for (int i = 0; i < ViewGuids.Length; i++)
            {
                if (ViewContainer != null)
                {
                    if (!Guid.TryParse(ViewGuids[i], out id))
                        return String.Empty;

                    ContainerView = ViewContainer?.GetContainedView(id);
                }

                if (ContainerView != null)
                {
                    ViewContainer = ContainerView.View as IViewContainer;


                }
            }

            if(ContainerView == null)
            {
                return String.Empty;
            }
            return ContainerView.View.ViewName;

        }

        /// <summary>
        /// Returns one entry per input, in the same order, with String.Empty for paths that cannot
        /// be resolved. Like the SendCommand overloads, it expands bare GUIDs in the caller's list
        /// in place.
        /// </summary>
        public List<string> GetNames(List<string> viewGuids)
        {
            List<string> viewNames = new List<string>();

            GetDemangledId(viewGuids);
            foreach (string viewGuid in viewGuids)
            {
                viewNames.Add(GetContainedViewNames(viewGuid.Split(new char[] { '+' })));
                
            }

            return viewNames;
        }

        public IViewContainer GetParentContainer(IView view)
        {
            bool parentFound = false;

            IViewContainer ViewContainer = GetParentContainer(_VViewTreeutionView, view, ref parentFound);

            // When the view is not found anywhere, the root is returned.
            if (!parentFound)
                ViewContainer = _VViewTreeutionView;

            return ViewContainer;
        }

        /// <summary>
        /// Depth-first search that returns the container holding view directly and stops at the
        /// first match, found by Equals. On a miss it returns the container passed in with found
        /// still false, which the public overload then replaces with the root.
        /// </summary>
        private IViewContainer GetParentContainer(IViewContainer container, IView view, ref bool found)
        {
            IViewContainer UlastParent = container;
            IViewContainer parent = null;

            List<ContainedView> containedViews = container.GetContainedViews();

            foreach (ContainedView cview in containedViews)
            {
                if (cview.View.Equals(view))
                {
                    found = true;
                    parent = UlastParent;
                }
                else
                {
                    IViewContainer containedContainer = cview.View as IViewContainer;
                    if (containedContainer != null)
                    {
                        // A nested result is returned only if found was set during that search;
                        // otherwise the loop keeps looking through the remaining views.
                        parent = GetParentContainer(containedContainer, view, ref found);
                    }
                }
                if (found)
                {
                    return parent;
                }
            }
           

            return UlastParent;
        }

        #endregion
    }
}
