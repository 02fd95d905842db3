/*
 * Runs the tray's StatusContext against the registry. It checks auto-start toggling and the Exit
 * path, which unloads CStatusManager.Instance and ends the WinForms message loop. Each test sets
 * its own port and puts the previous one back.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

// the tray and the services share CStatusManager.Instance
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace qualelia.S7AnaProxy.Tests
{
    public class TrayTests
    {
        [Fact]
        public void TrayTogglesAutoStartAndExits()
        {
            // the Run key exists on Windows; Mono's registry has it once created
            Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run").Close();
            int port = RegistryHelper.GetPortNr();
            RegistryHelper.SetPortNr(9313);
            bool before = RegistryHelper.GetAutoStart();

            StatusContext context = new StatusContext(false, true);
            // This is read right after construction, so the test expects that creating the context
            // with these arguments flips auto-start.
            bool toggled = RegistryHelper.GetAutoStart() == !before;
            bool toggledBack = context.ToggleAutoStart() && RegistryHelper.GetAutoStart() == before;

            // the tray's Exit: the manager unloads on a worker, then the context ends
            bool exited = false;
            context.ThreadExit += delegate { exited = true; };
            context.ExitApplication();
            // Pumps messages for up to 200 × 50 ms, which is ten seconds, so that ThreadExit can
            // be raised.
            for (int i = 0; i < 200 && !exited; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }

            // The port is restored before the asserts, so a failing check cannot leave the test
            // port behind.
            RegistryHelper.SetPortNr(port);
            Assert.True(exited);
            Assert.True(toggled);
            Assert.True(toggledBack);
            Assert.Equal(ManagerStatus.Unloaded, CStatusManager.Instance.Status);
        }

        [Fact]
        public void ExitFromTheTrayEndsTheMessageLoop()
        {
            int port = RegistryHelper.GetPortNr();
            RegistryHelper.SetPortNr(9314);
            StatusContext context = new StatusContext(false, false);
            int ticks = 0;
            var timer = new Timer { Interval = 500 };
            timer.Tick += (s, e) =>
            {
                // The timer ticks every 500 ms on the loop's own thread. Tick 2 calls Exit, and
                // tick 20, ten seconds in, ends the loop anyway, so a broken Exit fails the assert
                // instead of hanging the test.
                if (++ticks == 2)
                    context.ExitApplication(); // the tray's Exit
                else if (ticks == 20)
                    Application.ExitThread();
            };
            timer.Start();
            Application.Run(context);
            timer.Dispose();
            RegistryHelper.SetPortNr(port);
            Assert.True(ticks < 20, "Exit did not end the tray's message loop");
        }
    }
}
