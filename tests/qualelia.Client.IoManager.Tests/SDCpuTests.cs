/*
 * Drives the SIMADYN D/TDC validation dialog through one timer tick, with a stub provider and a
 * recording editor. The test checks which continue mode and which provider the dialog hands to the
 * editor's Okay.
 */
using System;
using System.Reflection;
using qualelia;
using qualelia.Client.IoManager;
using Xunit;

public class SDCpuTests
{
    // The SIMADYN D/TDC validation dialog: when the countdown has run out with errors, the dialog ends
    // with Disable if the server asks for auto-disable, with Abort otherwise.
    [Theory]
    [InlineData(true, ContinueModeEnum.Disable)]
    [InlineData(false, ContinueModeEnum.Abort)]
    public void ExpiredValidationWithErrorsEndsByTheAutoDisableSetting(bool autoDisable, ContinueModeEnum expected)
    {
        // Zero seconds remaining with AllOk false and GlobalError true puts the tick on the
        // expired-with-errors path.
        var provider = new Provider { Info = new CSDCRequestInfo { SecondsRemaining = 0, AllOk = false, GlobalError = true, AutoDisable = autoDisable } };
        using (var editor = new Editor())
        using (var dialog = new SDCpuDiagForm(true, provider, editor))
        {
            Assert.Equal("TDC validation", dialog.Text);
            // The private tick handler is invoked directly with a null sender, so no real timer
            // has to run.
            typeof(SDCpuDiagForm).GetMethod("timer1_Tick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, EventArgs.Empty });
            Assert.Equal(expected, editor.Mode);
            Assert.Same(provider, editor.Provider);
        }
    }

    class Provider : ISDCRequestInfoProvider
    {
        public CSDCRequestInfo Info;
        public CSDCRequestInfo GetInfo() { return Info; }
        public void Close(ContinueModeEnum continueMode) { }
    }

    class Editor : SDCpuEditorBase
    {
        /// <summary>
        /// This is nullable, so if the tick never calls Okay it stays null and the mode assertion
        /// fails.
        /// </summary>
        public ContinueModeEnum? Mode;
        public ISDCRequestInfoProvider Provider;
        public override void Okay(ContinueModeEnum mode, ISDCRequestInfoProvider provider) { Mode = mode; Provider = provider; }
    }
}
