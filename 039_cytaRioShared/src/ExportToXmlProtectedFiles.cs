/*
 * Exports protectable elements to an XML file and reads them back, split into a normal section and
 * a protected section that holds schemes, elements and the element-to-scheme mapping. SaveToXml
 * builds one XmlDocument and has the two Save…Internal methods fill it through AddElements,
 * AddSchemes and AddMapping. It then writes plain XML or, if the protected section was attached, a
 * header followed by CEncryption output. LoadFromXml loads schemes, then elements, then the
 * mapping, because mapping entries are resolved against what was registered before them. Imported
 * ids that clash get new Guids, and the mapping is remapped to match. CExportInspectraProfilesToIO
 * wraps an export of both sections.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using qualelia.Logging;
using qualelia.Utility;
using cytaRio.Shared;
namespace cytaRio.Shared
{
    /// <summary>
    /// Static helpers only; all state lives in the passed IProtectionManager, the element list and
    /// the XmlDocument being built.
    /// </summary>
    public class CExportToXmlWithProtection
    {
        /// <summary>
        /// Returns false on failure instead of throwing: exceptions from building or writing the
        /// document are logged and swallowed. The two flags choose which sections are written; with
        /// both false the file holds just an empty RootElement.
        /// </summary>
        public static bool SaveToXml(IProtectionManager protectionManager, List<IProtectableElement> protectableElements, string fileName, bool bProtectedElements, bool bUnProtectedElements)
        {
            try
            {
                // Stays false unless the protected section ends up attached; it decides between
                // encrypted and plain output below.
                bool saveWithProtectionEncryption = false;

                XmlDocument doc = new XmlDocument();

                XmlElement pRoot = doc.CreateElement("RootElement");
                doc.AppendChild(pRoot);

                // The normal section is appended first, so NormalElements precedes
                // ProtectedElements in the file when both exist.
                if (bUnProtectedElements)
                    if (!SaveUnprotectedElementsToXmlInternal(pRoot, doc, protectionManager, protectableElements, fileName))
                        return false;

                // The internal methods report problems by throwing AlviTroException, which the
                // catch below turns into a logged false result.
                if (bProtectedElements)
                    if (!SaveProtectedElementsToXmlInternal(pRoot, doc, protectionManager, protectableElements, fileName, ref saveWithProtectionEncryption))
                        return false;

                // The file is only opened after the document is fully built, so a failure while
                // building leaves an existing file untouched; FileMode.Create truncates it once
                // this point is reached.
                using (FileStream fs = new FileStream(fileName, FileMode.Create,FileAccess.Write,FileShare.ReadWrite))
                {
                    XmlWriterSettings settings = new XmlWriterSettings();
                    // CloseOutput false keeps the writer from closing fs; the using block owns and
                    // disposes the stream.
                    settings.CloseOutput = false;
                    settings.Indent = true;

                    // The header bytes are written raw before the encrypted payload; LoadFromXml
                    // inspects these first eight bytes to choose decryption, so their layout and
                    // count must stay in step with that check.
                    if (saveWithProtectionEncryption)
                    {
                        // Index 5 holds 80, the value LoadFromXml tests for; index 6 carries the
                        // current protection version byte.
                        byte[] protectionBuf = new byte[8] { 80, 68, 65, 73, 79, 80, CProtectionVersion.ProtectionVersionByte, 45 };
                        fs.Write(protectionBuf, 0, 8);
                        CEncryption.EncryptXml(EncryptionType.IoElements, fs, settings, doc);
                    }
                    else
                    {
                        // Plain path: the document is saved indented and without any header, so
                        // LoadFromXml rewinds and parses from offset 0.
                        XmlWriter xWriter = XmlWriter.Create(fs, settings);
                        doc.Save(xWriter);
                    }
                }
            }

            catch (Exception e)
            {
                // Any exception, including AlviTroException thrown by the internal methods, ends
                // here; the caller only sees false.
                qualelia.Logging.qualeliaLogger.Log(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the "ProtectedElements" subtree and attaches it to the root only if schemes,
        /// elements and mapping were all produced. Any exception is rethrown as AlviTroException
        /// naming the file. The method always returns true, so callers learn the outcome only
        /// through bEncryptionRequired.
        /// </summary>
        public static bool SaveProtectedElementsToXmlInternal(XmlElement pRoot, XmlDocument pDoc, IProtectionManager protectionManager, List<IProtectableElement> protectableElements, string fileName, ref bool bEncryptionRequired)
        {
            bEncryptionRequired = true;
            try
            {
                // create "ProtectedElements" element
                XmlElement pProtectedElements = pDoc.CreateElement("ProtectedElements");

                // add schemes to xml
                XmlElement pSchemes = pDoc.CreateElement("Schemes");
                pProtectedElements.AppendChild(pSchemes);
                // True only if at least one listed element has a scheme; otherwise an empty
                // Schemes element is still appended.
                bool bSchemesSaved = AddSchemes(pDoc, pSchemes, protectionManager, protectableElements);


                // add elements to xml
                XmlElement pElements = pDoc.CreateElement("Elements");
                pProtectedElements.AppendChild(pElements);
                // Passing true keeps only elements that have a protection scheme, the same test
                // AddSchemes applies, so bSchemesSaved and bElementsSaved agree.
                bool bElementsSaved = AddElements(pDoc, pElements, protectionManager, protectableElements, true);

                // add mapping to xml
                XmlElement pMapping = pDoc.CreateElement("Mapping");
                pProtectedElements.AppendChild(pMapping);
                // True whenever the manager holds any mapping at all, even if none of it belongs
                // to the listed elements.
                bool bMappingSaved = AddMapping(pDoc, pMapping, protectionManager, protectableElements);

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CloseOutput = false;
                settings.Indent = true;

                // Save with protection if at least one protected element is exported
                bEncryptionRequired = false;
                // Example: two elements, one mapped by the manager to scheme S. All three flags
                // are true, so the subtree is attached and encryption is requested. With no
                // element protected, the subtree is built but discarded and the output stays
                // plain.
                if (bSchemesSaved && bElementsSaved && bMappingSaved)
                {
                    pRoot.AppendChild(pProtectedElements);
                    bEncryptionRequired = true;
                }
            }
            catch (Exception e)
            {
                // Only e.Message is passed on, not the exception object itself.
                throw new AlviTroException("ErrorSavingIOConfig", fileName, e.Message);
            }
            return true;
        }

        /// <summary>
        /// Builds the NormalElements subtree from elements without a protection scheme and attaches
        /// it only if at least one such element exists. Like its protected counterpart it returns
        /// true or throws AlviTroException naming the file.
        /// </summary>
        public static bool SaveUnprotectedElementsToXmlInternal(XmlElement pRoot, XmlDocument pDoc, IProtectionManager protectionManager, List<IProtectableElement> protectableElements, string fileName)
        {
            try
            {
                // create "NormalElements" element
                XmlElement pNormalElements = pDoc.CreateElement("NormalElements");

                // add elements
                XmlElement pElements = pDoc.CreateElement("Elements");
                pNormalElements.AppendChild(pElements);
                bool bElementsSaved = AddElements(pDoc, pElements, protectionManager, protectableElements, false);
                if (bElementsSaved)
                    pRoot.AppendChild(pNormalElements);
            }
            catch (Exception e)
            {
                throw new AlviTroException("ErrorSavingIOConfig", fileName, e.Message);
            }
            return true;
        }

        /// <summary>
        /// Reads a file written by SaveToXml. Every loaded element is registered with
        /// protectableElementsManager as it is read. If an imported identifier is already known to
        /// protectionManager, the element gets a new Guid, and the mapping is rewritten to use that
        /// new id. Structural problems throw AlviTroException. When bProtectedElementsOnly is
        /// true, the normal section is skipped.
        /// </summary>
        public static bool LoadFromXml(string fileName, IProtectionManager protectionManager, IProtectableElementsManager protectableElementsManager, bool bProtectedElementsOnly)
        {
            // Declared outside the try so the finally block can close it when an exception leaves
            // it open.
            FileStream fs = null;

            try
            {
                fs = File.OpenRead(fileName);

                //check if it is encrypted or not
                byte[] pFirstBytes = new byte[8];
                // A plain XML file is read here too, so its first bytes also land in pFirstBytes
                // and are tested the same way.
                int bytesRead = fs.Read(pFirstBytes, 0, 8);

                // Files encrypted by SaveToXml have 80 at index 5; anything else is treated as
                // plain XML.
                bool bEncryptedWithProtectionFlag = pFirstBytes[5] == 80;

                // Files shorter than eight bytes are rejected as invalid.
                if (bytesRead != 8)
                    throw new AlviTroException("ErrorLoadingIOConfig", fileName, EnumUtilityShared.GetStringById("InvalidFormat"));


                XmlDocument doc;

                if (bEncryptedWithProtectionFlag)
                {
                    // The stream is positioned just after the header, so decryption starts at the
                    // payload.
                    doc = CEncryption.DecryptXml(EncryptionType.IoElements, fs);
                }
                else
                {
                    // Plain files have no header, so reading restarts at the beginning.
                    fs.Seek(0, SeekOrigin.Begin);
                    doc = new XmlDocument();
                    // A null XmlResolver stops the loader from resolving external resources, such
                    // as DTDs referenced by the file.
                    doc.XmlResolver = null;
                    doc.Load(fs);
                }
                // Closed and nulled as soon as the document is in memory, so the finally block
                // does not close it a second time.
                fs.Close();
                fs = null;

                // get root element
                XmlElement pRoot = doc["RootElement"];
                // Without a RootElement nothing is loaded and the method still returns true.
                if (pRoot != null)
                {
                    // get protected and normal element
                    XmlElement pProtectedElements = pRoot["ProtectedElements"];
                    XmlElement pNormalElements = pRoot["NormalElements"];

                    // The protected section loads in a fixed order: schemes, then elements, then
                    // the mapping that refers to both.
                    if (pProtectedElements != null)
                    {
                        XmlElement pSchemes = pProtectedElements["Schemes"];
                        // Schemes are mandatory only for an encrypted file; a plain file may carry
                        // a protected section without them.
                        if (pSchemes != null)
                        {
                            LoadSchemesFromXml(pSchemes, protectionManager);
                        }
                        else if (bEncryptedWithProtectionFlag)
                            throw new AlviTroException("ErrorLoadingIOConfig", fileName, EnumUtilityShared.GetStringById("InvalidFormat"));

                        XmlElement pElements = pProtectedElements["Elements"];
                        if (pElements == null)
                            throw new AlviTroException("ErrorLoadingIOConfig", fileName, EnumUtilityShared.GetStringById("InvalidFormat"));

                        // Maps an identifier as written in the file to the identifier the imported
                        // element now has; the Mapping entries below are remapped through it.
                        Dictionary<Guid, Guid> identifierChanges = new Dictionary<Guid, Guid>();

                        // Each Element child must have a parseable Identifier and a Content child;
                        // Type defaults to 0 when absent.
                        XmlNodeList elements = pElements.SelectNodes("child::Element");
                        foreach (XmlNode element in elements)
                        {
                            // load type
                            ProtectionElementType type = (ProtectionElementType)XmlHelper.LoadElementInt(element, "Type", 0);
                            // load id
                            string strId = XmlHelper.LoadElementString(element, "Identifier", String.Empty);
                            Guid id;
                            if (!Guid.TryParse(strId, out id))
                                throw new AlviTroException("ErrorLoadingIOConfig", fileName, EnumUtilityShared.GetStringById("InvalidFormat"));

                            // get content node
                            XmlNode contentNode = element["Content"];
                            if (contentNode == null)
                                throw new AlviTroException("ErrorLoadingIOConfig", fileName, EnumUtilityShared.GetStringById("InvalidFormat"));

                            bool bNewIdentifierCreated = false;
                            IProtectableElement protectableElement = null;

                            // create element
                            if (type == ProtectionElementType._InspectraSpectrumProfile_ || type == ProtectionElementType._InspectraOrbitProfile_ || type == ProtectionElementType._InspectraTeachProfile_ || type == ProtectionElementType._InspectraProcessCondProfile_ || type == ProtectionElementType._InspectraCycleProfile_ || type == ProtectionElementType._InspectraCycleTeachProfile_ || type == ProtectionElementType._ParameterSetProfile_ || type == ProtectionElementType._ComputationProfile || type == ProtectionElementType._LookupTableProfile_ || type == ProtectionElementType._InspectraCycleAIProfile_)
                            {
                                // Profile kinds go through LoadProfile. In this section a type
                                // that matches neither branch leaves the element null, and the
                                // file is rejected.
                                protectableElement = LoadProfile(contentNode, protectableElementsManager, ref bNewIdentifierCreated);
                            }
                            else if (type == ProtectionElementType._InspectraCalculationConfiguration_)
                            {
                                protectableElement = LoadInspectraCalculationConfiguration(contentNode, protectableElementsManager, ref bNewIdentifierCreated);
                            }

                            if (protectableElement == null)
                                throw new AlviTroException("ErrorLoadingIOConfig", fileName, EnumUtilityShared.GetStringById("InvalidFormat"));

                            if (bNewIdentifierCreated)
                            {
                                // add new id to dictionary
                                identifierChanges[id] = protectableElement.Identifier;
                            }
                            else
                            {
                                // check if object already exists
                                if (protectionManager.GetProtectableElement(id) != null)
                                {
                                    // if so, create new id and save the old and the new id in the dictionary
                                    Guid newId = Guid.NewGuid();
                                    // Example: the file holds id A and the manager already knows
                                    // A. The import is given a fresh id B and A→B is recorded, so
                                    // a mapping entry naming A is applied to B instead of to the
                                    // existing element.
                                    identifierChanges[id] = newId;
                                    // change id in imported profile
                                    protectableElement.Identifier = newId;
                                }
                            }
                        }
                        // load mapping 
                        XmlElement pMapping = pProtectedElements["Mapping"];
                        if (pMapping == null)
                            throw new AlviTroException("ErrorLoadingIOConfig", fileName, EnumUtilityShared.GetStringById("InvalidFormat"));

                        // Mapping entries are resolved through identifierChanges, so renamed
                        // imports still receive their schemes.
                        LoadProtectedElementsFromXml(pMapping, protectionManager, identifierChanges);


                    }

                    // Normal elements are skipped entirely when only protected elements are
                    // requested.
                    if (!bProtectedElementsOnly && pNormalElements != null)
                    {
                        XmlElement pElements = pNormalElements["Elements"];
                        if (pElements == null)
                            throw new AlviTroException("ErrorLoadingIOConfig", fileName, EnumUtilityShared.GetStringById("InvalidFormat"));

                        Dictionary<Guid, Guid> identifierChanges = new Dictionary<Guid, Guid>();

                        XmlNodeList elements = pElements.SelectNodes("child::Element");
                        foreach (XmlNode element in elements)
                        {

                            // load type
                            ProtectionElementType type = (ProtectionElementType)XmlHelper.LoadElementInt(element, "Type", 0);
                            // load id
                            string strId = XmlHelper.LoadElementString(element, "Identifier", String.Empty);
                            Guid id;
                            if (!Guid.TryParse(strId, out id))
                                throw new AlviTroException("ErrorLoadingIOConfig", fileName, EnumUtilityShared.GetStringById("InvalidFormat"));

                            // get content node
                            XmlNode contentNode = element["Content"];
                            if (contentNode == null)
                                throw new AlviTroException("ErrorLoadingIOConfig", fileName, EnumUtilityShared.GetStringById("InvalidFormat"));

                            bool bNewIdentifierCreated = false;
                            IProtectableElement protectableElement = null;

                            if (type == ProtectionElementType._InspectraSpectrumProfile_ || type == ProtectionElementType._InspectraOrbitProfile_ ||
                                type == ProtectionElementType._InspectraTeachProfile_ || type == ProtectionElementType._InspectraProcessCondProfile_ ||
                                type == ProtectionElementType._InspectraCycleProfile_ || type == ProtectionElementType._InspectraCycleTeachProfile_ ||
                                type == ProtectionElementType._InspectraCycleAIProfile_ ||
                                type == ProtectionElementType._ParameterSetProfile_ || type == ProtectionElementType._LookupTableProfile_ || type == ProtectionElementType._ComputationProfile)
                            {
                                protectableElement = LoadProfile(contentNode, protectableElementsManager, ref bNewIdentifierCreated);
                            }
                            else
                            {
                                // Unlike the protected section, every type that is not a profile
                                // kind is loaded here as a calculation configuration.
                                protectableElement = LoadInspectraCalculationConfiguration(contentNode, protectableElementsManager, ref bNewIdentifierCreated);
                            }

                            if (protectableElement == null)
                                throw new AlviTroException("ErrorLoadingIOConfig", fileName, EnumUtilityShared.GetStringById("InvalidFormat"));

                            if (bNewIdentifierCreated)
                            {
                                // add new id to dictionary
                                identifierChanges[id] = protectableElement.Identifier;
                            }
                            else
                            {
                                // check if object already exists
                                if (protectionManager.GetProtectableElement(id) != null)
                                {
                                    // if so, create new id and save the old and the new id in the dictionary
                                    Guid newId = Guid.NewGuid();
                                    // Same clash handling as in the protected section: an element
                                    // whose id is already known gets a new Guid.
                                    identifierChanges[id] = newId;
                                    // change id in imported profile
                                    protectableElement.Identifier = newId;
                                }
                            }

                        }
                    }


                }
            }
            finally
            {
                // Reached with fs still open only when an exception interrupted the read. Unlike
                // SaveToXml, exceptions here propagate to the caller.
                if (fs != null)
                    fs.Close();
            }
            return true;
        }

        /// <summary>
        /// Writes one Element per list entry whose protection state matches bProtectedElements, and
        /// returns true if at least one was written. Each Element holds Type, Content and then
        /// Identifier, the children LoadFromXml reads by name.
        /// </summary>
        static bool AddElements(XmlDocument pDoc, XmlElement elementsElement, IProtectionManager protectionManager, List<IProtectableElement> protectableElements, bool bProtectedElements)
        {
            bool bElementsSaved = false;
            for (int i = 0; i < protectableElements.Count; i++)
            {
                IProtectableElement element = protectableElements[i];
                // filter protected and unprotected elements depending on the flag bProtectedElements
                if ((protectionManager.GetProtectionScheme(element)!= null) != bProtectedElements)
                    continue;

                // create "Element" element
                XmlElement pElement = pDoc.CreateElement("Element");
                elementsElement.AppendChild(pElement);

                // set "Type" element
                ProtectionElementType type = element.ProtectionType;
                XmlHelper.AddElement(pElement, "Type", (int)type);

                // create "Content" element
                XmlElement pContent = pDoc.CreateElement("Content");
                pElement.AppendChild(pContent);

                // save the content
                if (type == ProtectionElementType._InspectraSpectrumProfile_ || type == ProtectionElementType._InspectraOrbitProfile_ ||
                    type == ProtectionElementType._InspectraTeachProfile_ || type == ProtectionElementType._InspectraProcessCondProfile_ ||
                    type == ProtectionElementType._InspectraCycleProfile_ || type == ProtectionElementType._InspectraCycleTeachProfile_ ||
                    type == ProtectionElementType._InspectraCycleAIProfile_ ||
                    type == ProtectionElementType._ParameterSetProfile_ ||
                    type == ProtectionElementType._ComputationProfile ||
                    type == ProtectionElementType._LookupTableProfile_
                    )
                {
                    // The element is cast with as; a type in neither branch gets an empty Content
                    // element.
                    SaveProfile(pDoc, pContent, element as ProfileBase);
                }
                else if (type == ProtectionElementType._InspectraCalculationConfiguration_)
                {
                    SaveInspectraCalculationConfiguration(pDoc, pContent, element as cytaRio.Shared.Inspectra.InspectraSpectrumCalculationProperties);
                }
                // set identifier
                Guid id = element.Identifier;
                XmlHelper.AddElement(pElement, "Identifier", id.ToString());
                bElementsSaved = true;
            }
            return bElementsSaved;
        }
        /// <summary>
        /// Collects each distinct scheme used by the listed elements, deduplicated with
        /// List.Contains, writes them all and returns true if any was found.
        /// </summary>
        static bool AddSchemes(XmlDocument pDoc, XmlElement schemesElement, IProtectionManager protectionManager, List<IProtectableElement> protectableElements)
        {
            bool bSchemesSaved = false;
            List<CProtectionScheme> schemesToSave = new List<CProtectionScheme>();
            foreach (IProtectableElement protElement in protectableElements)
            {
                CProtectionScheme scheme = protectionManager.GetProtectionScheme(protElement);
                if (scheme != null)
                {
                    if (!schemesToSave.Contains(scheme))
                    {
                        schemesToSave.Add(scheme);
                        bSchemesSaved = true;
                    }
                }
            }

            // Called even when the list is empty, which leaves an empty Schemes element in the
            // tree.
            SaveSchemesToXml(pDoc, schemesElement, schemesToSave);
            return bSchemesSaved;

        }

        /// <summary>
        /// Restricts the manager's full element-to-scheme mapping to the listed elements and writes
        /// those pairs.
        /// </summary>
        static bool AddMapping(XmlDocument pDoc, XmlElement mappingElement, IProtectionManager protectionManager, List<IProtectableElement> protectableElements)
        {
            bool bMappingSaved = false;

            var allMapped = protectionManager.GetProtectedElements();
            Dictionary<IProtectableElement, CProtectionScheme> mapping = new Dictionary<IProtectableElement, CProtectionScheme>();
            foreach (var kvp in allMapped)
            {
                var protectableElement = kvp.Key;
                // Membership is tested with List.Contains, so elements are matched through their
                // Equals implementation.
                if (protectableElements.Contains(protectableElement))
                {
                    mapping.Add(kvp.Key, kvp.Value);
                }
                bMappingSaved = true;
            }
            SaveProtectedElementsToXml(pDoc, mappingElement, mapping);

            return bMappingSaved;
        }

        static void SaveProfile(XmlDocument pDoc, XmlElement contentElement, ProfileBase profile)
        {
            XmlElement pProfile = profile.SaveToXml(pDoc);
            contentElement.AppendChild(pProfile);

        }
        static void SaveInspectraCalculationConfiguration(XmlDocument pDoc, XmlElement contentElement, cytaRio.Shared.Inspectra.InspectraSpectrumCalculationProperties spectrumCalculationProperties)      
{
            XmlElement pProperties = spectrumCalculationProperties.SaveToXml(pDoc);
            contentElement.AppendChild(pProperties);
        }
        /// <summary>
        /// Only a Profile2 child of Content is recognised. If it is missing, or
        /// ProfileBase.LoadFromXmlStatic returns null, null comes back and the caller rejects the
        /// file. A loaded profile is registered with protectableElementsManager before returning.
        /// </summary>
        static ProfileBase LoadProfile(XmlNode contentNode, IProtectableElementsManager protectableElementsManager, ref bool bNewIdentifierCreated)
        {
            XmlElement pNewProfile2 = contentNode["Profile2"];
            ProfileBase newProfile2 = null;
            if (pNewProfile2 != null)
            {
                newProfile2 = ProfileBase.LoadFromXmlStatic(pNewProfile2);
                if (newProfile2 != null)
                    protectableElementsManager.AddProtectableElement(newProfile2);
            }
            bNewIdentifierCreated = false;
            return newProfile2;
        }
        /// <summary>
        /// Loads the properties straight from the Content node and registers them; unlike
        /// LoadProfile it never returns null.
        /// </summary>
        static cytaRio.Shared.Inspectra.InspectraSpectrumCalculationProperties LoadInspectraCalculationConfiguration(XmlNode contentNode, IProtectableElementsManager protectableElementsManager, ref bool bNewIdentifierCreated)
        {
            cytaRio.Shared.Inspectra.InspectraSpectrumCalculationProperties calculationProperties = new cytaRio.Shared.Inspectra.InspectraSpectrumCalculationProperties();
            calculationProperties.LoadFromXml(contentNode);
            protectableElementsManager.AddProtectableElement(calculationProperties);

            bNewIdentifierCreated = false;
            return calculationProperties;
        }

        /// <summary>
        /// Every Scheme element is added to protectionManager, duplicates included. Only the
        /// returned list is deduplicated, by Identifier.FullId, keeping the first occurrence.
        /// </summary>
        public static List<CProtectionScheme> LoadSchemesFromXml(XmlNode pProtection, IProtectionManager protectionManager)
        {
            XmlNodeList schemes = pProtection.SelectNodes("child::Scheme"); //schemes node
            List<CProtectionScheme> schemesLoaded = new List<CProtectionScheme>();

            foreach (var item in schemes)
            {
                XmlElement pScheme = item as XmlElement; // scheme
                if (pScheme != null)
                {
                    CProtectionScheme protectionScheme = new CProtectionScheme();
                    protectionScheme.LoadFromXml(pScheme);

                    bool schemeAlreadyExists = false;
                    for (int i = 0; i < schemesLoaded.Count; i++)
                    {
                        if (schemesLoaded[i].Identifier.FullId == protectionScheme.Identifier.FullId)
                        {
                            schemeAlreadyExists = true;
                            break;
                        }
                    }

                    if (!schemeAlreadyExists)
                    {
                        schemesLoaded.Add(protectionScheme);
                    }

                    //add scheme to protectionmanager
                    protectionManager.AddProtectionScheme(protectionScheme);
                }
            }
            return schemesLoaded;
        }

        /// <summary>
        /// Loads a mapping without any identifier remapping.
        /// </summary>
        public static void LoadProtectedElementsFromXml(XmlNode pProtection, IProtectionManager protectionManager)
        {
            LoadProtectedElementsFromXml(pProtection, protectionManager, null);
        }

        /// <summary>
        /// Every entry must name a scheme and an element already known to protectionManager, or
        /// AlviTroException is thrown. Entries whose Identifier is not a Guid are skipped
        /// silently. An existing mapping for an element is overwritten.
        /// </summary>
        public static void LoadProtectedElementsFromXml(XmlNode pProtection, IProtectionManager protectionManager, Dictionary<Guid, Guid> identifierChanges)
        {
            XmlNodeList protectedElements = pProtection.SelectNodes("child::Element"); //protected elements 
            foreach (var item in protectedElements)
            {
                XmlElement pMapping = item as XmlElement;
                if (pMapping != null)
                {
                    string strScheme = XmlHelper.LoadElementString(pMapping, "SchemeId", String.Empty);
                    
                    // SchemeId is the FullId string written by SaveProtectedElementsToXml. The
                    // scheme must already be registered, which is why schemes are loaded first.
                    CProtectionScheme scheme = protectionManager.GetProtectionScheme(strScheme);
                    if (scheme == null)
                        throw new AlviTroException("InvalidIoConfigFile");

                    string strIdentifier = XmlHelper.LoadElementString(pMapping, "Identifier", String.Empty);
                    Guid identifier;

                    // Remapping happens before the lookup, so an entry naming a clashing file id
                    // resolves to the renamed import.
                    if (Guid.TryParse(strIdentifier, out identifier))
                    {
                        // check if there are identifier changed and if the identifier is changed and take the new identifier
                        if (identifierChanges != null && identifierChanges.ContainsKey(identifier))
                            identifier = identifierChanges[identifier];

                        // get protectable element
                        IProtectableElement protectableElement = protectionManager.GetProtectableElement(identifier);

                        if (protectableElement == null)
                            throw new AlviTroException("InvalidIoConfigFile");

                        // add to protected elements
                        protectionManager.GetProtectedElements()[protectableElement] = scheme;
                    }
                }
            }
        }

        /// <summary>
        /// Appends each scheme's own XML serialisation in list order.
        /// </summary>
        public static void SaveSchemesToXml(XmlDocument pDoc, XmlElement element, List<CProtectionScheme> schemesToSave)
        {
            foreach (var protectionScheme in schemesToSave)
            {
                XmlElement pSavedScheme = protectionScheme.SaveToXml(pDoc);  //schemes
                element.AppendChild(pSavedScheme);
            }
        }

        /// <summary>
        /// Writes one Element per pair, with the element's Guid as Identifier and the scheme's
        /// FullId as SchemeId; this is the format LoadProtectedElementsFromXml reads back.
        /// </summary>
        public static void SaveProtectedElementsToXml(XmlDocument pDoc, XmlElement protectionElement, Dictionary<IProtectableElement, CProtectionScheme> mapping)
        {
            foreach (KeyValuePair<IProtectableElement, CProtectionScheme> kvp in mapping)
            {
                CProtectionScheme scheme = kvp.Value;
                IProtectableElement protectableElement = kvp.Key;

                // create mapping "Element" element
                XmlElement pMapping = pDoc.CreateElement("Element");
                
                // add id of protectable element
                Guid id = protectableElement.Identifier;
                XmlHelper.AddElement(pMapping, "Identifier", id.ToString());
                // add id of scheme
                XmlHelper.AddElement(pMapping, "SchemeId", scheme.Identifier.FullId.ToString());

                // add mapping element to protection element
                protectionElement.AppendChild(pMapping);
            }

        }
    }


    /// <summary>
    /// Holds an element list and a protection manager for a later Export call; the list given to
    /// the first constructor is kept by reference, not copied.
    /// </summary>
    public class CExportInspectraProfilesToIO
    {
        protected List<IProtectableElement> protectableElements;
        protected Dictionary<cytaRio.Shared.Inspectra.InspectraSpectrumProfile, CProtectionScheme> schemes;
        protected IProtectionManager protectionManager;

        public CExportInspectraProfilesToIO(List<IProtectableElement> protectableElements, IProtectionManager protectionManager)
        {
            this.protectableElements = protectableElements;
            this.protectionManager = protectionManager;
        }

        /// <summary>
        /// Wraps a single element in a new one-item list.
        /// </summary>
        public CExportInspectraProfilesToIO(IProtectableElement protectableElement, IProtectionManager protectionManager)
        {
            protectableElements = new List<IProtectableElement>();
            protectableElements.Add(protectableElement);
            this.protectionManager = protectionManager;
        }
        /// <summary>
        /// Writes both the protected and the normal sections; the bool from SaveToXml is dropped,
        /// so a failed export only shows up in the log.
        /// </summary>
        public void Export(string fileNamePath)
        {
            CExportToXmlWithProtection.SaveToXml(protectionManager, protectableElements, fileNamePath, true, true);
        }

        /// <summary>
        /// Returns the stored list itself, so changes made by a caller affect later exports.
        /// </summary>
        protected List<IProtectableElement> GetProtectableElementsToExport()
        {
            return protectableElements;
        }
    }
}
