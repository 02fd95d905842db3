/*
 * Besides the element-to-scheme dictionary and the scheme list, keeps a list of all protectable
 * elements, protected or not. Adding a protected element also lists the element. Replace swaps one
 * element for another in both the list and the mapping. Scheme lookup by string compares exact
 * GUID text rather than parsing it.
 */
using System;
using System.Collections.Generic;

namespace cytaRio.Shared
{
	public class CombiProtectionManager : IProtectableElementsManager, IProtectionManager
	{
		public CombiProtectionManager()
		{
			elements = new List<IProtectableElement>();
			protectedElements = new Dictionary<IProtectableElement, CProtectionScheme>();
			schemes = new List<CProtectionScheme>();
		}

		private List<IProtectableElement> elements;
		private Dictionary<IProtectableElement, CProtectionScheme> protectedElements;
		private List<CProtectionScheme> schemes;

		public List<IProtectableElement> ProtectableElements
		{
			get { return elements; }
		}

		/// <summary>
		/// Returns the first element with exactly that name, or null.
		/// </summary>
		public IProtectableElement GetProtectableElement(string name)
		{
			if (elements == null) return null;
			return elements.Find(x => x.Name == name);
		}

		public void AddProtectableElement(IProtectableElement protectableElement)
		{
			elements.Add(protectableElement);
		}

		/// <summary>
		/// If a scheme with the same FullId is already listed, that instance replaces the passed
		/// one in the mapping; the element is appended to the element list if not yet there.
		/// </summary>
		public void AddProtectedElement(IProtectableElement protectableElement, CProtectionScheme protectionScheme)
		{
			CProtectionScheme existingScheme = this.GetProtectionScheme(protectionScheme.Identifier.FullId.ToString());

			if (existingScheme == null)
			{
				existingScheme = protectionScheme;
				schemes.Add(protectionScheme);
			}

			protectedElements[protectableElement] = existingScheme;

			if (!elements.Contains(protectableElement))
				elements.Add(protectableElement); 
		}

		public void AddProtectionScheme(CProtectionScheme scheme)
		{
			schemes.Add(scheme);
		}

		/// <summary>
		/// Only mappings and schemes are cleared; the element list is kept.
		/// </summary>
		public void ClearProtection()
		{
			protectedElements.Clear();
			schemes.Clear();
		}

		public Dictionary<IProtectableElement, CProtectionScheme> CloneProtectedElements()
		{
			return new Dictionary<IProtectableElement, CProtectionScheme>(protectedElements);
		}

		/// <summary>
		/// Searches the full element list, so unprotected elements are found too.
		/// </summary>
		public IProtectableElement GetProtectableElement(Guid identifier)
		{
			foreach (IProtectableElement protectableElement in elements)
				if (protectableElement.Identifier == identifier)
					return protectableElement;

			return null;
		}

		public Dictionary<IProtectableElement, CProtectionScheme> GetProtectedElements()
		{
			return protectedElements;
		}

		/// <summary>
		/// Compares against the default lowercase hyphenated GUID text, so an uppercase or braced
		/// GUID string finds nothing.
		/// </summary>
		public CProtectionScheme GetProtectionScheme(string schemeId)
		{
			foreach (CProtectionScheme protectionScheme in schemes)
				if (protectionScheme.Identifier.FullId.ToString() == schemeId)
					return protectionScheme;
			return null;
		}

		public CProtectionScheme GetProtectionScheme(IProtectableElement protectableElement)
		{
			CProtectionScheme protectionScheme = null;
			if (protectedElements.TryGetValue(protectableElement, out protectionScheme))
				return protectionScheme;
			return null;
		}

		public List<CProtectionScheme> GetProtectionSchemes()
		{
			return schemes;
		}

		public bool IsProtected(IProtectableElement protectableElement)
		{
			CProtectionScheme protectionScheme;
			return protectedElements.TryGetValue(protectableElement, out protectionScheme) && !protectionScheme.IsEmpty;
		}

		/// <summary>
		/// The element stays in the element list, and its scheme stays listed.
		/// </summary>
		public bool RemoveProtectedElement(IProtectableElement protectableElement)
		{
			return protectedElements.Remove(protectableElement);
		}

		/// <summary>
		/// Matches schemes by reference, so an equal but distinct scheme object does not count.
		/// </summary>
		public List<IProtectableElement> GetElementsWithScheme(CProtectionScheme scheme)
		{
			List<IProtectableElement> enabled = new List<IProtectableElement>();
			foreach (KeyValuePair<IProtectableElement, CProtectionScheme> pair in protectedElements)
				if (pair.Value == scheme)
					enabled.Add(pair.Key);
			return enabled;
		}

		/// <summary>
		/// The mapping moves to the new element only if the old one had a non-null scheme. The old
		/// element leaves the list, and the new one is appended at the end when not yet present, so
		/// its position may change.
		/// </summary>
		public void Replace(IProtectableElement oldElement, IProtectableElement newElement)
		{
			CProtectionScheme protectionScheme;
			if (protectedElements.TryGetValue(oldElement, out protectionScheme) && protectionScheme != null)
			{
				protectedElements.Remove(oldElement);
				protectedElements[newElement] = protectionScheme;
			}
			elements.Remove(oldElement);
			if (!elements.Contains(newElement))
				elements.Add(newElement);
		}
	}
}
