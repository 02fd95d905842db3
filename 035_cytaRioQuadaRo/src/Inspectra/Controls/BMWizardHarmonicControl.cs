/*
 * Provides a WinForms panel for a band/marker wizard that creates harmonic copies of a base band
 * or marker inside an InspectraSpectrumProfile. GetHarmonics turns the lower/upper counts and the
 * Both/Even/Odd choice into signed integers. For each integer, GenerateBands or GenerateMarkers
 * builds a new element whose center expression is the base element's bracketed center placeholder
 * followed by an operator and the absolute harmonic, and whose name is the %-template filled in by
 * GetName. Each generation call pushes the elements it inserted onto a history list; UndoBands and
 * UndoMarkers pop the newest entry, remove those elements and shift placeholder numbers back.
 * Settings persist through Profiler under one registry section: the constructor sets defaults and
 * then loads them, and SaveToRegistry writes them back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using cytaRio.Shared.Inspectra;
using qualelia.Expressions.Functions;
using cytaRio.QuadaRo.Properties;
using qualelia.Utility;
using qualelia.Expressions;
using cytaRio.Shared.Gui.Inspectra.BandMarkersWizards;

namespace cytaRio.Shared.Gui.Inspectra.Controls
{
    internal class BMWizardHarmonicControl : UserControl, IInspectraGenerate, ISaveToRegistry
    {
        /// <summary>
        /// Harmonic families: Even gives 2, 4, 6, ..., Odd gives 3, 5, 7, ..., and Both gives every
        /// integer from 2 upward. The registry codes written in SaveToRegistry (Even 0, Odd 1, Both
        /// 2) are literals that happen to match these ordinals.
        /// </summary>
        internal enum InternalType { Even, Odd, Both };

        #region registry

        /// <summary>
        /// Profiler keys; all four settings share this one section.
        /// </summary>
        private static string RegistrySection = @"HarmonicBandWizard";
        private static string RegistryType = @"Type";
        private static string RegistryName = @"Name";
        private static string RegistryUpperHarmonics = @"UpperHarmonics";
        private static string RegistryLowerHarmonics = @"LowerHarmonics";

        #endregion

        // History
        List<List<CInspectraBand>> generatedBandsHistory;
        /// <summary>
        /// Parallel undo stacks. Each entry holds the elements that one GenerateBands or
        /// GenerateMarkers call inserted successfully, and only the newest entry is ever inspected
        /// or removed.
        /// </summary>
        List<List<CInspectraMarker>> generatedMarkersHistory;

        /// <summary>
        /// The Index values 0 to 3 are what GetName branches on, so they must stay aligned with
        /// those branches. Each Replace turns literal backslash-r-backslash-n sequences stored in
        /// the resource strings into real line breaks.
        /// </summary>
        static Placeholder[] Placeholders = new Placeholder[] 
        { new Placeholder(0, "name", cytaRio.QuadaRo.Properties.Resources.NamePlaceholderShortComment.Replace("\\r\\n", "\r\n"), cytaRio.QuadaRo.Properties.Resources.NamePlaceholderLongComment.Replace("\\r\\n", "\r\n")),
          new Placeholder(1, "number", cytaRio.QuadaRo.Properties.Resources.NumberPlaceholderShortComment.Replace("\\r\\n", "\r\n"), cytaRio.QuadaRo.Properties.Resources.NumberPlaceholderLongComment.Replace("\\r\\n", "\r\n")),
          new Placeholder(2, "ul", cytaRio.QuadaRo.Properties.Resources.UpperLowerHarmonicPlaceholderShortComment.Replace("\\r\\n", "\r\n"), cytaRio.QuadaRo.Properties.Resources.UpperLowerHarmonicPlaceholderLongComment.Replace("\\r\\n", "\r\n")),
          new Placeholder(3, "factor", cytaRio.QuadaRo.Properties.Resources.FactorHarmonicPlaceholderShortComment.Replace("\\r\\n", "\r\n"), cytaRio.QuadaRo.Properties.Resources.FactorHarmonicPlaceholderLongComment.Replace("\\r\\n", "\r\n")),};

        /// <summary>
        /// Built once by the static constructor and shown by tbName_Enter.
        /// </summary>
        static string bandNameTooltipText;

        private IContainer components;
        private NumericUpDown udLower;
        private NumericUpDown udUpper;
        private ComboBox comboType;
        private Label lbNbLower;
        private Label lbNbUpper;
        private Label lbType;
        private Label lbName;
        private TextBox tbName;
        private ToolTip ttFormatHelp;

        /// <summary>
        /// ConfigurationChanged is raised with this control as sender on every input edit. The two
        /// profile events are raised with null sender and args after generation or undo.
        /// ChangeInsertPosition receives a list index after an undo.
        /// </summary>
        public event EventHandler ConfigurationChanged;
        public event EventHandler BandsInProfileChanged;
        public event EventHandler MarkersInProfileChanged;
        public event ChangeInsertPositionHandler ChangeInsertPosition;


        internal BMWizardHarmonicControl()
        {
            InitializeComponent();

            // DropDownList forbids typed text. GetCurrentType and SaveToRegistry compare the
            // selected item against the resource strings, so an unmatched entry would be treated
            // as Odd.
            comboType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboType.Items.Add(cytaRio.QuadaRo.Properties.Resources.Both);
            comboType.Items.Add(cytaRio.QuadaRo.Properties.Resources.Even);
            comboType.Items.Add(cytaRio.QuadaRo.Properties.Resources.Odd);
            comboType.SelectedItem = cytaRio.QuadaRo.Properties.Resources.Both;

            // Whole counts from 0 to 32; each count becomes exactly that many upper or lower
            // harmonics, and 0 yields none on that side.
            udUpper.Maximum = 32;
            udUpper.Minimum = 0;
            udUpper.DecimalPlaces = 0;
            udUpper.Value = 1;

            udLower.Maximum = 32;
            udLower.Minimum = 0;
            udLower.DecimalPlaces = 0;
            udLower.Value = 1;

            generatedBandsHistory = new List<List<CInspectraBand>>();
            generatedMarkersHistory = new List<List<CInspectraMarker>>();

            // tab order
            lbNbLower.TabIndex = 0;
            // The labels and their inputs alternate, so tabbing goes lower, upper, type and then
            // name.
            udLower.TabIndex = 1;
            lbNbUpper.TabIndex = 2;
            udUpper.TabIndex = 3;
            lbType.TabIndex = 4;
            comboType.TabIndex = 5;
            lbName.TabIndex = 6;
            tbName.TabIndex = 7;

            char sep = '%';
            // This is the default template "%name_%factor". LoadFromRegistry, called below, then
            // overwrites it with any stored name.
            tbName.Text = sep + Placeholders[0].Abbreviation + "_" + sep + Placeholders[3].Abbreviation;

            LoadFromRegistry();
        }

        /// <summary>
        /// Static field initializers run before this body, so Placeholders is already filled. The
        /// result is the resource "Parameters" text, a colon and a newline, then one "%abbrev:
        /// short comment" line per placeholder, joined by newlines with none at the end.
        /// </summary>
        static BMWizardHarmonicControl()
        {
            bandNameTooltipText = cytaRio.QuadaRo.Properties.Resources.Parameters + ":\n";
            bool first = true;
            foreach (Placeholder p in Placeholders)
            {
                if (first)
                    first = false;
                else
                    bandNameTooltipText += "\n";
                bandNameTooltipText += "%" + p.Abbreviation + ": " + p.ShortComment;
            }
        }

        /// <summary>
        /// Plain string equality with the resource texts decides the type. Any other selection,
        /// including none (null), falls through to Odd.
        /// </summary>
        private InternalType GetCurrentType()
        {
            if (comboType.SelectedItem as string == cytaRio.QuadaRo.Properties.Resources.Both)
                return InternalType.Both;
            else if (comboType.SelectedItem as string == cytaRio.QuadaRo.Properties.Resources.Even)
                return InternalType.Even;
            else
                return InternalType.Odd;
        }

        // returns a list of the harmonics (signed values) that are generated
        // negative: lower
        // positive: upper
        // unsigned value: ratio: fd/1 = fd, fd/2, fd/3, ...
        private List<int> GetHarmonics()
        {
            List<int> harmonics = new List<int>();
            InternalType type = GetCurrentType();
            // typeStart shifts the first harmonic from 2 to 3 for Odd. pace makes the loops step
            // by 2 for Even and Odd and by 1 for Both, while the bound (1 + pace) * count keeps
            // the iteration count equal to count.
            int typeStart = type == InternalType.Odd ? 1 : 0;
            int pace = type == InternalType.Both ? 0 : 1;

            // lower
            for (int i = 0; i < (1 + pace) * udLower.Value; i += 1 + pace)
            {
                // Example: lower 2, upper 3, Even gives i = 0, 2, producing -2 and -4, then 2, 4
                // and 6. With Odd the same counts give -3 and -5, then 3, 5 and 7. Lower values
                // always come before upper ones, and no value has an absolute size below 2.
                harmonics.Add(-i - 2 - typeStart);
            }

            // upper
            for (int i = 0; i < (1 + pace) * udUpper.Value; i += 1 + pace)
            {
                harmonics.Add(i + 2 + typeStart);
            }

            return harmonics;
        }

        /// <summary>
        /// Inserts one band per harmonic, in GetHarmonics order. Each is inserted with
        /// updatePlaceholders false so that the placeholder renumbering happens once, afterwards,
        /// for the whole batch. nbInsertedBands counts only the insertions that succeeded.
        /// </summary>
        public void GenerateBands(InspectraSpectrumProfile profile, IConfig config, CInspectraBand baseBand, CInspectraBand insertionBand, out int nbInsertedBands)
        {
            List<int> harmonics = GetHarmonics();
            // -1 marks appending at the end; otherwise it is the number of the band the new ones
            // go in at.
            int insertPos = insertionBand == null ? -1 : insertionBand.Number;

            List<CInspectraBand> generatedBands = new List<CInspectraBand>();
            nbInsertedBands = 0;

            foreach (int harmInt in harmonics)
            {
                string name = GetName(baseBand, harmInt, tbName.Text);
                CInspectraBand newBand = GenerateBand(name, harmInt, baseBand, insertionBand, profile, false, config);

                if (newBand != null)
                {
                    generatedBands.Add(newBand);
                    nbInsertedBands++;
                }
            }

            // The entry is pushed even when it is empty, so the next undo pops it and removes
            // nothing.
            generatedBandsHistory.Add(generatedBands);

            // The shift uses the number of inserted bands, and it only runs when inserting.
            // Appending at the end leaves existing references unchanged.
            if (insertPos >= 0)
                profile.IncreaseBandNumberOfPlaceholders(config, insertPos, nbInsertedBands);

            if (BandsInProfileChanged != null)
                BandsInProfileChanged(null, null);
        }

        /// <summary>
        /// Builds one derived band and tries to add it to the profile. Returns null when
        /// profile.InsertBand reports failure, so callers must check the result.
        /// </summary>
        public CInspectraBand GenerateBand(string bandName, int harmonic, CInspectraBand baseBand, CInspectraBand insertionBand, InspectraSpectrumProfile profile, bool updatePlaceholders, IConfig config)
        {
            // The first FunctionTable operator name is used for upper harmonics and the second for
            // lower ones. For example, harmonic -3 appends the second operator's name followed by
            // "3".
            string sign = harmonic > 0 ? FunctionTable.Operators[0].Name : FunctionTable.Operators[1].Name;
            string divisor = System.Math.Abs(harmonic).ToString();
            string appendExpression = sign + divisor;

            CInspectraBand newBand = new CInspectraBand();
            newBand.EventMode = profile.EventMode;
            // With no insertion band the number is the current band count, so the band is placed
            // at the end.
            newBand.Number = insertionBand == null ? profile.ProfileBands.Count : insertionBand.Number;
            newBand.BandName = bandName;
            newBand.IsUsed = baseBand.IsUsed;

            // Only the center is derived from the harmonic; the delta expression below refers to
            // the base band's delta unchanged.
            newBand.CenterExpressionInfo.Expression = PlaceholderDefinition.GetPlaceholderStringWithBrackets(BandPlaceholderDefinition.GetCenterBandId(baseBand.Number, baseBand.BandName, true)) + appendExpression;
            newBand.DeltaExpressionInfo.Expression = PlaceholderDefinition.GetPlaceholderStringWithBrackets(BandPlaceholderDefinition.GetDeltaBandId(baseBand.Number, baseBand.BandName, true));

            bool success = profile.InsertBand(newBand, updatePlaceholders, config);
            if (success)
                return newBand;
            else
                return null;
        }

        /// <summary>
        /// Same flow as GenerateBands, applied to markers and marker-number placeholders.
        /// </summary>
        public void GenerateMarkers(InspectraSpectrumProfile profile, IConfig config, CInspectraMarker baseMarker, CInspectraMarker insertionMarker, out int nbInsertedMarkers)
        {
            List<int> harmonics = GetHarmonics();
            int insertPos = insertionMarker == null ? -1 : insertionMarker.MarkerNumber;

            List<CInspectraMarker> generatedMarkers = new List<CInspectraMarker>();
            nbInsertedMarkers = 0;

            foreach (int harmInt in harmonics)
            {
                string name = GetName(baseMarker, harmInt, tbName.Text);
                CInspectraMarker newMarker = GenerateMarker(name, harmInt, baseMarker, insertionMarker, profile, false, config);

                if (newMarker != null)
                {
                    generatedMarkers.Add(newMarker);
                    nbInsertedMarkers++;
                }
            }

            generatedMarkersHistory.Add(generatedMarkers);

            if (insertPos >= 0)
                profile.IncreaseMarkerNumberOfPlaceholders(config, insertPos, nbInsertedMarkers);

            if (MarkersInProfileChanged != null)
                MarkersInProfileChanged(null, null);
        }

        /// <summary>
        /// Marker counterpart of GenerateBand. Markers carry only a center expression, and null is
        /// returned when InsertMarker fails.
        /// </summary>
        public CInspectraMarker GenerateMarker(string markerName, int harmonic, CInspectraMarker baseMarker, CInspectraMarker insertionMarker, InspectraSpectrumProfile profile, bool updatePlaceholders, IConfig config)
        {
            string sign = harmonic > 0 ? FunctionTable.Operators[0].Name : FunctionTable.Operators[1].Name;
            string divisor = System.Math.Abs(harmonic).ToString();
            string appendExpression = sign + divisor;

            CInspectraMarker newMarker = new CInspectraMarker();
            newMarker.MarkerNumber = insertionMarker == null ? profile.ProfileMarkers.Count : insertionMarker.MarkerNumber;
            newMarker.MarkerName = markerName;
            newMarker.IsUsed = baseMarker.IsUsed;

            newMarker.CenterExpressionInfo.Expression = PlaceholderDefinition.GetPlaceholderStringWithBrackets(MarkerPlaceholderDefinition.GetCenterMarkerId(baseMarker.MarkerNumber, baseMarker.MarkerName, true)) + appendExpression;

            bool success = profile.InsertMarker(newMarker, updatePlaceholders, config);
            if (success)
                return newMarker;
            else
                return null;
        }

        /// <summary>
        /// Expands the %-placeholders of the template for one harmonic. Instances are handled from
        /// last to first, so each Remove/Insert only changes text after the StartIndex values still
        /// to be processed. Example: template "%name_%factor", base name "F0", harmonic -2 gives
        /// "F0_1/2"; harmonic 3 gives "F0_3".
        /// </summary>
        private string GetName(INameAndNumber baseElement, int harmonicSigned, string newElementNameWithPlaceholders)
        {
            string newName = newElementNameWithPlaceholders;

            // replace placeholders
            List<PlaceholderInstance> phInstances = PlaceholderInstance.ParseStringWithPlaceholders(newElementNameWithPlaceholders, Placeholders, '%', null);
            for (int i = phInstances.Count - 1; i >= 0; i--)
            {
                var pi = phInstances[i];
                newName = newName.Remove(pi.StartIndex, pi.Length);  // Remove the placeholder in the name
                string strToInsert = string.Empty;

                // insert the value of the placeholder where the placeholder was standing
                if (pi.Placeholder.Index == 0)
                {
                    // A base element with an empty or null name is named by its number instead.
                    if (!string.IsNullOrEmpty(baseElement.Name))
                        strToInsert = baseElement.Name;
                    else
                        strToInsert = baseElement.Number.ToString();
                }
                else if (pi.Placeholder.Index == 1)
                {
                    strToInsert = baseElement.Number.ToString();
                }

                else if (pi.Placeholder.Index == 2)
                {
                    if (harmonicSigned > 0)
                        strToInsert = cytaRio.QuadaRo.Properties.Resources.Upper;
                    else
                        strToInsert = cytaRio.QuadaRo.Properties.Resources.Lower;
                }
                else if (pi.Placeholder.Index == 3)
                {
                    // Upper harmonics show as the plain integer and lower ones as a fraction
                    // "1/n". A harmonic of 0 cannot occur here, because GetHarmonics never yields
                    // one.
                    if (harmonicSigned > 0)
                        strToInsert = harmonicSigned.ToString();
                    else
                        strToInsert = @"1/" + System.Math.Abs(harmonicSigned).ToString();
                }

                newName = newName.Insert(pi.StartIndex, strToInsert);
            }

            return newName;
        }

        /// <summary>
        /// Drops all undo entries for both bands and markers. Afterwards CanUndoBands and
        /// CanUndoMarkers return false until the next generation.
        /// </summary>
        public void ResetUndoHistory()
        {
            generatedBandsHistory.Clear();
            generatedMarkersHistory.Clear();
        }

        /// <summary>
        /// Removes the newest generated batch. It looks only at bands that are still in the
        /// profile, and removes each with updatePlaceholders false so that a single Decrease call
        /// renumbers the placeholders afterwards.
        /// </summary>
        public void UndoBands(InspectraSpectrumProfile profile, IConfig config)
        {
            if (generatedBandsHistory.Count > 0)
            {
                var bands = generatedBandsHistory[generatedBandsHistory.Count - 1];

                int maxBandNumber = -1;
                int nbRemovedBands = 0;
                int firstRemovedBandNumber = -1;

                foreach (CInspectraBand band in bands)
                {
                    // IndexOf plus the reference check keeps only bands that are still present,
                    // skipping any already removed by other edits.
                    int bandIndex = profile.ProfileBands.IndexOf(band);
                    if (bandIndex >= 0)
                    {
                        if (band == profile.ProfileBands[bandIndex])
                        {
                            // This records the list position of the first removed band, not its
                            // Number; it is later passed to ChangeInsertPosition.
                            if (firstRemovedBandNumber < 0)
                                firstRemovedBandNumber = bandIndex;

                            if (band.Number > maxBandNumber)
                                maxBandNumber = band.Number;

                            nbRemovedBands++;
                            profile.RemoveBand(band.Number, false, config);
                        }
                    }
                }

                // The entry is popped even when none of its bands were still present.
                generatedBandsHistory.RemoveAt(generatedBandsHistory.Count - 1);

                // Placeholders from one past the highest removed number onward are shifted down by
                // the removed count. When nothing was removed, the count is 0.
                profile.DecreaseBandNumberOfPlaceholders(config, maxBandNumber + 1, nbRemovedBands);

                // The insert position is moved only if that index is still within the shortened
                // list.
                if (firstRemovedBandNumber >= 0 && firstRemovedBandNumber < profile.ProfileBands.Count
                    && ChangeInsertPosition != null)
                {
                    ChangeInsertPosition(firstRemovedBandNumber);
                }

                if (BandsInProfileChanged != null)
                    BandsInProfileChanged(null, null);
            }
        }

        /// <summary>
        /// Checks only the newest entry, returning true as soon as one of its bands is still in the
        /// profile.
        /// </summary>
        public bool CanUndoBands(InspectraSpectrumProfile profile)
        {
            if (generatedBandsHistory.Count > 0 && generatedBandsHistory.Count > 0)
            {
                var bands = generatedBandsHistory[generatedBandsHistory.Count - 1];

                foreach (CInspectraBand band in bands)
                {
                    int bandIndex = profile.ProfileBands.IndexOf(band);
                    if (bandIndex >= 0)
                    {
                        if (band == profile.ProfileBands[bandIndex])
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Marker counterpart of UndoBands, with the same single-pass renumbering and
        /// insert-position rules.
        /// </summary>
        public void UndoMarkers(InspectraSpectrumProfile profile, IConfig config)
        {
            if (generatedMarkersHistory.Count > 0)
            {
                var markers = generatedMarkersHistory[generatedMarkersHistory.Count - 1];

                int maxMarkerNumber = -1;
                int nbRemovedMarkers = 0;
                int firstRemovedMarkerNumber = -1;

                foreach (CInspectraMarker marker in markers)
                {
                    // Contains followed by IndexOf locates the marker's list position, which is
                    // what ChangeInsertPosition receives.
                    if (profile.ProfileMarkers.Contains(marker))
                    {
                        if (firstRemovedMarkerNumber < 0)
                            firstRemovedMarkerNumber = profile.ProfileMarkers.IndexOf(marker);

                        if (marker.MarkerNumber > maxMarkerNumber)
                            maxMarkerNumber = marker.MarkerNumber;

                        nbRemovedMarkers++;
                        profile.RemoveMarker(marker.MarkerNumber, false, config);
                    }
                }

                generatedMarkersHistory.RemoveAt(generatedMarkersHistory.Count - 1);

                profile.DecreaseMarkerNumberOfPlaceholders(config, maxMarkerNumber + 1, nbRemovedMarkers);

                if (firstRemovedMarkerNumber >= 0 && firstRemovedMarkerNumber < profile.ProfileMarkers.Count
                    && ChangeInsertPosition != null)
                {
                    ChangeInsertPosition(firstRemovedMarkerNumber);
                }

                if (MarkersInProfileChanged != null)
                    MarkersInProfileChanged(null, null);
            }
        }

        /// <summary>
        /// Returns true only if a marker from the newest entry is still in the profile.
        /// </summary>
        public bool CanUndoMarkers(InspectraSpectrumProfile profile)
        {
            if (generatedMarkersHistory.Count > 0 && generatedMarkersHistory.Count > 0)
            {
                var markers = generatedMarkersHistory[generatedMarkersHistory.Count - 1];

                foreach (CInspectraMarker marker in markers)
                {
                    int markerIndex = profile.ProfileMarkers.IndexOf(marker);
                    if (markerIndex >= 0)
                    {
                        if (marker == profile.ProfileMarkers[markerIndex])
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Stores the type as Even 0, Odd 1, Both 2, matching LoadFromRegistry. If nothing is
        /// selected, no type is written and the previously stored code remains.
        /// </summary>
        public void SaveToRegistry()
        {
            if (comboType.SelectedItem as string == cytaRio.QuadaRo.Properties.Resources.Both)
                Profiler.WriteProfileInt(RegistrySection, RegistryType, 2);
            else if (comboType.SelectedItem as string == cytaRio.QuadaRo.Properties.Resources.Even)
                Profiler.WriteProfileInt(RegistrySection, RegistryType, 0);
            else if (comboType.SelectedItem as string == cytaRio.QuadaRo.Properties.Resources.Odd)
                Profiler.WriteProfileInt(RegistrySection, RegistryType, 1);

            Profiler.WriteProfileString(RegistrySection, RegistryName, tbName.Text);
            Profiler.WriteProfileInt(RegistrySection, RegistryUpperHarmonics, (int)udUpper.Value);
            Profiler.WriteProfileInt(RegistrySection, RegistryLowerHarmonics, (int)udLower.Value);
        }

        /// <summary>
        /// Called from the constructor after the defaults are set; each default passed to Profiler
        /// is the value already shown. A missing or unknown type code (-1 default) leaves the combo
        /// at Both.
        /// </summary>
        private void LoadFromRegistry()
        {
            int iType = Profiler.ReadProfileInt(RegistrySection, RegistryType, -1);
            if (iType == 2)
                comboType.SelectedItem = cytaRio.QuadaRo.Properties.Resources.Both;
            else if (iType == 0)
                comboType.SelectedItem = cytaRio.QuadaRo.Properties.Resources.Even;
            else if (iType == 1)
                comboType.SelectedItem = cytaRio.QuadaRo.Properties.Resources.Odd;

            string defaultName = tbName.Text;
            // A stored name replaces the "%name_%factor" set in the constructor. Without one, that
            // template is kept.
            tbName.Text = Profiler.ReadProfileString(RegistrySection, RegistryName, defaultName);
            // Stored counts need to lie within the 0 to 32 range set in the constructor, because
            // NumericUpDown rejects values outside Minimum and Maximum. The ValueChanged handlers
            // run here, but no subscriber can be attached yet during construction.
            udUpper.Value = (decimal)Profiler.ReadProfileInt(RegistrySection, RegistryUpperHarmonics, 1);
            udLower.Value = (decimal)Profiler.ReadProfileInt(RegistrySection, RegistryLowerHarmonics, 1);

        }

        /// <summary>
        /// Equals the number of entries GetHarmonics returns, because each loop runs exactly count
        /// times for every type. Since failed insertions are skipped, it is an upper bound on what
        /// actually gets inserted.
        /// </summary>
        public int GetNumberOfBands()
        {
            return (int)udUpper.Value + (int)udLower.Value;
        }

        public int GetNumberOfMarkers()
        {
            return GetNumberOfBands();
        }

        /// <summary>
        /// This handler and the three below forward any input change as ConfigurationChanged.
        /// </summary>
        private void udLower_ValueChanged(object sender, EventArgs e)
        {
            if (ConfigurationChanged != null)
                ConfigurationChanged(this, new EventArgs());
        }

        private void udUpper_ValueChanged(object sender, EventArgs e)
        {
            if (ConfigurationChanged != null)
                ConfigurationChanged(this, new EventArgs());
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ConfigurationChanged != null)
                ConfigurationChanged(this, new EventArgs());
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            if (ConfigurationChanged != null)
                ConfigurationChanged(this, new EventArgs());
        }

        /// <summary>
        /// Shows the placeholder help 10 pixels below the focused box. Its Left and Bottom are in
        /// its parent's coordinates, so the point is taken through screen coordinates into this
        /// control's client space.
        /// </summary>
        private void tbName_Enter(object sender, EventArgs e)
        {
            Control c = sender as Control;
            if (c != null)
            {
                Point upperLeftScreenPoint = c.Parent.PointToScreen(new Point(c.Left, c.Bottom));
                Point upperLeftClientPoint = this.PointToClient(upperLeftScreenPoint);
                Point customPosition = new Point(upperLeftClientPoint.X, upperLeftClientPoint.Y + 10);
                ttFormatHelp.Show(bandNameTooltipText, this, customPosition);
            }
        }

        /// <summary>
        /// Releases the designer container, which owns the tooltip, before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls, applies their layout and text from the resources and wires
        /// the change and Enter handlers. The constructor then overrides the tab order and the
        /// combo items set here.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BMWizardHarmonicControl));
            udLower = new NumericUpDown();
            udUpper = new NumericUpDown();
            comboType = new ComboBox();
            lbNbLower = new Label();
            lbNbUpper = new Label();
            lbType = new Label();
            lbName = new Label();
            tbName = new TextBox();
            ttFormatHelp = new ToolTip(components);
            ((ISupportInitialize)udLower).BeginInit();
            ((ISupportInitialize)udUpper).BeginInit();
            this.SuspendLayout();
            // 
            // udLower
            // 
            resources.ApplyResources(udLower, "udLower");
            udLower.Name = "udLower";
            udLower.ValueChanged += new EventHandler(udLower_ValueChanged);
            // 
            // udUpper
            // 
            resources.ApplyResources(udUpper, "udUpper");
            udUpper.Name = "udUpper";
            udUpper.ValueChanged += new EventHandler(udUpper_ValueChanged);
            // 
            // comboType
            // 
            comboType.FormattingEnabled = true;
            resources.ApplyResources(comboType, "comboType");
            comboType.Name = "comboType";
            comboType.SelectedIndexChanged += new EventHandler(comboBox1_SelectedIndexChanged);
            // 
            // lbNbLower
            // 
            resources.ApplyResources(lbNbLower, "lbNbLower");
            lbNbLower.Name = "lbNbLower";
            // 
            // lbNbUpper
            // 
            resources.ApplyResources(lbNbUpper, "lbNbUpper");
            lbNbUpper.Name = "lbNbUpper";
            // 
            // lbType
            // 
            resources.ApplyResources(lbType, "lbType");
            lbType.Name = "lbType";
            // 
            // lbName
            // 
            resources.ApplyResources(lbName, "lbName");
            lbName.Name = "lbName";
            // 
            // tbName
            // 
            resources.ApplyResources(tbName, "tbName");
            tbName.Name = "tbName";
            tbName.TextChanged += new EventHandler(textBox1_TextChanged);
            tbName.Enter += new EventHandler(tbName_Enter);
            // 
            // BMWizardHarmonicControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(tbName);
            this.Controls.Add(lbName);
            this.Controls.Add(lbType);
            this.Controls.Add(lbNbUpper);
            this.Controls.Add(lbNbLower);
            this.Controls.Add(comboType);
            this.Controls.Add(udUpper);
            this.Controls.Add(udLower);
            this.Name = "BMWizardHarmonicControl";
            ((ISupportInitialize)udLower).EndInit();
            ((ISupportInitialize)udUpper).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
