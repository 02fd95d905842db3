using System;
using System.Text;
using System.Collections.Generic;

namespace cytaRio.Shared
{
    /// <summary>
    /// Collects the result and the error messages of a validation.
    /// </summary>
    public class Validation
    {
        /// <summary>
        /// Validation is ok
        /// </summary>
        public bool Valid = true;

        /// <summary>
        /// Constructor of Validation
        /// </summary>
		public Validation() {

		}

		/// <summary>
		/// Messages keep the order in which they were added.
		/// </summary>
		private readonly List<String> validationMessages = new List<string>();
		/// <summary>
		/// Add a validation error to the list of messages for this Validation.
		/// </summary>
		/// <param name="messageString">Error message</param>
		public void AddValidationMessage(String messageString) {
			// Any added message marks the validation invalid.
			Valid = false;
			validationMessages.Add(messageString);
		}

		/// <summary>
		/// Combines a list of the error messages by concatenating the strings
		/// </summary>
		/// <returns>Combined message</returns>
		public String GetAllMessages() {
			StringBuilder builder = new StringBuilder();
			foreach (String s in validationMessages) {
				// Each message gets a leading space, so a non-empty result starts with a space. No
				// messages gives an empty string.
				builder.Append(" " + s);
			}
			return builder.ToString();
		}

		/// <summary>
		/// Adds the Validation of another class to the Validation of this class
		/// </summary>
		/// <param name="other">Other validation to add</param>
		/// <param name="title">Title of the messages added</param>
		public void AddValidation(Validation other, String title)
		{
			if (other == null)
				return;
			// The title line heads the other's messages and is added only when it holds some; the
			// other's Valid flag is taken over below.
			if (other.validationMessages.Count > 0)
				AddValidationMessage(title + ":");
			validationMessages.AddRange(other.validationMessages);
			Valid = Valid && other.Valid;
		}
	}
}
