/*
 * Loads an SVG document, restyles it from SvgSettings and draws it at the control's size.
 * ApplySettings stores the settings and loads either the file, through the layout backup storage,
 * or the embedded default symbol. It then applies colour and stroke overrides to every element,
 * adds document-level scale and rotation, and renders. Render, which also runs on resize, applies
 * the per-element attributes once for each newly loaded document before drawing. The settings and
 * svgDocument fields are shared by every step, so settings must be set before a document loads.
 */
using System;
using System.Drawing;
using System.Linq;
using qualelia.View.Utility;
using Svg;
using Svg.Transforms;

namespace qualelia.Client.View.Plr.ViewObjects.Svg
{
    public partial class SvgControl : qualelia.View.Utility.NonDockingPictureBox
    {
        private readonly IViewHost3 viewHost3;
        private SvgSettings settings;
        private SvgDocument svgDocument;
        /// <summary>
        /// Remembers which document ApplyProperties last ran on; a mismatch with svgDocument
        /// signals a newly loaded document.
        /// </summary>
        private SvgDocument propertiesDocument;

        public SvgControl(IViewHost3 viewHost3)
        {
            this.viewHost3 = viewHost3;
            InitializeComponent();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Render();
        }

        private void Render()
        {
            // Nothing is drawn until the first document loads.
            if (null == svgDocument)
                return;
            try
            {
                // Element transforms are added once per loaded document.
                if (propertiesDocument != svgDocument)
                {
                    propertiesDocument = svgDocument;
                    ApplyProperties();
                }
                // Draws at the current client size, so the image follows resizes. Any exception,
                // including a bad cast of an attribute value, is logged and the previous image
                // stays.
                Image = svgDocument.Draw(ClientSize.Width, ClientSize.Height);
            }
            catch (Exception ex)
            {
                Logging.qualeliaLogger.Logger.Log(ex);
            }
        }

        /// <summary>
        /// Each call adds transforms to the element and does not replace them, so Render calls it
        /// once per loaded document.
        /// </summary>
        private void ApplyProperties()
        {
            foreach (var attribute in settings.Attributes)
            {
                // Attributes whose id is missing from the document, or names an element that is
                // not visual, are skipped.
                var element = svgDocument.GetElementById<SvgVisualElement>(attribute.ElementId);
                if (null == element)
                    continue;

                var bounds = element.Bounds;
                // Pivot in element coordinates. For bounds X=10, Y=20, Width=40, Height=60, Center
                // gives (30, 50), and Custom with an origin of (5, 5) gives (15, 25). Unlisted
                // values use the top-left corner.
                var transformPoint = attribute.TransformOrigin switch
                {
                    TransformOrigin.Center => new PointF(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2),
                    TransformOrigin.LeftTop => new PointF(bounds.X, bounds.Y),
                    TransformOrigin.RightTop => new PointF(bounds.X + bounds.Width, bounds.Y),
                    TransformOrigin.Custom => new PointF(
                        bounds.X + attribute.OriginX, bounds.Y + attribute.OriginY),
                    TransformOrigin.LeftBottom => new PointF(bounds.X, bounds.Y + bounds.Height),
                    TransformOrigin.RightBottom => new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height),
                    _ => new PointF(bounds.X, bounds.Y)
                };
                // Translating to the pivot, applying the change and translating back makes scaling
                // and rotation happen about the pivot instead of the coordinate origin.
                element.Transforms.Add(new SvgTranslate(transformPoint.X, transformPoint.Y));
                switch (attribute.SvgProperty)
                {
                    case SvgProperty.ScaleY:
                        // The cast needs Value to hold a boxed float; if it holds a Color, this
                        // throws InvalidCastException.
                        element.Transforms.Add(new SvgScale(1, (float) attribute.Value.ToObject()));
                        break;
                    case SvgProperty.ScaleX:
                        element.Transforms.Add(new SvgScale((float) attribute.Value.ToObject(), 1));
                        break;
                    case SvgProperty.Rotate:
                        element.Transforms.Add(new SvgRotate((float) attribute.Value.ToObject()));
                        break;
                    case SvgProperty.Fill:
                        // Fill replaces the paint instead of adding a transform, so the
                        // surrounding pair of translations cancel out.
                        element.Fill = new SvgColourServer((System.Drawing.Color) attribute.Value.ToObject());
                        break;
                }
                element.Transforms.Add(new SvgTranslate(-transformPoint.X, -transformPoint.Y));
            }
        }

        /// <summary>
        /// Walks the whole tree from the given element, root included, and sets only the properties
        /// whose override flag is on. Elsewhere the file's own values stay.
        /// </summary>
        private void VisitChildren(SvgElement element)
        {
            if (settings.OverrideFillColor)
            {
                var fillColor = settings.FillColor;
                element.Fill = ConvertFillColor(fillColor);
            }
            if (settings.OverrideLineColor)
            {
                element.Stroke = new SvgColourServer(settings.LineColor);
            }
            if (settings.OverrideLineWidth)
            {
                element.StrokeWidth = new SvgUnit(SvgUnitType.Pixel, settings.LineWidth);
            }
            foreach (var child in element.Children)
            {
                VisitChildren(child);
            }
        }

        private static SvgPaintServer ConvertFillColor(qualelia.Client.View.Plr.ViewObjects.Shape.FillColor fillColor)
        {
            if (fillColor.FillColorType == qualelia.Client.View.Plr.ViewObjects.Shape.FillColorType.Solid)
                return new SvgColourServer(fillColor.SolidColor);
            
            // Gradient positions are fractions and are scaled to percent, so a position of 0.25
            // becomes a 25% stop. Positions is indexed once per colour, so it needs at least as
            // many entries as Colors.
            var stops = fillColor.ColorBlend.Colors.Select((t, i) =>
            {
                var stop = new SvgGradientStop
                {
                    StopColor = new SvgColourServer(t),
                    Offset = new SvgUnit(SvgUnitType.Percentage, 100.0f * fillColor.ColorBlend.Positions[i])
                };
                return stop;
            }).ToList();
            var gradientServer = new SvgLinearGradientServer();
            foreach (var stop in stops)
            {
                gradientServer.Children.Add(stop);
            }
            gradientServer.X1 = new SvgUnit(SvgUnitType.Percentage, 0.0f);
            // Horizontal gives a vector from (0%, 0%) to (100%, 0%), and Vertical one from (0%,
            // 0%) to (0%, 100%). Any other direction leaves both end points at 0%.
            gradientServer.X2 = new SvgUnit(SvgUnitType.Percentage,
                fillColor.GradientDirection == qualelia.Client.View.Plr.ViewObjects.Shape.GradientDirection.Horizontal ? 100 : 0);
            gradientServer.Y1 = new SvgUnit(SvgUnitType.Percentage, 0.0f);
            gradientServer.Y2 = new SvgUnit(SvgUnitType.Percentage,
                fillColor.GradientDirection == qualelia.Client.View.Plr.ViewObjects.Shape.GradientDirection.Vertical ? 100 : 0);
            return gradientServer;
        }

        public void ApplySettings(SvgSettings svgSettings)
        {
            settings = svgSettings;
            var path = settings.SvgPath.Value;
            // An empty or whitespace path shows the embedded default symbol.
            if (string.IsNullOrWhiteSpace(path))
            {
                LoadImage(Properties.Resources.defaultsymbol);
            }
            else
            {
                try
                {
                    // The file is opened in the storage callback, which repeats the styling steps
                    // itself. Exceptions thrown by the call itself fall back to the default
                    // symbol.
                    LoadImage(path);
                }
                catch (Exception e)
                {
                    LoadImage(Properties.Resources.defaultsymbol);
                }
            }
            // With no document held, for example when there is no storage service and none was
            // loaded before, there is nothing to style.
            if (null == svgDocument)
                return;
            // Works on whatever document is held when this line runs; the load callback repeats
            // these steps for the document it opens.
            VisitChildren(svgDocument);
            ApplyTransformations();
            Render();
        }

        private void ApplyTransformations()
        {
            // Each call appends transforms to the current document rather than replacing them.
            var dim = svgDocument.GetDimensions();
            if (settings.OverrideScaleX || settings.OverrideScaleY)
            {
                var scaleX = settings.OverrideScaleX ? settings.ScaleX : 1.0f;
                var scaleY = settings.OverrideScaleY ? settings.ScaleY : 1.0f;
                // This reduces to dim.Width * (1 - scaleX) / 2, which keeps the scaled drawing
                // centred. For example, a width of 100 and a scaleX of 0.5 give a shift of 25.
                var transX = dim.Width / ClientSize.Width * (ClientSize.Width - scaleX * ClientSize.Width) / 2.0f;
                var transY = dim.Height / ClientSize.Height * (ClientSize.Height - scaleY * ClientSize.Height) / 2.0f;
                svgDocument.Transforms.Add(new SvgTranslate(transX, transY));
                svgDocument.Transforms.Add(new SvgScale(scaleX, scaleY));
            }
            if (settings.OverrideRotation)
            {
                // The pivot reduces to half the document's dimensions, so a 100 by 60 document
                // rotates about (50, 30).
                svgDocument.Transforms.Add(new SvgRotate(settings.Rotation,
                    dim.Width / ClientSize.Width * ClientSize.Width / 2.0f,
                    dim.Height / ClientSize.Height * ClientSize.Height / 2.0f));
            }
        }

        private void LoadImage(string path)
        {
            // Without the storage service, the ?. operator skips the call and nothing is loaded.
            viewHost3.GetService<ILayoutFileBackupStorage>()?.LoadAsync(path, (stream, isFromFile) =>
            {
                try
                {
                    var xdoc = new System.Xml.XmlDocument();
                    // With no resolver set, external DTDs and entities named in the file are not
                    // fetched.
                    xdoc.XmlResolver = null;
                    xdoc.Load(stream);
                    svgDocument = SvgDocument.Open(xdoc);
                    VisitChildren(svgDocument);
                    ApplyTransformations();
                    Render();
                }
                catch (Exception e)
                {
                    // A file that fails to parse or style is replaced by the default symbol, which
                    // is then styled and drawn the same way.
                    LoadImage(Properties.Resources.defaultsymbol);
                    VisitChildren(svgDocument);
                    ApplyTransformations();
                    Render();
                }
            });
        }
        
        private void LoadImage(byte[] data)
        {
            var xdoc = new System.Xml.XmlDocument();
            xdoc.XmlResolver = null;
            // Parses the embedded resource synchronously, so svgDocument is set by the time the
            // method returns.
            var memoryStream = new System.IO.MemoryStream(data);
            xdoc.Load(memoryStream);
            svgDocument = SvgDocument.Open(xdoc);
        }
    }
}
