using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using qualelia.Utility;

namespace cytaRio.Shared
{
	public class CProtectionSchemeIdentifier
	{
		private Guid fullId;

		public static uint DefaultVersionNumber = 1;

		/// <summary>
		/// Overwrites the last byte of the GUID's byte array with the version, truncated to 8 bits:
		/// version 3 sets that byte to 3, while version 256 wraps to 0. The other 15 bytes are
		/// kept.
		/// </summary>
		public static Guid UpdateVersionInGuid(Guid id, uint versionNumber)
		{
			byte[] bytes = id.ToByteArray();

			bytes[bytes.Length - 1] = (byte)versionNumber;

			return new Guid(bytes);
		}

		/// <summary>
		/// A new identifier gets a random GUID whose last byte is then replaced by
		/// DefaultVersionNumber, so it starts at version 1 unless that static field was changed.
		/// </summary>
		public CProtectionSchemeIdentifier()
		{
			fullId = Guid.NewGuid();
			fullId = UpdateVersionInGuid(fullId, DefaultVersionNumber);
		}

		public CProtectionSchemeIdentifier(Guid fullId)
		{
			this.fullId = fullId;
		}

		public Guid FullId
		{
			get { return fullId; }
		}

		/// <summary>
		/// The version is only the last GUID byte, so it ranges from 0 to 255; the setter rewrites
		/// fullId, so each version change also changes FullId.
		/// </summary>
		public uint VersionNumber
		{
			get
			{
				byte[] bytes = fullId.ToByteArray();
				return bytes[bytes.Length - 1];
			}

			set { fullId = UpdateVersionInGuid(fullId, value); }
		}

		/// <summary>
		/// Incrementing at 255 wraps back to 0 because UpdateVersionInGuid truncates to a byte.
		/// </summary>
		public void IncreaseVersionNumber()
		{
			fullId = UpdateVersionInGuid(fullId, this.VersionNumber + 1);
		}

		/// <summary>
		/// Works on a clone so this identifier's own version stays unchanged, and returns the next
		/// version as text, e.g. "2" when the current version is 1.
		/// </summary>
		public string GetNextVersionNumber()
		{
			CProtectionSchemeIdentifier identifierNext = this.Clone();
			identifierNext.IncreaseVersionNumber();
			return identifierNext.GetVersionString();
		}

		public CProtectionSchemeIdentifier Clone()
		{
			return new CProtectionSchemeIdentifier(fullId);
		}

		/// <summary>
		/// Compares the full GUID, so the same scheme at two versions counts as different; a null
		/// argument throws.
		/// </summary>
		public bool EqualsSettings(CProtectionSchemeIdentifier identifier)
		{
			if (fullId != identifier.fullId)
				return false;

			return true;
		}

		/// <summary>
		/// Takes the first 16 characters of the hyphenated GUID text (8 hex digits, hyphen, 4 hex
		/// digits, hyphen, 2 hex digits). The version byte lies outside this range, so all versions
		/// of one scheme share this string.
		/// </summary>
		public string GetIdString()
		{
			return fullId.ToString().Substring(0, 16);
		}

		public string GetVersionString()
		{
			return VersionNumber.ToString();
		}

		public string GetIdAndVersionString()
		{
			return GetIdString() + " - " + Properties.Resources.ProtectionVersionUpperCase + " " + VersionNumber;
		}

		public void SaveToXml(XmlElement element)
		{
			XmlHelper.AddElement(element, "FullId", fullId.ToString());
		}

		/// <summary>
		/// A missing FullId element falls back to an empty string, which fails to parse and throws;
		/// by then TryParse has already set fullId to Guid.Empty.
		/// </summary>
		public void LoadFromXml(XmlElement element)
		{
			if (!Guid.TryParse(XmlHelper.LoadElementString(element, "FullId", string.Empty), out fullId))
				throw new Exception("Impossible scheme GUID detected when loading from XML");
		}
	}

	/// <summary>
	/// Holds a scheme's password only as a hash and its dongle numbers only in encrypted form, so
	/// each read or write of DongleString calls the encryption handler.
	/// </summary>
	public class CProtectionInfo
	{
		/// <summary>
		/// Stores an encrypted empty dongle list and an empty password hash, so a new object counts
		/// as empty.
		/// </summary>
		public CProtectionInfo()
		{
			RemoveAllDongles();
			hashedPassword = new byte[0];
		}

		private bool bCheckDongle;
		private byte[] codedDongleNumbers;
		private byte[] hashedPassword;

		/// <summary>
		/// Empty means no password hash is set; the dongle list and the check flag are not looked
		/// at.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return this.hashedPassword.Length == 0;
			}
		}

		public bool DongleCheckRequired
		{
			get { return bCheckDongle; }
			set { this.bCheckDongle = value; }
		}

		public string DongleString
		{
			get { return CEncryption.Decrypt(EncryptionType.DongleInfo, this.codedDongleNumbers); }
			set { this.codedDongleNumbers = CEncryption.Encrypt(EncryptionType.DongleInfo, value); }
		}

		public void ChangePassword(byte[] newHashedPassword)
		{
			hashedPassword = newHashedPassword;
		}

		public bool CheckPassword(byte[] hashedPassword)
		{
			// A null argument throws here, and arrays of different length never match, so a
			// 32-byte SHA-256 hash never matches a stored empty hash.
			if (this.hashedPassword.Length != hashedPassword.Length)
				return false;
			for (int i = 0; i < hashedPassword.Length; i++)
			{
				if (this.hashedPassword[i] != hashedPassword[i])
					return false;
			}

			return true;
		}

		public void RemoveAllDongles()
		{
			DongleString = string.Empty;
		}

		public bool CheckDongle(string dongleToCheck)
		{
			return CheckDongle(dongleToCheck, false);
		}
		/// <summary>
		/// When the dongle check is off and bAlwaysCheck is false, returns true without looking at
		/// the list. Otherwise each line of the decrypted list is trimmed and compared exactly,
		/// case-sensitively, with the untrimmed argument. With lines "A1" and " B2 ", "B2" matches
		/// but " B2" does not; a null or empty argument never matches.
		/// </summary>
		public bool CheckDongle(string dongleToCheck, bool bAlwaysCheck)
		{
			if (this.bCheckDongle || bAlwaysCheck)
			{
				if (string.IsNullOrEmpty(dongleToCheck))
				{
					return false;
				}

				StringReader stringReader;
				stringReader = new StringReader(CEncryption.Decrypt(EncryptionType.DongleInfo, this.codedDongleNumbers));

				string sNumber;
				sNumber = stringReader.ReadLine();
				while (sNumber != null)
				{
					if (sNumber.Trim() == dongleToCheck)
					{
						return true;
					}

					sNumber = stringReader.ReadLine();
				}

				stringReader = null;

				return false;
			}
			return true;
		}

		/// <summary>
		/// The new object's constructor first encrypts an empty dongle list, which is then
		/// replaced; the password and dongle arrays are shared with this object, not copied.
		/// </summary>
		public CProtectionInfo Clone()
		{
			CProtectionInfo clone = new CProtectionInfo();
			clone.hashedPassword = hashedPassword;
			clone.codedDongleNumbers = codedDongleNumbers;
			clone.bCheckDongle = bCheckDongle;

			return clone;
		}

		/// <summary>
		/// Dongle numbers are compared in their encrypted byte form; a null argument throws.
		/// </summary>
		public bool EqualsSettings(CProtectionInfo otherProtectionInfo)
		{
			if (!BytesEqual(hashedPassword, otherProtectionInfo.hashedPassword))
				return false;
			if (!BytesEqual(codedDongleNumbers, otherProtectionInfo.codedDongleNumbers))
				return false;
			if (bCheckDongle != otherProtectionInfo.bCheckDongle)
				return false;

			return true;
		}

		/// <summary>
		/// The same reference, including both null, is equal; one null or a length difference is
		/// unequal; otherwise the arrays are compared byte by byte.
		/// </summary>
		private static bool BytesEqual(byte[] a, byte[] b)
		{
			if (a == b)
				return true;
			if (a == null || b == null || a.Length != b.Length)
				return false;
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i] != b[i])
					return false;
			}

			return true;
		}

		public void SaveToXml(XmlElement element)
		{
			XmlHelper.AddElement(element, "CodedDongleNumbers", codedDongleNumbers);
			XmlHelper.AddElement(element, "Password", hashedPassword);
			XmlHelper.AddElement(element, "CheckDongle", bCheckDongle);
		}

		/// <summary>
		/// Missing elements fall back to empty arrays, which leaves the info empty, and to a
		/// required dongle check.
		/// </summary>
		public void LoadFromXml(XmlElement element)
		{
			codedDongleNumbers = XmlHelper.LoadElementByteArray(element, "CodedDongleNumbers", new byte[0]);
			hashedPassword = XmlHelper.LoadElementByteArray(element, "Password", new byte[0]);
			bCheckDongle = XmlHelper.LoadElementBool(element, "CheckDongle", true);
		}
	}

	/// <summary>
	/// A named scheme that owns one identifier and one protection info; the scheme is empty exactly
	/// when its protection info is.
	/// </summary>
	public class CProtectionScheme
	{
		protected CProtectionSchemeIdentifier identifier;
		protected CProtectionInfo protectionInfo;

		protected String copyright;
		protected String author;
		protected String name;

		public CProtectionScheme()
		{
			identifier = new CProtectionSchemeIdentifier();
			protectionInfo = new CProtectionInfo();

			copyright = string.Empty;
			author = string.Empty;
			name = string.Empty;
		}

		/// <summary>
		/// Clones the identifier, so later version changes on the caller's identifier do not reach
		/// this scheme; a null identifier throws.
		/// </summary>
		public CProtectionScheme(string name, CProtectionSchemeIdentifier identifier)
		{
			this.identifier = identifier.Clone();
			this.name = name;
			protectionInfo = new CProtectionInfo();

			copyright = string.Empty;
			author = string.Empty;
		}

		public CProtectionScheme Clone()
		{
			return Clone(false);
		}

		public CProtectionScheme Clone(bool bNewScheme)
		{
			CProtectionScheme clone = new CProtectionScheme();
			if (!bNewScheme)
			{
				clone.identifier = identifier.Clone();
				clone.protectionInfo = protectionInfo.Clone();
			}
			clone.copyright = copyright;
			clone.author = author;
			clone.name = name;

			return clone;
		}

		public bool IsEmpty
		{
			get { return protectionInfo.IsEmpty; }
		}
		public CProtectionSchemeIdentifier Identifier
		{
			get { return identifier; }
		}

		public CProtectionInfo ProtectionInfo
		{
			get { return protectionInfo; }
		}

		public string Name
		{
			get { return name; }
			set { this.name = value; }
		}

		public string Copyright
		{
			get { return copyright; }
			set { copyright = value; }
		}

		public string Author
		{
			get { return author; }
			set { author = value; }
		}

		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// With bCheckIdentifier false, two schemes with different GUIDs or versions but equal
		/// protection info and texts count as equal; texts are compared by ordinal value.
		/// </summary>
		public bool EqualsSettings(CProtectionScheme otherScheme, bool bCheckIdentifier)
		{
			if (bCheckIdentifier && !identifier.EqualsSettings(otherScheme.identifier))
				return false;

			if (!otherScheme.ProtectionInfo.EqualsSettings(protectionInfo))
				return false;

			if (otherScheme.name != name)
				return false;

			if (otherScheme.author != author)
				return false;

			if (otherScheme.copyright != copyright)
				return false;

			return true;
		}

		public XmlElement SaveToXml(XmlDocument pDoc)
		{
			XmlElement element = pDoc.CreateElement("Scheme");

			XmlHelper.AddElement(element, "Name", this.name);
			XmlHelper.AddElement(element, "Author", this.author);
			XmlHelper.AddElement(element, "Copyright", this.copyright);
			identifier.SaveToXml(element);
			protectionInfo.SaveToXml(element);

			return element;
		}

		public void LoadFromXml(XmlElement element)
		{
			this.name = XmlHelper.LoadElementString(element, "Name", string.Empty);
			this.author = XmlHelper.LoadElementString(element, "Author", string.Empty);
			this.copyright = XmlHelper.LoadElementString(element, "Copyright", string.Empty);
			// The texts are already replaced before the identifier is parsed, so a bad FullId
			// leaves this scheme half loaded when the exception is thrown.
			identifier.LoadFromXml(element);
			protectionInfo.LoadFromXml(element);
		}

		/// <summary>
		/// A scheme without a password allows acquisition for any dongle number. Otherwise
		/// CheckDongle runs without forced checking, so it also allows acquisition whenever the
		/// dongle check flag is off.
		/// </summary>
		public bool AcquisitionAllowed(string nr)
		{
            return IsEmpty || protectionInfo.CheckDongle(nr);
		}
	}

	/// <summary>
	/// Knows only protected elements: a dictionary from element to scheme plus a separate scheme
	/// list, which may also hold schemes that no element uses.
	/// </summary>
	public class CProtectedElementsOnlyProtectionManager : IProtectionManager
	{
		protected Dictionary<IProtectableElement, CProtectionScheme> protectedElements;
		protected List<CProtectionScheme> schemes;

		#region Constructors
		public CProtectedElementsOnlyProtectionManager()
		{
			protectedElements = new Dictionary<IProtectableElement, CProtectionScheme>();
			schemes = new List<CProtectionScheme>();
		}

		/// <summary>
		/// Copies the other manager's dictionary and scheme list into new containers; the elements
		/// and scheme objects themselves are shared.
		/// </summary>
		public CProtectedElementsOnlyProtectionManager(IProtectionManager existingProtectionManager)
		{
			protectedElements = existingProtectionManager.CloneProtectedElements();
			schemes = new List<CProtectionScheme>(existingProtectionManager.GetProtectionSchemes());
		}

		/// <summary>
		/// A null scheme leaves both containers empty, while a null element with a scheme only
		/// lists the scheme.
		/// </summary>
		public CProtectedElementsOnlyProtectionManager(IProtectableElement protectableElement, CProtectionScheme scheme)
		{
			protectedElements = new Dictionary<IProtectableElement, CProtectionScheme>();
			schemes = new List<CProtectionScheme>();

			if (protectableElement != null && scheme != null)
				protectedElements.Add(protectableElement, scheme);
			if (scheme != null)
				schemes.Add(scheme);
		}
		#endregion Constructors

		#region IProtectionManager methods
		public virtual CProtectionScheme GetProtectionScheme(IProtectableElement protectableElement)
		{
			CProtectionScheme protectionScheme;
			if (protectedElements.TryGetValue(protectableElement, out protectionScheme))
				return protectionScheme;
			return null;
		}
		/// <summary>
		/// A string that is not a GUID yields null. Parsing accepts any GUID format and letter
		/// case, and the list is then searched in order for the first scheme with that FullId.
		/// </summary>
		public virtual CProtectionScheme GetProtectionScheme(string schemeIdentifier)
		{
			Guid guid = new Guid();
			if (Guid.TryParse(schemeIdentifier, out guid))
				foreach (CProtectionScheme protectionScheme in schemes)
					if (protectionScheme.Identifier.FullId == guid)
						return protectionScheme;
			return null;
		}
		/// <summary>
		/// If a scheme with the same FullId is already listed, the element is mapped to that listed
		/// instance and the passed one is dropped, even when its name or protection info differ. An
		/// element mapped before is simply remapped.
		/// </summary>
		public virtual void AddProtectedElement(IProtectableElement protectedElement, CProtectionScheme protectionScheme)
		{
			CProtectionScheme existingScheme = this.GetProtectionScheme(protectionScheme.Identifier.FullId.ToString());

			if (existingScheme == null)
			{
				existingScheme = protectionScheme;
				schemes.Add(protectionScheme);
			}

			protectedElements[protectedElement] = existingScheme;
		}
		/// <summary>
		/// Only the mapping is removed; the scheme stays in the list.
		/// </summary>
		public virtual bool RemoveProtectedElement(IProtectableElement protectedElement)
		{
			return protectedElements.Remove(protectedElement);
		}
		public virtual void ClearProtection()
		{
			protectedElements.Clear();
			schemes.Clear();
		}
		/// <summary>
		/// An element counts as protected only if it has a scheme and that scheme has a password
		/// set.
		/// </summary>
		public virtual bool IsProtected(IProtectableElement protectableElement)
		{
			CProtectionScheme protectionScheme;
			return protectedElements.TryGetValue(protectableElement, out protectionScheme) && !protectionScheme.IsEmpty;
		}
		public virtual IProtectableElement GetProtectableElement(Guid identifier)
		{
			foreach (KeyValuePair<IProtectableElement, CProtectionScheme> pair in protectedElements)
				if (pair.Key.Identifier == identifier)
					return pair.Key;
			return null;
		}
		/// <summary>
		/// No duplicate check is made, so the same scheme can be listed twice.
		/// </summary>
		public virtual void AddProtectionScheme(CProtectionScheme scheme)
		{
			schemes.Add(scheme);
		}
		/// <summary>
		/// Returns the live dictionary, so changes by the caller alter this manager;
		/// CloneProtectedElements returns a copy instead.
		/// </summary>
		public virtual Dictionary<IProtectableElement, CProtectionScheme> GetProtectedElements()
		{
			return protectedElements;
		}
		public virtual Dictionary<IProtectableElement, CProtectionScheme> CloneProtectedElements()
		{
			return new Dictionary<IProtectableElement, CProtectionScheme>(protectedElements);
		}
		public virtual List<CProtectionScheme> GetProtectionSchemes()
		{
			return schemes;
		}
		public virtual List<CProtectionScheme> CloneProtectionSchemes()
		{
			return new List<CProtectionScheme>(schemes);
		}
		#endregion IProtectionManager methods
	}

	/// <summary>
	/// A password is valid when it has at least 8 characters and no space character. Other
	/// whitespace such as tabs is not checked, so "abc defg" fails and "abcdefgh" passes.
	/// </summary>
	public class CPasswordValidation
	{
		public static bool IsValidPassword(string password)
		{
			// minimum length 8
			if (password == null || password.Length <= 7)
				return false;

			if (password.Contains(" "))
				return false;

			return true;
		}

	}
}
