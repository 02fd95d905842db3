using System;
using qualelia.Client.View;
using qualelia.HD.Client.Interfaces;

namespace qualelia.View.GraphMan
{
	public partial class HdGraphManager
	{
		/// <summary>
		/// Commands of the HD time axis (from the zoom buttons or the master view) act on the own
		/// X axis; a time stamp command leaves real time and moves the axis reference there.
		/// </summary>
		public void ExecuteCommand(IViewCommand command)
		{
			HDTimeAxisCommand axisCommand = command as HDTimeAxisCommand;
			if (axisCommand != null)
			{
				switch (axisCommand.Command)
				{
					case HDTimeAxisCommandType.ZoomAuto:
					case HDTimeAxisCommandType.ZoomFitView:
					case HDTimeAxisCommandType.ApplyTimeSpanAccordingToZoomOfOtherManagers:
						AutoZoomXY();
						break;
					default:
						ExecuteMasterCommand(axisCommand, XAxis);
						break;
				}
				return;
			}

			// The time of a stamp command is where the view starts (the loader subtracts half the
			// span to centre its time); the scales keep the reference at the view's end.
			TimeStampCommand stamp = command as TimeStampCommand;
			if (stamp != null)
			{
				IZoomButtonAxis axis = XAxis as IZoomButtonAxis;
				ITimeScale scale = axis?.ZoomedTimeScale;
				if (scale == null)
					return;
				Realtime = false;
				HdLengthScale lengthScale = scale as HdLengthScale;
				if (lengthScale != null)
					lengthScale.SetReferenceLocalTime(this, stamp.Time, HdLengthAlign.Left);
				else
					scale.SetReferenceLocalTime(this, stamp.Time + XAxis.Range.Range);
				axis.ZoomedTimeScale = scale;
			}
		}
	}
}
