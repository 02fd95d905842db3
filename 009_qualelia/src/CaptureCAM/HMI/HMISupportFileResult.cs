using System;
using System.Reflection;

namespace qualelia.CaptureCAM.HMI
{
	/**
	 * <summary>Support file generation result</summary>
	 */
	[Serializable]
	[Obfuscation]
	public class HMISupportFileResult
	{
		/** <summary>Support file status</summary>
		 * <see cref="HMISupportFileStatus"/>
		 */
		public int status;

		/**
		 * <summary>Support file path/filename</summary>
		 */
		public string File;

		/**
		 * <summary>Error message in case an error occurred</summary>
		 */
		public string ErrorMessage;

		/**
		 * <summary>Constructor</summary>
		 * Initializes status as Error, File and ErrorMessage as empty strings
		 */
		public HMISupportFileResult()
		{
			Status = HMISupportFileStatus.Error;
			File = string.Empty;
			ErrorMessage = string.Empty;
		}

		public HMISupportFileStatus Status
		{
			get { return (HMISupportFileStatus) this.status; }
			set { this.status = (int) value; }
		}
	}
}
