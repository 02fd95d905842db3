/*
 * Carries the dragged slave, its view and its old and new positions through a drag-and-drop.
 */
using System.Windows.Forms;

namespace qualelia.View.FFT
{
	public class ChangeSlavePositionDragObject
	{
		public ChangeSlavePositionDragObject()
		{
			OldPostion = -1;
			CurrentPostion = -1;
		}
		public Control FFTView;
		public SlaveManagerBase SourceSlave;
		public int OldPostion;
		public int CurrentPostion;
	}
}
