/*
 * Defines event-table rules that pair a match condition, inherited from Rule, with an outcome:
 * ColorRule carries a ColorStyle of fore colour, back colour and font style, and CommandRule
 * carries a list of view ids, a focus view id and an auto-trigger flag. Both rule kinds round-trip
 * through XML. SaveToXml writes Name, an Or flag only when it is set, each expression, and then
 * the kind-specific data, and LoadFromXml reads the same element names back. Clone builds new
 * lists, so editing a copy's lists leaves the original's lists alone.
 */
using System.Drawing;
using System.Xml;
using System.Collections.Generic;
using qualelia.View.Utility;

namespace qualelia.View.EventTable
{
    /// <summary>
    /// This is a value type, so assigning a style or cloning a rule copies the colours and font
    /// rather than sharing them.
    /// </summary>
    internal struct ColorStyle
    {
        public Color Fore;
        public Color Back;
        public FontStyle FontStyle;
        public ColorStyle(Color fore, Color back, FontStyle fontStyle)
        {
            Fore = fore;
            Back = back;
            FontStyle = fontStyle;
        }

        /// <summary>
        /// With outerTag true the values are wrapped in a Style element, which is the form
        /// ColorRule reads back. The font style is written as its integer flag value.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut, bool outerTag)
        {
            if (outerTag) xmlOut.WriteStartElement("Style");

            XmlHelper.AddElement(xmlOut, "Fore", Fore);
            XmlHelper.AddElement(xmlOut, "Back", Back);
            XmlHelper.AddElement(xmlOut, "Font", (int)FontStyle);

            if (outerTag) xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Starts from window text on a window background in the regular font. If the Style element
        /// is absent, those defaults are returned unchanged. Otherwise each value is read through
        /// XmlHelper with the current default passed as the fallback.
        /// </summary>
        public static ColorStyle LoadFromXml(XmlNode xmlIn, bool outerTag)
        {
            if (outerTag) xmlIn = xmlIn["Style"];
            var cs = new ColorStyle(SystemColors.WindowText, SystemColors.Window, FontStyle.Regular);

            if (xmlIn == null) return cs;

            cs.Back = XmlHelper.LoadElementColor(xmlIn, "Back", cs.Back);
            cs.Fore = XmlHelper.LoadElementColor(xmlIn, "Fore", cs.Fore);
            cs.FontStyle = (FontStyle)XmlHelper.LoadElementInt(xmlIn, "Font", (int)cs.FontStyle);

            return cs;
        }
    }

    internal class ColorRule : Rule
    {
        /// <summary>
        /// This is a public field rather than a property, so the colour and font properties below
        /// change the struct stored in the rule in place.
        /// </summary>
        public ColorStyle Style;

        public ColorRule(string name, IEnumerable<RuleExpression> expressions, bool or, ColorStyle style)
            : base(name, expressions, or)
        {
            Style = style;
        }

        public ColorRule Clone()
        {
            return new ColorRule(Name, new List<RuleExpression>(Expressions), Or, Style);
        }

        public Color ForeColor
        {
            get { return Style.Fore; }
            set { Style.Fore = value; }
        }

        public Color BackColor
        {
            get { return Style.Back; }
            set { Style.Back = value; }
        }
        public bool Bold
        {
            get { return (Style.FontStyle & FontStyle.Bold) != 0; }
            // Clearing Bold keeps only the Italic flag of the font style.
            set { if (value) Style.FontStyle |= FontStyle.Bold; else Style.FontStyle &= FontStyle.Italic; }
        }
        public bool Italic
        {
            get { return (Style.FontStyle & FontStyle.Italic) != 0; }
            // Clearing Italic keeps only the Bold flag of the font style.
            set { if (value) Style.FontStyle |= FontStyle.Italic; else Style.FontStyle &= FontStyle.Bold; }
        }

        /// <summary>
        /// The output order is Name, Or, expressions, then Style. Or is written only when true, and
        /// LoadFromXml treats its absence as AND.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut, bool outerTag)
        {
            if (outerTag) xmlOut.WriteStartElement("Rule");

            if (Name != null) XmlHelper.AddElement(xmlOut, "Name", Name);

            if (Or) XmlHelper.AddElement(xmlOut, "Or", 1);
            foreach (RuleExpression expr in Expressions)
                expr.SaveToXml(xmlOut, true);
            Style.SaveToXml(xmlOut, true);

            if (outerTag) xmlOut.WriteEndElement();
        }

        public static ColorRule LoadFromXml(XmlNode xmlIn, bool outerTag)
        {
            if (outerTag) xmlIn = xmlIn["Rule"];
            // Returns null when there is no Rule element, unlike ColorStyle.LoadFromXml, which
            // falls back to default values.
            if(xmlIn == null) return null; 

            string name = XmlHelper.LoadElementString(xmlIn, "Name", null);
            bool or = XmlHelper.LoadElementInt(xmlIn, "Or", 0) == 1;
            List<RuleExpression> ruleExpressions = new List<RuleExpression>();
            // Only direct Expression children are read. Each selected node is already the
            // Expression element, hence outerTag false.
            foreach (XmlNode ex in xmlIn.SelectNodes("child::Expression"))
                ruleExpressions.Add(RuleExpression.LoadFromXml(ex, false));

            var style = ColorStyle.LoadFromXml(xmlIn, true);

            return new ColorRule(name, ruleExpressions, or, style);
        }
    }

    /// <summary>
    /// This rule links matching events to views, and FocusViewId is stored under the element name
    /// JumpToId.
    /// </summary>
    internal class CommandRule : Rule
    {
        private bool autoTrigger;
        private string focusViewId;

        public List<string> ViewIds;

        public CommandRule(string name, IEnumerable<RuleExpression> expressions, bool or, bool autoTrigger, IEnumerable<string> viewIds, string focusViewId)
            : base(name, expressions, or)
        {
            this.autoTrigger = autoTrigger;
            this.focusViewId = focusViewId;
            // The ids are copied into a new list, so the caller's collection is not shared with
            // the rule.
            ViewIds = new List<string>(viewIds);
        }

        public bool AutoTrigger
        {
            get { return autoTrigger; }
            set { autoTrigger = value; }
        }

        public string FocusViewId
        {
            get { return focusViewId; }
            set { focusViewId = value; }
        }

        public CommandRule Clone()
        {
            // The expression and view-id lists are new, so adding to or removing from them on the
            // clone does not affect this rule.
            return new CommandRule(Name, new List<RuleExpression>(Expressions), Or, autoTrigger, new List<string>(ViewIds), focusViewId);
        }

        public void SaveToXml(XmlTextWriter xmlOut, bool outerTag)
        {
            if (outerTag) xmlOut.WriteStartElement("Rule");

            if (Name != null) XmlHelper.AddElement(xmlOut, "Name", Name);

            if (Or) XmlHelper.AddElement(xmlOut, "Or", 1);
            foreach (RuleExpression expr in Expressions)
                expr.SaveToXml(xmlOut, true);
            // AutoTrigger is written even when false. LoadFromXml falls back to false when the
            // element is missing.
            XmlHelper.AddElement(xmlOut, "AutoTrigger", autoTrigger);
            XmlHelper.AddElement(xmlOut, "JumpToId", focusViewId);
            foreach (string viewId in ViewIds)
                XmlHelper.AddElement(xmlOut, "ViewId", viewId);

            if (outerTag) xmlOut.WriteEndElement();
        }

        public static CommandRule LoadFromXml(XmlNode xmlIn, bool outerTag)
        {
            if (outerTag) xmlIn = xmlIn["Rule"];
            if (xmlIn == null) return null;

            string name = XmlHelper.LoadElementString(xmlIn, "Name", null);
            var or = XmlHelper.LoadElementInt(xmlIn, "Or", 0) == 1;
            List<string> viewIds = new List<string>();
            List<RuleExpression> ruleExpressions = new List<RuleExpression>();
            foreach (XmlNode ex in xmlIn.SelectNodes("child::Expression"))
                ruleExpressions.Add(RuleExpression.LoadFromXml(ex, false));
            bool autoTrigger = XmlHelper.LoadElementBool(xmlIn, "AutoTrigger", false);
            string focusViewId = XmlHelper.LoadElementString(xmlIn, "JumpToId", null);
            foreach (XmlNode id in xmlIn.SelectNodes("child::ViewId"))
            {
                try
                {
                    viewIds.Add(id.InnerText);
                }
                catch
                { 
                }
            }
            // Without a JumpToId element, the focus falls back to the last view id (ids A then B
            // give B), or to the empty string when there are no view ids.
            if (focusViewId == null)
                focusViewId = viewIds.Count > 0 ? viewIds[viewIds.Count - 1] : string.Empty;

            return new CommandRule(name, ruleExpressions, or, autoTrigger, viewIds, focusViewId);
        }
    }
}
