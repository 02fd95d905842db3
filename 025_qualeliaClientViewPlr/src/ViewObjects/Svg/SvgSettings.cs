/*
 * Holds the settings of one SVG view. These are the file path, and the fill, line, scale and
 * rotation overrides, each paired with a flag that turns it on. They also include whether to keep
 * a copy of the file with the layout, and the per-element Attribute list. VisitAll exposes every
 * value to the settings visitor, and SaveToXml also backs up the SVG file when asked.
 * LoadProperties and SaveProperties move attribute values to and from the property editors.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.ViewObjects.Svg
{
    public class SvgSettings : Settings
    {
        /// <summary>
        /// SvgControl applies each entry to the element with the matching id on every newly loaded
        /// document, whether or not CustomizedSymbol is set.
        /// </summary>
        public List<Attribute> Attributes { get; set; } = new List<Attribute>();

        /// <summary>
        /// Used only by SaveToXml, to reach the backup service.
        /// </summary>
        private readonly IViewHost3 viewHost3;
        private Path svgPath = new Path(string.Empty);
        /// <summary>
        /// Every override flag starts false, so by default the file's own styling, size and angle
        /// are drawn unchanged.
        /// </summary>
        private bool overrideFillColor;
        private Color lineColor = Color.Black;
        private bool overrideLineColor;
        private int lineWidth = 1;
        private bool overrideLineWidth;
        private float rotation = 1;
        private bool overrideRotation;
        /// <summary>
        /// Scale factors start at 1, so switching an override on without setting a value leaves the
        /// size unchanged.
        /// </summary>
        private float scaleX = 1;
        private bool overrideScaleX;
        private float scaleY = 1;
        private bool overrideScaleY;
        private bool saveInLayout;
        
        private bool customizedSymbol;

        public SvgSettings(IViewHost3 viewHost3)
        {
            this.viewHost3 = viewHost3;
        }

        public Path SvgPath
        {
            get { return svgPath; }
            set { svgPath = value; }
        }

        public Shape.FillColor FillColor { get; set; } = new Shape.FillColor();

        public bool OverrideFillColor
        {
            get { return overrideFillColor; }
            set { overrideFillColor = value; }
        }

        public Color LineColor
        {
            get { return lineColor; }
            set { lineColor = value; }
        }

        public bool OverrideLineColor
        {
            get { return overrideLineColor; }
            set { overrideLineColor = value; }
        }

        public int LineWidth
        {
            get { return lineWidth; }
            set { lineWidth = value; }
        }

        public bool OverrideLineWidth
        {
            get { return overrideLineWidth; }
            set { overrideLineWidth = value; }
        }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public bool OverrideRotation
        {
            get { return overrideRotation; }
            set { overrideRotation = value; }
        }


        public float ScaleX
        {
            get { return scaleX; }
            set { scaleX = value; }
        }

        public bool OverrideScaleX
        {
            get { return overrideScaleX; }
            set { overrideScaleX = value; }
        }

        public float ScaleY
        {
            get { return scaleY; }
            set { scaleY = value; }
        }

        public bool OverrideScaleY
        {
            get { return overrideScaleY; }
            set { overrideScaleY = value; }
        }

        public bool SaveInLayout
        {
            get { return saveInLayout; }
            set { saveInLayout = value; }
        }

        public bool CustomizedSymbol
        {
            get { return customizedSymbol; }
            set { customizedSymbol = value; }
        }
        
        public override void VisitAll(Visitor visitor)
        {
            // Keys come from the shared property definitions, except for CustomizedSymbol and
            // Attributes, which use their member names.
            visitor.Visit(PropertyModel.Core.Properties.SvgPath.Name, ref svgPath);
            visitor.VisitSubSettings(PropertyModel.Core.Properties.FillColor.Name, FillColor);
            
            visitor.Visit(PropertyModel.Core.Properties.OverrideFillColor.Name, ref overrideFillColor);
            visitor.Visit(PropertyModel.Core.Properties.LineColor.Name, ref lineColor);
            visitor.Visit(PropertyModel.Core.Properties.OverrideLineColor.Name, ref overrideLineColor);
            visitor.Visit(PropertyModel.Core.Properties.LineWidth.Name, ref lineWidth);
            visitor.Visit(PropertyModel.Core.Properties.OverrideLineWidth.Name, ref overrideLineWidth);
            
            visitor.Visit(PropertyModel.Core.Properties.Rotation.Name, ref rotation);
            visitor.Visit(PropertyModel.Core.Properties.OverrideRotation.Name, ref overrideRotation);

            visitor.Visit(PropertyModel.Core.Properties.ScaleX.Name, ref scaleX);
            visitor.Visit(PropertyModel.Core.Properties.OverrideScaleX.Name, ref overrideScaleX);
            visitor.Visit(PropertyModel.Core.Properties.ScaleY.Name, ref scaleY);
            visitor.Visit(PropertyModel.Core.Properties.OverrideScaleY.Name, ref overrideScaleY);

            visitor.Visit(PropertyModel.Core.Properties.SaveInLayout.Name, ref saveInLayout);
            visitor.Visit(nameof(CustomizedSymbol), ref customizedSymbol);
            // VisitList returns the list to keep, so Attributes is replaced with its result, with
            // "Attribute" passed as the name for each item.
            Attributes = visitor.VisitList(nameof(Attributes), "Attribute", Attributes);
        }

        public override void SaveToXml(System.Xml.XmlTextWriter xmlOut)
        {
            // The base class writes the visited values first; the file is backed up only when
            // SaveInLayout is set.
            base.SaveToXml(xmlOut);
            var backup = viewHost3.GetService<ILayoutFileBackupSaving>();
            if (SaveInLayout)
                backup.BackupFile(SvgPath.Value);
        }

        /// <summary>
        /// Produces one Property per attribute, in list order.
        /// </summary>
        public List<Property> LoadProperties()
        {
            return Attributes.Select(attribute => attribute.ToProperty()).ToList();
        }

        public void SaveProperties(IList<Property> properties)
        {
            // Each attribute rebuilds its descriptor with ToProperty and uses it to look up the
            // edited value, which is wrapped in a new Any. The attributes keep their order and
            // count.
            var collection = new PropertyCollection(properties);
            foreach (var attribute in Attributes)
                attribute.Value = new Dynamics.Data.Any(collection.Get(attribute.ToProperty().Descriptor));
        }
    }
}
