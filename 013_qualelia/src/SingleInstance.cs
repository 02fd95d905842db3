using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using qualelia.Utility.Win32;
using System.Security.AccessControl;
using System.Security.Principal;

 class SingleInstance
 {
  [DllImport("user32")]
  
  private static extern IntPtr FindWindow(string lpClassName,string lpWindowName);

  /// <summary>
  /// Returns false and holds the mutex when this is the first instance. Otherwise it signals the
  /// running instance's window and returns true.
  /// </summary>
  public static bool IsAlreadyRunning()
  {
   if (CreateMutex())
   {
    Application.ApplicationExit += new EventHandler(OnApplicationExit);
    return false;
   }

   IntPtr handle = FindWindow(null, "renleNixCloseForm");
   if (handle.ToInt32() != 0)
   {
    // Sends the custom message to the running instance's window, if it has one.
    WindowsAPI.SendMessage(handle, 32769 + 320, 0, 0);
   }
   return true;
  }

  public static bool WaitForClosing(int msTimeout)
  {
   if (mutex.WaitOne(msTimeout, false))
   {
    Application.ApplicationExit += new EventHandler(OnApplicationExit);
    return true;
   }
   else
    return false;
  }

  static Mutex mutex;
  private static bool CreateMutex()
  {
   try
   {
    // the mutex needs to allow all users to lock it
    // as we'll start it first from a non-admin account,
    // then from an Administrator account for the service control
    // so we need to let all users lock this to prevent the error:
    // "Access to the path 'Global\renleNix Mutex' is denied."
    MutexSecurity securityRules = new MutexSecurity();
    // The world SID gets synchronize and modify rights, so instances running as different users
    // can open and wait on the same mutex.
    securityRules.AddAccessRule(new MutexAccessRule(
     new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.Synchronize | MutexRights.Modify, 
     AccessControlType.Allow));
    
    bool createdNew;
    mutex = new Mutex(false, "renleNix Mutex", out createdNew, securityRules);
    // A zero timeout means an immediate try. Only the owner of the mutex is the running instance.
    return mutex.WaitOne(TimeSpan.Zero, false);
   }
   catch(Exception)
   {
    // this occurs on XP: access denied is unhandled exception
    // avoid crash here: return true -> can restart but not critical
    mutex = null;
    // When the mutex cannot be created, the process runs as the first instance without
    // single-instance protection.
    return true;
   }
  }
 
  /// <summary>
  /// Releases the mutex on exit, so a waiting "/force" instance can continue.
  /// </summary>
  static void OnApplicationExit(object sender, EventArgs e)
  {
   if (mutex != null)
   {
    mutex.ReleaseMutex();
    mutex.Close();
   }
  }
 }
