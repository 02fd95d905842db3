/*
 * Serializes PLR views for the designer by storing each one as a PlrViewCopy in a
 * PlrSerializationStore. Serialize accepts only a Control whose Tag is an IView, and only a store
 * created by this service. The store can be written to a stream and read back from one with
 * DataContractSerializer. Deserialize rebuilds each view, loads its XML configuration, registers
 * it with the designer host and returns the new main controls. Member serialization, absolute
 * serialization, deserializing into a container and DeserializeTo do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.Designer
{
    class PlrSerializationService : ComponentSerializationService
    {
        IServiceProvider serviceProvider;

        /// <summary>
        /// Holds the view copies in the order they were added. errors stays null until a Load
        /// fails.
        /// </summary>
        internal class PlrSerializationStore : SerializationStore
        {
            IServiceProvider serviceProvider;
            List<PlrViewCopy> views;
            string[] errors;

            public PlrSerializationStore(IServiceProvider serviceProvider)
            {
                this.serviceProvider = serviceProvider;
                this.views = new List<PlrViewCopy>();
            }

            /// <summary>
            /// Uses the same serializer type as Save, so a stream written by Save can be read back
            /// here.
            /// </summary>
            public PlrSerializationStore(IServiceProvider serviceProvider, Stream stream)
            {
                this.serviceProvider = serviceProvider;
                DataContractSerializer formatter = new DataContractSerializer(typeof(List<PlrViewCopy>));
                this.views = formatter.ReadObject(stream) as List<PlrViewCopy>;
            }

            public override void Save(Stream stream)
            {
                DataContractSerializer formatter = new DataContractSerializer(typeof(List<PlrViewCopy>));
                formatter.WriteObject(stream, this.views);
            }

            public override void Close()
            {
            }

            public override ICollection Errors
            {
                get { return this.errors; }
            }

            /// <summary>
            /// SetDynamicRegion runs on the presentation's PlrView before GetDynamicSettings, so
            /// the dynamic settings stored in the copy reflect the view's current region.
            /// </summary>
            public void AddView(IView view)
            {
                PlrView Presentation = serviceProvider.GetService(typeof(PlrView)) as PlrView;
                Presentation.SetDynamicRegion(view);
                PlrViewCopy viewCopy = new PlrViewCopy(view)
                {
                    DynamicConfiguration = Presentation.GetDynamicSettings(view),
                };

                views.Add(viewCopy);
            }

            /// <summary>
            /// For each copy, creates a new view of the stored type on the presentation's
            /// ViewHost3, restores its size and XML configuration, adds it to the designer and then
            /// applies its dynamic settings. Controls come back in the order of the copies. Any
            /// exception ends the loop: its text becomes the only error and null is returned, even
            /// if some views were already created and added.
            /// </summary>
            public List<Control> Load()
            {
                try
                {
                    PlrView Presentation = serviceProvider.GetService(typeof(PlrView)) as PlrView;
                    IDesignerHost DesignerHost = serviceProvider.GetService(typeof(IDesignerHost)) as IDesignerHost;

                    List<Control> Controls = new List<Control>(views.Count);

                    foreach (PlrViewCopy viewCopy in this.views)
                    {
                        // The new view is a separate object; only size, XML configuration and
                        // dynamic settings are copied over from the stored record.
                        IView View = ViewObjectManager.CreateViewObject(viewCopy.ViewType, Presentation.ViewHost3, Presentation);

                        Control PanelControl = View.MainControl;
                        PanelControl.Size = viewCopy.Size;

                        System.Xml.XmlDocument XmlDocument = new System.Xml.XmlDocument();
                        XmlDocument.LoadXml(viewCopy.Configuration);
                        View.LoadFromXml(XmlDocument);

                        PlrDesigner.AddViewToDesigner(DesignerHost, View);
                        Controls.Add(PanelControl);

                        // Dynamic settings are applied only after the view has been added to the
                        // designer host.
                        Presentation.SetDynamicSettings(View, viewCopy.DynamicConfiguration);
                    }
                    return Controls;
                }
                catch (Exception exception)
                {
                    this.errors = new string[1];
                    this.errors[0] = exception.ToString();
                }
                return null;
            }
        }

        public PlrSerializationService(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        public override SerializationStore CreateStore()
        {
            return new PlrSerializationStore(serviceProvider);
        }

        public override SerializationStore LoadStore(Stream stream)
        {
            return new PlrSerializationStore(serviceProvider, stream);
        }

        public override void Serialize(SerializationStore store, object value)
        {
            Control PanelControl = value as Control;

            // A null value, a value that is not a Control, and a Control whose Tag is not an IView
            // all give false here and are skipped.
            if (PanelControl?.Tag is IView == false)
                return;

            // Stores from other serialization services are ignored.
            if (!(store is PlrSerializationStore plrStore))
                return;

            plrStore.AddView(PanelControl.Tag as IView);
        }

        public override void SerializeAbsolute(SerializationStore store, object value)
        {
        }

        public override void SerializeMember(SerializationStore store, object owningObject, MemberDescriptor member)
        {
        }

        public override void SerializeMemberAbsolute(SerializationStore store, object owningObject,
            MemberDescriptor member)
        {
        }

        public override ICollection Deserialize(SerializationStore store)
        {
            // Returns null for stores from other services. Otherwise it returns Load's result,
            // which is also null when loading fails.
            if (!(store is PlrSerializationStore plrSerializationStore))
                return null;

            return plrSerializationStore.Load();
        }

        public override ICollection Deserialize(SerializationStore store, IContainer container)
        {
            return null;
        }

        public override void DeserializeTo(SerializationStore store, IContainer container, bool validateRecycledTypes,
            bool applyDefaults)
        {
        }
    }
}
