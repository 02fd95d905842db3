/*
 * Declares SetupAPI interop pieces: a device-removal parameter struct with an 8-byte-packed
 * layout, filled by copying from the architecture-independent struct, plus error codes and limits
 * compared against native call results.
 */
namespace SetupApiWrapper {
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Pack = 8 fixes the field alignment the marshaller uses for this layout.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 8)]
  internal struct SP_REMOVEDEVICE_PARAMS_X64 {
    public SP_CLASSINSTALL_HEADER_X64 ClassInstallHeader;
    public DiRemovedeviceFlags Scope; // DWORD
    public uint HwProfile; // DWORD
    /// Initializes a new instance of the SP_REMOVEDEVICE_PARAMS_X64 struct.
    public SP_REMOVEDEVICE_PARAMS_X64(SP_REMOVEDEVICE_PARAMS archIndep) {
      // The header is converted through its own X64 constructor rather than assigned, because its
      // type differs from the source header's type.
      ClassInstallHeader = new SP_CLASSINSTALL_HEADER_X64(archIndep.ClassInstallHeader);
      Scope = archIndep.Scope;
      HwProfile = archIndep.HwProfile;
    }
  }

  public class SetupAPIConstants {
    public const int SPDRP_CLASSGUID = 0x00000008;
    public const int ERROR_INVALID_DATA = 13; /// Native API error.
    public const int MAX_DEVICE_ID_LEN = 200;
    /// <summary>
    /// A handle equal to IntPtr(-1) is the usual failure value from handle-returning native calls.
    /// </summary>
    public static readonly IntPtr INVALID_HANDLE = new IntPtr(-1);
    public const UInt32 ERROR_NO_SUCH_DEVINST = 0xE000020B; /// Native API error.
    public const UInt32 ERROR_ERROR_NO_MORE_ITEMS = 259; /// Native API error.
    public const UInt32 ERROR_TIMEOUT = 0x000005B4; /// Native API error.
    /// <summary>
    /// ERROR_SEVERITY_ERROR OR APPLICATION_ERROR_MASK gives 0xC0000000 | 0x20000000 = 0xE0000000,
    /// the prefix of ERROR_NO_SUCH_DEVINST and the INF error codes.
    /// </summary>
    private const UInt32 APPLICATION_ERROR_MASK = 0x20000000;
    private const UInt32 ERROR_SEVERITY_SUCCESS = 0x00000000;
    private const UInt32 ERROR_SEVERITY_INFORMATIONAL = 0x40000000;
    private const UInt32 ERROR_SEVERITY_WARNING = 0x80000000;
    private const UInt32 ERROR_SEVERITY_ERROR = 0xC0000000;
    public const int ERROR_INSUFFICIENT_BUFFER = 122;
    public const UInt32 ERROR_NOT_AN_INSTALLED_OEM_INF = 0xE000023C; /// Native API error.
    public const UInt32 ERROR_INF_IN_USE_BY_DEVICES = 0xE000023D; /// Native API error.
  }
}
