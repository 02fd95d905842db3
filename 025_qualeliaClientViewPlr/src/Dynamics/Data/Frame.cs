/*
 * Describes one frame of a dynamic: a float value, a name and the placeholders that give property
 * values to views by Guid. VisitAll persists the settings. LoadFromXmlBackward reads an older
 * layout that stores a FrameView list and converts it into placeholders. Placeholder lookup,
 * adding and removal all match on PlaceholderId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using qualelia.Client.View.Plr.PropertyModel;
using qualelia.View.Utility.SettingSupport;
using qualelia.View.Utility.SettingSupport.Detail;

namespace qualelia.Client.View.Plr.Dynamics.Data
{
    public class Frame : Settings
    {
        private float value;

        public float Value
        {
            get => value;
            set => this.value = value;
        }

        private string name = string.Empty;

        public string Name
        {
            get => name;
            set => name = value;
        }

        public List<FramePlaceholder> FramePlaceholders { get; set; } = new List<FramePlaceholder>();

        public override void VisitAll(Visitor visitor)
        {
            VisitAll(visitor, false);
        }

        public override void LoadFromXmlBackward(System.Xml.XmlNode xmlIn)
        {
            // Routes to the private overload with the backward flag set, so the old FrameViews
            // list is read.
            VisitAll(new LoadFromXmlVisitor(xmlIn) {Backward = true}, true);
        }

        private void VisitAll(Visitor visitor, bool bBackward)
        {
            visitor.Visit("Value", ref value);
            visitor.Visit("Name", ref name);

            if (bBackward)
            {
                // Cleared first, so a backward load replaces the placeholders rather than
                // appending to them.
                FramePlaceholders.Clear();
                List<FrameView> frameViews = new List<FrameView>();
                frameViews = visitor.VisitList<FrameView>("FrameViews", "FrameView", frameViews);
                // Each property of a FrameView becomes its own placeholder. Example: a FrameView
                // with properties Left and Top and a valid Guid yields two placeholders sharing
                // that Guid.
                for (int i = 0; i < frameViews.Count; i++)
                {
                    var frameView = frameViews[i];
                    foreach (var propertyName in frameView.PropertySet.GetNames())
                    {
                        var framePlaceholder = new FramePlaceholder();
                        framePlaceholder.Property = new DynamicProperty()
                        {
                            Name = propertyName,
                            Value = frameView.PropertySet.Get(propertyName)
                        };

                        // A FrameView whose view Guid does not parse contributes no placeholders.
                        if (Guid.TryParse(frameView.View.Guid, out var guid))
                        {
                            framePlaceholder.PlaceholderId = guid;
                            FramePlaceholders.Add(framePlaceholder);
                        }
                    }
                }
            }
            else
            {
                // The visitor returns the list to keep, so the result is assigned back.
                FramePlaceholders = visitor.VisitList("FramePlaceholders", "FramePlaceholder", FramePlaceholders);
            }
        }

        public Frame Clone()
        {
            return SettingsCopier.Copy(this, new Frame());
        }

        public FramePlaceholder FindFramePlaceholderByGuid(Guid placeholderId)
        {
            // Several placeholders can share one Guid (one per property after a backward load);
            // this returns the first match, or null when none matches.
            return FramePlaceholders.FirstOrDefault(frameView => frameView.PlaceholderId == placeholderId);
        }

        public void AddPlaceholder(PlaceholderInstance pi, object value)
        {
            FramePlaceholder newFrameView = new FramePlaceholder(pi, value);
            // No check is made for an existing placeholder with the same Guid.
            FramePlaceholders.Add(newFrameView);
        }

        public void RemovePlaceholder(Guid placeholderId)
        {
            // Removes every placeholder with this Guid, not just the first.
            FramePlaceholders.RemoveAll(x => x.PlaceholderId == placeholderId);
        }
    }
}
