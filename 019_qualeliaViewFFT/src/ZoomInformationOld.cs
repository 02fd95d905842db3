/*
 * Data-free zoom notifications whose subtype alone tells the kind of change.
 */
using System.Windows.Forms;

namespace qualelia.View.FFT
{
  public class ZoomInformation
  {
  }

  public class ZoomInformationZoomOutOnce : ZoomInformation
  {
  }

  public class ZoomInformationZoomOutFull : ZoomInformation
  {
  }

  public class ZoomInformationAutoScale : ZoomInformation
  {
  }
}
