/*
 * Writes one set of spectrum calculation properties to an XML file and reads it back. Saving
 * builds the whole RootElement/NormalElements/Elements/Element tree in memory. The element has
 * Type 5, a Content wrapper holding the properties' own XML, and an Identifier, and the tree is
 * written to the file only after it is complete. Loading rejects marked or too-short files, parses
 * the XML, takes the first Element, and accepts Type 5 or legacy Type 1. Every path through
 * loading that does not return a properties object ends in an exception.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using qualelia.Utility;
using qualelia.Logging;

namespace cytaRio.Shared.Inspectra {
    public class ImportExportSpectrums {
        /// <summary>
        /// Returns false when properties is null, or when any step throws; the exception is logged,
        /// not rethrown. An empty identifier is replaced by a fresh Guid, so the file always
        /// carries a non-empty Identifier.
        /// </summary>
        public static bool SaveToXml(string fileName, InspectraSpectrumCalculationPropertiesBase properties, Guid identifier) {
            if (properties == null) return false;
            if (identifier == Guid.Empty) identifier = Guid.NewGuid();
            // 3 Open a stream
            FileStream stream = null;
            // >= V11: Serialize to XmlDocument manually
            try {
                XmlDocument result = new XmlDocument();
                // 3 Create RootElement Xml element
                XmlElement root = result.CreateElement("RootElement");
                result.AppendChild(root);
                // 4 <NormalElements></NormalElements>
                if (!SaveElementsToXmlInternal(root, result, properties, identifier, fileName)) {
                    return false; // Abort operation (error is already logged)
                }
                // 7 open the file
                stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                // 8 write the profile to the file
                var xmlWriterSettings = new XmlWriterSettings() { CloseOutput = false, Indent = true };
                var xmlWriter = XmlWriter.Create(stream, xmlWriterSettings);
                result.Save(xmlWriter);
            } catch (Exception ex) {
                qualeliaLogger.Log(ex);
                return false;
            } finally {
                // 9 close the stream
                if (stream != null) stream.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Wraps any failure while building the tree into an exception whose message comes from the
        /// ErrorSaving resource, formatted with the file name and the original message.
        /// </summary>
        private static bool SaveElementsToXmlInternal(XmlElement pRoot, XmlDocument pDoc, InspectraSpectrumCalculationPropertiesBase properties, Guid identifier, string fileName) {
            try {
                // 4 <NormalElements></NormalElements>
                var normalElements = pDoc.CreateElement("NormalElements");

                // 5   <Elements></Elements>
                XmlElement elementsElement = pDoc.CreateElement("Elements");
                normalElements.AppendChild(elementsElement);
                AddElement(pDoc, elementsElement, properties, identifier);
                pRoot.AppendChild(normalElements);
            } catch (Exception ex) {
                throw new Exception(string.Format(Properties.Resources.ErrorSaving, fileName, ex.Message));
            }
            return true;
        }


        /// <summary>
        /// Child order inside Element is Type, then Content, then Identifier, because Identifier is
        /// appended after Content.
        /// </summary>
        private static void AddElement(XmlDocument pDoc, XmlElement elementsElement, InspectraSpectrumCalculationPropertiesBase properties, Guid identifier) {
            // 6    <Element>
            XmlElement elementElement = pDoc.CreateElement("Element");
            elementsElement.AppendChild(elementElement);
            // 7      <Type>5</Type>
            XmlHelper.AddElement(elementElement, "Type", 5); // Type 5 is new type for this.
            // 8      <Content>
            XmlElement contentElement = pDoc.CreateElement("Content");
            elementElement.AppendChild(contentElement);
            // 10       <Profile>
            XmlElement profileElement = properties.SaveToXml(pDoc);
            contentElement.AppendChild(profileElement);
            XmlHelper.AddElement(elementElement, "Identifier", identifier.ToString());
        }

        /// <summary>
        /// Never returns null; any unreadable or unrecognized file raises an exception, and the
        /// finally block closes the stream on every path.
        /// </summary>
        public static InspectraSpectrumCalculationPropertiesBase LoadFromXml(string fileName) {
            FileStream stream = null;
            try {
                // 1 Open the stream
                stream = File.OpenRead(fileName);
                // 2 Check if the data is encrypted
                byte[] buf = new byte[8]; // marker of length 8
                int nread = stream.Read(buf, 0, 8); // Read first 8 bytes (marker)
                // The 'P' test runs before the length test. On a file shorter than six bytes the
                // unread slots stay zero, so this test passes and the length check then rejects
                // the file.
                if (buf[5] == 'P') // Is the character at 6th pos a P (which indicates 'PACKXML[num]')
                throw new Exception(string.Format("ErrorLoading", fileName, cytaRio.Shared.Properties.Resources.EncryptedError));
                if (nread != 8) // if we have fewer bytes => fail
                throw new Exception(string.Format("ErrorLoading", fileName, cytaRio.Shared.Properties.Resources.InvalidFormat));
                // 3 not encrypted, but ensure we're at the beginning of the stream for when we load as XML
                stream.Seek(0, SeekOrigin.Begin);
                XmlDocument doc = new XmlDocument();
                doc.Load(stream);
                stream.Close();
                // Nulling the field stops the finally block from closing the stream a second time.
                stream = null;

                // Indexing the document by name yields its root only if the root is named
                // RootElement; otherwise it yields null and the method reaches the final throw.
                var rootElm = doc["RootElement"];
                if (rootElm == null) {
                    // Not a NEW format: fall through and throw an exception
                }
                else {
                    // Is it perhaps a NEW format?
                    var normalElements = rootElm["NormalElements"];
                    if (normalElements != null) {
                        var elementsElm = normalElements["Elements"];
                        if (elementsElm == null) {
                            throw new Exception(string.Format("ErrorLoading", fileName, cytaRio.Shared.Properties.Resources.InvalidFormat));
                        }
                        // Only direct Element children count, and only the first is examined;
                        // later ones are ignored.
                        var elms = elementsElm.SelectNodes("child::Element");
                        // Use the first element we can find
                        if (elms.Count > 0) {
                            XmlNode elm = elms[0];
                            // -1 is the default passed for a missing Type, and it matches neither
                            // accepted type.
                            var typeElement = XmlHelper.LoadElementInt(elm, "Type", -1);
                            bool isSpectrum = typeElement == 5;  // new type
                            bool isAttribute = typeElement == 1; // legacy type
                            if (isSpectrum || isAttribute) {
                                Guid identifier;
                                // The Identifier must parse as a Guid or loading fails, even
                                // though the returned object is built from Content alone.
                                if (!Guid.TryParse(XmlHelper.LoadElementString(elm, "Identifier", String.Empty), out identifier)) {
                                    throw new Exception(string.Format("ErrorLoading", fileName, cytaRio.Shared.Properties.Resources.InvalidFormat));
                                }
                                XmlNode resultNode = elm["Content"];
                                if (resultNode == null) {
                                    throw new Exception(string.Format("ErrorLoading", fileName, cytaRio.Shared.Properties.Resources.InvalidFormat));
                                }
                                if (isSpectrum) {
                                    var properties = new InspectraSpectrumCalculationPropertiesBase();
                                    properties.LoadFromXml(resultNode);
                                    return properties;
                                } else {
                                    var oldSpectrum = new InspectraSpectrumProfile();
                                    // Legacy files keep a whole profile under Content/Profile2;
                                    // only its calculation properties are returned.
                                    oldSpectrum.LoadFromXml(resultNode["Profile2"]);
                                    return oldSpectrum.CalculationProperties;
                                }
                            }
                        }
                    }
                }
            } catch (Exception) {
                throw;
            } finally {
                // Ensure that the stream will always be closed no matter what
                if (stream != null) stream.Close();
            }

            // Reached when there is no RootElement, no NormalElements, no Element child, or a Type
            // other than 1 or 5.
            throw new Exception(string.Format("ErrorLoading", fileName, cytaRio.Shared.Properties.Resources.InvalidFormat));
        }
    }
}
