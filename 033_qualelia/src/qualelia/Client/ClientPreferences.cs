/*
 * Keeps client-wide settings in static fields, read from the "Preferences\Client" profile section
 * by Load and written back under the same keys by Save. The static constructor runs Load, so
 * values are in place on first use. The two buffer-size properties also push their values into
 * HdBufferOptions, so every assignment, including the ones inside Load, updates those limits as
 * well.
 */
using System;
using qualelia.Client.View;
using qualelia.HD.Client.Interfaces;
using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia.Client
{
	internal class ClientPreferences
	{
		private static int channelBufferSize;
		private static int textChannelBufferSize;

		public static int MessageboxAutoCloseTime;
		public static bool AllowOnlyOneClient;
		public static SignalNameMode SignalNameDisplayMode;
		public static HdSignalNameOptions SignalNameOptions;
		public static ibabo ViewLicenseSource;
		public static string FloatingFormState;

		/// <summary>
		/// The last layout like it was in the viewer window. Is used to restore this setting when the user
		/// changes a service/"project" setting.
		/// </summary>
		public static string ForcedStartupLayout;

		/// <summary>
		/// Runs once before any static member is first touched, so callers never need to call Load
		/// themselves.
		/// </summary>
		static ClientPreferences()
		{
			Load();
		}

		public static int ChannelBufferSize
		{
			get
			{
				return channelBufferSize;
			}

			set
			{
				channelBufferSize = value;
				// The sample limit is five times the channel setting; the default 100000 gives
				// MaxBufferSamples 500000.
				HdBufferOptions.MaxBufferSamples = value * 5;
			}
		}

		public static int TextChannelBufferSize
		{
			get
			{
				return textChannelBufferSize;
			}

			set
			{
				textChannelBufferSize = value;
				// Unlike the channel buffer, the text limit takes the setting unscaled.
				HdBufferOptions.MaxBufferTextSamples = value;
			}
		}

		public static void Load()
		{
			MessageboxAutoCloseTime         = Profiler.ReadProfileInt ("Preferences\\Client", "MessageboxAutoCloseTime", 0);
			AllowOnlyOneClient    = Profiler.ReadProfileBool("Preferences\\Client", "AllowOnlyOneClient", false);
			// Clamped to 10000..100000000; a stored 500 becomes 10000. Assigning through the
			// property also updates HdBufferOptions.
			ChannelBufferSize  = Math.Max(10000, Math.Min(100000000, Profiler.ReadProfileInt("Preferences\\Client", "ChannelBufferSize", 100000)));
			// Clamped to 10..10000, with a default of 100 when the key is absent.
			TextChannelBufferSize = Math.Max(10, Math.Min(10000, Profiler.ReadProfileInt("Preferences\\Client", "TextChannelBufferSize", 100)));
			// Stored ints are cast straight to the enum types; the enums are written back as ints
			// in Save.
			SignalNameDisplayMode   = (SignalNameMode)Profiler.ReadProfileInt("Preferences\\Client", "SignalNameMode", 0);
			SignalNameOptions   = (HdSignalNameOptions)Profiler.ReadProfileInt("Preferences\\Client", "HdSignalNameOptions", 0);
			ViewLicenseSource    = (ibabo)Profiler.ReadProfileInt("Preferences\\Client", "ViewLicenseSource", 1);
			FloatingFormState   = Profiler.ReadProfileString("Preferences\\Client", "FloatingFormState", "");
			ForcedStartupLayout = Profiler.ReadProfileString("Preferences\\Client", "ForcedStartupLayout", "");
		}

		/// <summary>
		/// Buffer sizes written here are already clamped, so a Save followed by a Load gives back
		/// the same values.
		/// </summary>
		public static void Save()
		{
			Profiler.WriteProfileInt ("Preferences\\Client", "MessageboxAutoCloseTime", MessageboxAutoCloseTime);
			Profiler.WriteProfileBool("Preferences\\Client", "AllowOnlyOneClient", AllowOnlyOneClient);
			Profiler.WriteProfileInt ("Preferences\\Client", "ChannelBufferSize", ChannelBufferSize);
			Profiler.WriteProfileInt ("Preferences\\Client", "TextChannelBufferSize", TextChannelBufferSize);
			Profiler.WriteProfileInt ("Preferences\\Client", "SignalNameMode", (int)SignalNameDisplayMode);
			Profiler.WriteProfileInt ("Preferences\\Client", "HdSignalNameOptions", (int)SignalNameOptions);
			Profiler.WriteProfileInt ("Preferences\\Client", "ViewLicenseSource", (int)ViewLicenseSource);
			Profiler.WriteProfileString("Preferences\\Client", "FloatingFormState", FloatingFormState);
			Profiler.WriteProfileString("Preferences\\Client", "ForcedStartupLayout", ForcedStartupLayout);
		}
	}
}
