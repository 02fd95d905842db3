using System.Collections.Generic;
using qualelia.Client.View;

namespace qualelia.Client
{
    /// <summary>
    /// manages the joystick active states of the views
    /// i.e. all connections to the JoystickManager run thru this class. So there is only one manager!
    /// </summary>
    internal class JoystickViewManager : IJoystickManager
    {
        /// <summary>
        /// Root of the view tree; every call walks it again, so views added or removed are picked
        /// up without extra bookkeeping.
        /// </summary>
        private IViewContainer _parent;

        public JoystickViewManager(IViewContainer parent)
        {
            _parent = parent;
        }

        #region IJoystickManager Members

        /// <summary>
        /// enables the joystick for the one view that supports it if
        /// no joystick view was enabled before.
        /// </summary>
        public void AutoSelectJoystickView()
        {
            // Only views that support the joystick reach this list, so the SupportsJoystick check
            // in the loop never fails here.
            List<IJoystickView> jvs = new List<IJoystickView>();
            CollectJoystickViews(_parent, ref jvs);

            if (jvs.Count == 0)
                return;

            IJoystickView firstFound = null;
            foreach (IJoystickView jv in jvs)
            {
                if (!jv.SupportsJoystick)
                {
                    jv.SetJoystickActive(false, false);
                    continue;
                }

                // One view already holds the joystick, so the current choice is kept and nothing
                // else is changed.
                if (jv.JoystickActive)
                    return;

                // The views are collected in tree order; the first one in that order becomes the
                // fallback.
                if (firstFound == null)
                    firstFound = jv;
            }
            // Kein View nimmt den Joystick in Anspruch. Der erste, der sich dafür eignet, das machen.

            if (firstFound != null)
                firstFound.SetJoystickActive(true, false);
        }

        /// <summary>
        /// activates the joystick for the next joystick view after the given view
        /// </summary>
        /// <param name="currentView">The currently active view or null</param>
        public void ActivateNextJoystickView(IView currentView)
        {
            List<IJoystickView> jvs = new List<IJoystickView>();
            CollectJoystickViews(_parent, ref jvs);

            if (jvs.Count == 0)
                return;

            // When the current view is null, not a joystick view or no longer in the tree, index
            // stays -1, so "next" starts at the first view. Example: -1+1 = 0.
            int index = -1;
            IJoystickView jv = currentView as IJoystickView;
            if (jv != null)
                index = jvs.IndexOf(jv);

            index++;
            // Wraps around, for example from the last of 3 views (index 2) back to 0.
            if (index >= jvs.Count)
                index = 0;

            ActivateAt(index, jvs, false);
        }

        /// <summary>
        /// activates the joystick for the previous joystick view before the given view
        /// </summary>
        /// <param name="currentView">The currently active view or null</param>
        public void ActivatePrevJoystickView(IView currentView)
        {
            List<IJoystickView> jvs = new List<IJoystickView>();
            CollectJoystickViews(_parent, ref jvs);

            if (jvs.Count == 0)
                return;

            // With no match, -1-1 = -2 is below zero, so "previous" starts at the last view.
            int index = -1;
            IJoystickView jv = currentView as IJoystickView;
            if (jv != null)
                index = jvs.IndexOf(jv);

            index--;
            if (index < 0)
                index = jvs.Count - 1;

            // fromLast = true tells the view it was reached by stepping backwards.
            ActivateAt(index, jvs, true);
        }

        /// <summary>
        /// activates the joystick for the given view
        /// </summary>
        /// <param name="view"></param>
        public void ActivateJoystickView(IView view)
        {
            List<IJoystickView> jvs = new List<IJoystickView>();
            CollectJoystickViews(_parent, ref jvs);

            if (jvs.Count == 0)
                return;

            // An unknown view leaves index -1, which ActivateAt ignores, so the current state
            // stays as it is.
            int index = -1;
            IJoystickView jv = view as IJoystickView;
            if (jv != null)
                index = jvs.IndexOf(jv);

            ActivateAt(index, jvs, false);
        }

        #endregion IJoystickManager Members

        // recursive search for the joystick views
        private void CollectJoystickViews(IViewContainer p, ref List<IJoystickView> jvs)
        {
            IEnumerable<ContainedView> views = p.GetContainedViews(null);

            foreach (ContainedView v in views)
            {
                // A nested container is searched in place of being added itself, so its child
                // views are ordered where the container sits.
                IViewContainer cp = v.View as IViewContainer;
                if (cp != null)
                {
                    CollectJoystickViews(cp, ref jvs);
                    continue;
                }

                IJoystickView jv = v.View as IJoystickView;
                if (jv != null && jv.SupportsJoystick)
                    jvs.Add(jv);
            }
        }

        private void ActivateAt(int index, List<IJoystickView> jvs, bool fromLast)
        {
            if (index < 0 || index >= jvs.Count)
                return;

            // Every other view is deactivated before the target is activated, so at most one view
            // ends up active.
            for (int i = 0; i < jvs.Count; i++)
            {
                if (i == index) continue;

                jvs[i].SetJoystickActive(false, false);
            }
            jvs[index].SetJoystickActive(true, fromLast);
        }
    }
}
