/*
 * Describes a named, enable-able mapping from an input value onto an ordered list of frames. Each
 * frame has a numeric Value and holds FramePlaceholder entries carrying that frame's property
 * values. AddPlaceholder, RemovePlaceholder and PrunePlaceholders keep placeholders and frame
 * entries in step, always matching by placeholder Id. GetProgress locates the frame segment for an
 * input and the fraction across it, and GetValueAtProgress turns that back into an interpolated
 * frame Value. VisitAll serializes everything, with a separate path that rebuilds placeholders
 * from the backward layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using qualelia.Client.View.Plr.Dynamics.Evaluate;
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility.SettingSupport;
using qualelia.View.Utility.SettingSupport.Detail;

namespace qualelia.Client.View.Plr.Dynamics.Data
{
    public class Dynamic : Settings
    {
        public Dynamic() : this(Guid.NewGuid())
        {

        }


        private Guid id;
        public Guid Id
        {
            get => id;
            set => id = value;
        }


        public PlaceholderInstanceSet Placeholders { get; set; } = new PlaceholderInstanceSet();

        /// <summary>
        /// Starts with two frames at Value 0 and 1; the frame lookup below expects Values to rise
        /// from one frame to the next.
        /// </summary>
        public List<Frame> Frames { get; set; } = new List<Frame>()
        {
            new Frame
            {
                Value = 0,
                Name = Resources.Dynamic_Frames_Begin
            },
            new Frame
            {
                Value = 1,
                Name = Resources.Dynamic_Frames_End
            }
        };


        public ChannelId ChannelId { get; set; } = new ChannelId(string.Empty);


        public string Name
        {
            get => name;
            set => name = value;
        }

        public bool Enabled
        {
            get => enabled;
            set => enabled = value;
        }

        public Ease Ease { get; set; }

        private string name = string.Empty;
        private bool enabled = true;

        /// <summary>
        /// Written under the element names "DefaultDesignStates" and "ViewGuid", not the field
        /// name.
        /// </summary>
        public List<QPanelViewState> DefaultStates = new List<QPanelViewState>();


        public Dynamic(Guid id)
        {
            this.Id = id;
        }


        public override void LoadFromXmlBackward(XmlNode xmlIn)
        {
            var visitor = new LoadFromXmlVisitor(xmlIn)
            {
                Backward = true
            };
            // Passing true makes VisitAll read placeholders and frames through the backward layout
            // instead of the current one.
            VisitAll(visitor, true);
        }

        public override void VisitAll(Visitor visitor)
        {
            VisitAll(visitor, false);
        }

        private void VisitAll(Visitor visitor, bool bBackward)
        {
            visitor.Visit(nameof(Name), ref name);
            visitor.Visit(nameof(Enabled), ref enabled);
            visitor.Visit(nameof(Id), ref id);
            // An empty Id after visiting is replaced with a new Guid, so the dynamic never keeps
            // Guid.Empty.
            if (id == Guid.Empty)
                id = Guid.NewGuid();

            if (!bBackward)
            {
                visitor.VisitSubSettings(nameof(Placeholders), Placeholders);
                Frames = visitor.VisitList(nameof(Frames), nameof(Frame), Frames);
            }
            else
            {
                // Placeholders are rebuilt before frames are read, because frame entries are
                // remapped against them.
                VisitPlaceholdersAndFramesBackward(visitor);
            }
            visitor.VisitSubSettings(nameof(ChannelId), ChannelId);
            Ease = visitor.VisitEnum(nameof(Ease), Ease, typeof(Ease));

            DefaultStates = visitor.VisitList("DefaultDesignStates", "ViewGuid", DefaultStates);
        }

        private void VisitPlaceholdersAndFramesBackward(Visitor visitor)
        {
            var propertyNameSet = new PropertyNameSet();
            visitor.VisitSubSettings("Properties", propertyNameSet);
            var views = new List<ViewGuidReference>();
            views = visitor.VisitList("Views", "View", views);

            Placeholders.Elements.Clear();
            // Creates one instance per property name and view pair, ordered by name then view: two
            // names and three views give six instances.
            for (var j = 0; j < propertyNameSet.Elements.Count; j++)
            {
                var setElement = propertyNameSet.Elements[j];
                for (var i = 0; i < views.Count; i++)
                {
                    var viewGuid = views[i];
                    var instance = new PropertyModel.PlaceholderInstance(setElement, viewGuid);
                    Placeholders.Elements.Add(instance);
                }
            }

            Frames = visitor.VisitList(nameof(Frames), nameof(Frame), Frames);
            for (var k = 0; k < Frames.Count; k++)
            {
                foreach (var framePlaceholder in Frames[k].FramePlaceholders)
                {
                    // In this layout a frame entry's PlaceholderId holds a view id. It is matched
                    // to the placeholder with the same property name whose first view id equals
                    // it, and replaced by that placeholder's Id. Entries with no match keep their
                    // old id.
                    var viewId = framePlaceholder.PlaceholderId.ToString();
                    var propName = framePlaceholder.Property.Name;

                    var placeholder = Placeholders.Elements.Find(
                        x => x.PropertyName == propName && x.ViewIds.Elements.Count > 0 && x.ViewIds.Elements[0].ViewId == viewId);

                    if (placeholder != null)
                    {
                        framePlaceholder.PlaceholderId = placeholder.Id;
                    }
                }
            }
        }

        public Dynamic Clone()
        {
            // The copy keeps the original's Id, so the two share an Id.
            return SettingsCopier.Copy(this, new Dynamic(id));
        }

        /// <summary>
        /// A view shared by several placeholders appears once per placeholder; the list is not
        /// deduplicated.
        /// </summary>
        public List<ViewGuidReference> GetViews()
        {
            var views = new List<ViewGuidReference>();
            foreach (var element in Placeholders.Elements)
            {
                foreach (var viewIdSetElement in element.ViewIds.Elements)
                {
                    views.Add(new ViewGuidReference(viewIdSetElement.ViewId));
                }
            }

            return views;
        }

        /// <summary>
        /// Writes the same value into every frame that has an entry for this placeholder.
        /// </summary>
        public void UpdatePropertyValue(PropertyModel.PlaceholderInstance pi, object value)
        {
            foreach (var frame in Frames)
            {
                var fp = frame.FramePlaceholders.Find(x => x.PlaceholderId == pi.Id);
                if (fp != null)
                {
                    fp.Property.Value = value;
                }
            }
        }

        /// <summary>
        /// Keeps each existing frame at one entry per placeholder, all starting with the same
        /// initial value.
        /// </summary>
        public void AddPlaceholder(PropertyModel.PlaceholderInstance pi, object initialValue)
        {
            Placeholders.Add(pi);

            foreach (var frame in Frames)
            {
                frame.FramePlaceholders.Add(new FramePlaceholder(pi, initialValue));
            }
        }

        public void RemovePlaceholder(PropertyModel.PlaceholderInstance pi)
        {
            Placeholders.Elements.RemoveAll(x => x.Id == pi.Id);
            foreach (var frame in Frames)
            {
                frame.FramePlaceholders.RemoveAll(x => x.PlaceholderId == pi.Id);
            }
        }

        /// <summary>
        /// With frames at 0 and 1: input 0.5 gives index 0 and progress 0.5; input 1.5 gives index
        /// 1 (the last frame) and progress 0; input -0.5 gives index 0 and progress 0.
        /// </summary>
        public DynamicProgress GetProgress(float inputValue)
        {
            var frameIndex = GetFrameIndex(inputValue);
            var frameProgress = GetFrameProgress(frameIndex, inputValue);
            return new DynamicProgress
            {
                FrameIndex = frameIndex,
                FrameProgress = frameProgress
            };
        }

        public float GetValueAtProgress(DynamicProgress progress)
        {
            if (progress.FrameIndex < 0) return -1;

            var frame1 = Frames[progress.FrameIndex];
            // The last frame has no successor, so its own Value is returned.
            if (progress.FrameIndex == Frames.Count - 1)
            {
                return frame1.Value;
            }

            var frame2 = Frames[progress.FrameIndex + 1];


            // Linear interpolation: progress 0.25 between Values 0 and 1 gives 0.25.
            return progress.FrameProgress * (frame2.Value - frame1.Value) + frame1.Value;
        }

        public bool IsCorrupt()
        {
            return false;
        }

        /// <summary>
        /// Walks forward until the next frame's Value exceeds the input and returns the current
        /// index; if none does, the last index is returned.
        /// </summary>
        private int GetFrameIndex(float inputValue)
        {
            var frameIndex = 0;
            for (; frameIndex < Frames.Count - 1; frameIndex++)
            {
                if (Frames[frameIndex + 1].Value > inputValue)
                    break;
            }

            return frameIndex;
        }

        private float GetFrameProgress(int frameIndex, float inputValue)
        {
            if (frameIndex == Frames.Count - 1)
                return 0;

            var f1 = Frames[frameIndex].Value;
            var f2 = Frames[frameIndex + 1].Value;

            // Inputs below the first frame clamp to 0. Otherwise the chosen index ensures f1 <=
            // input < f2, so the divisor is positive and the result lies in [0, 1).
            if (inputValue < f1)
                return 0;
            return (inputValue - f1) / (f2 - f1);
        }


        /// <summary>
        /// Drops placeholders whose Id is absent from the given list or whose property name differs
        /// there, then keeps only frame entries whose Id is in both lists.
        /// </summary>
        public void PrunePlaceholders(List<PropertyModel.PlaceholderInstance> allPlaceholders)
        {
            // Iterating from the end keeps RemoveAt from shifting elements not yet visited.
            for (var i = Placeholders.Elements.Count - 1; i >= 0; i--)
            {
                var placeholder = Placeholders.Elements[i];
                var ph = allPlaceholders.Find(x => x.Id == placeholder.Id);
                if (ph != null && ph.PropertyName != placeholder.PropertyName)
                {
                    Placeholders.Elements.RemoveAt(i);
                }
            }

            Placeholders.Elements.RemoveAll(x => allPlaceholders.Find(y => y.Id == x.Id) == null);

            foreach (var frame in Frames)
            {
                frame.FramePlaceholders =
                    frame.FramePlaceholders.Where(x => allPlaceholders.Find(y => y.Id == x.PlaceholderId) != null
                        && Placeholders.Elements.Find(z => z.Id == x.PlaceholderId) != null).ToList();
            }
        }

        /// <summary>
        /// After pruning, each surviving placeholder is replaced by the view's instance with the
        /// same Id; instances the dynamic does not already hold are not added.
        /// </summary>
        public void OnPlaceholderUpdated(PlrView plrView)
        {
            PrunePlaceholders(plrView.PlaceholderInstances);

            foreach (var pi in plrView.PlaceholderInstances)
            {
                var index = Placeholders.Elements.FindIndex(x => x.Id == pi.Id);

                if (index >= 0)
                {
                    Placeholders.Elements[index] = pi;
                }
            }
        }
    }
}
