using System.Collections.Generic;
using qualelia.View.Orbit;

namespace qualelia.View.Orbit
{
    public class ZoomInformation
    {
        /// <summary>
        /// PassOrbitZoomOperation
        /// </summary>
        internal static void PassOrbitZoomOperation(ZoomInformation zoomInfo, AxisZoom axisZoom)
        {
            if (zoomInfo is ZoomInformationNormalZoom)
            {
                return;
            }

            if (zoomInfo is ZoomInformationZoomOutOnce)
            {
                return;
            }

            if (zoomInfo is ZoomInformationZoomOutFull)
            {
                return;
            }

            if (zoomInfo is ZoomInformationPanning)
            {
                return;
            }

            // Only centered zooms are repeated on the receiving axis, always around the middle
            // (0.5) and without sending further notifications so no loop arises.
            if(zoomInfo is ZoomInformationCenter)
            {
                ZoomInformationCenter info = zoomInfo as ZoomInformationCenter;
                axisZoom.ZoomCurrentScale(0.5, info.FctZoom, false);
                return;
            }
        }
    }

    public class ZoomInformationNormalZoom : ZoomInformation
    {
        public double Min;
        public double Max;

        public ZoomInformationNormalZoom(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }

    public class ZoomInformationPanning : ZoomInformation
    {
        public double Min;
        public double Max;

        public ZoomInformationPanning(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }

    public class ZoomInformationZoomOutOnce : ZoomInformation
    {
    }

    public class ZoomInformationZoomOutFull : ZoomInformation
    {
    }

    public class ZoomInformationCenter : ZoomInformation
    {
        public double FctZoom;

        public ZoomInformationCenter(double fctZoom)
        {
            FctZoom = fctZoom;
        }
    }

	/// <summary>
	/// Base class for <see cref="AxisBase"/> and <see cref="AxisValue"/>.
	/// It manages the visualle scaling of the axis.
	/// </summary>
	internal abstract class AxisZoom : Axis
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public AxisZoom() : base()
		{
			zoomStack = new List<ScaleDouble>(2);
		}

		/// <summary>
		/// Regarde si on est en train de «zoomer».
		/// </summary>
		/// <returns></returns>
		public bool IsZoomed()
		{
			return (zoomStack.Count > 0);
		}

		/// <summary>
		/// Retourne l'échelle courante, i.e. avec le zoom effectif.
		/// </summary>
		/// <value></value>
		public override ScaleDouble CurrentScale
		{
			get
			{
                if (zoomStack.Count > 0)
                    return zoomStack[zoomStack.Count - 1];
                else
                    return Scale;
			}
		}

        private bool OrbitValueAxis
        {
            get { return this is AxisValue && (this as AxisValue).MainAxis; }
        }

        private bool OrbitBaseAxis
        {
            get { return this is AxisBase && (this as AxisBase).MainAxis; }
        }

        /// <summary>
        /// Only main axes forward zoom operations: value axes to AbManager, base axes to AcManager;
        /// other axes return null and notify nobody.
        /// </summary>
        public ZoomInformationHandler ZoomInformationHandler
        {
            get
            {
                if (this is AxisValue && (this as AxisValue).MainAxis)
                {
                    return Manager.AbManager.PassZoomOperation;
                }
                if (this is AxisBase && (this as AxisBase).MainAxis)
                {
                    return Manager.AcManager.PassZoomOperation;
                }

                return null;
            }
        }

        /// <summary>
        /// Decale l'échelle courante vers la gauche ou még la droite.
        /// </summary>
        /// <param name="pixFrom">Pixel d'origine sur cet axe.</param>
        /// <param name="pixTo">Pixel destination sur cet axe.</param>
        public bool PanCurrentScale(int pixFrom, int pixTo, bool sendZoomInformation = true)
		{
			// Panning moves the top scale in place and adds no stack entry, so undo returns to the
			// level before the last zoom, not before the pan.
			ScaleDouble scale = CurrentScale;
            
			if (scale.Pan(pixFrom, pixTo))
            {
                if (sendZoomInformation)
                {
                    var info = new ZoomInformationPanning(scale.Min, scale.Max);
                    if (ZoomInformationHandler != null)
                    {
                        ZoomInformationHandler(info);
                    }
                }

				return true; // changed				
			}
			else
			{
				return false; // not changed
			}
		}

		/// <summary>
		/// Applique un zoom à partir de l'échelle courante.
		/// </summary>
		/// <param name="pixFrom">Pixel d'origine sur cet axe.</param>
		/// <param name="pixTo">Pixel destination sur cet axe.</param>
		public void Zoom(int pixFrom, int pixTo, bool sendZoomInformation = true)
		{
			// Each zoom pushes a modified copy, so the previous level is kept for ZoomUndo.
			ScaleDouble scale = CurrentScale.Clone();
			scale.Zoom(pixFrom, pixTo);
			zoomStack.Add(scale);
            
            if (sendZoomInformation)
            {
                var info = new ZoomInformationNormalZoom(scale.Min, scale.Max);
                if (ZoomInformationHandler != null)
                {
                    ZoomInformationHandler(info);
                }
            }
		}

        /// <summary>
        /// Zooms the current scale around a specific point.
        /// </summary>
        /// <param name="fctZoomCenter">The fct zoom center.</param>
        /// <param name="fctZoom">The fct zoom.</param>
        /// <returns></returns>
        public bool ZoomCurrentScale(double fctZoomCenter, double fctZoom, bool sendZoomInformation = true)
        {
            // A centered zoom changes the current scale in place without adding to the stack; with
            // no zoom active that is the base Scale itself.
            if (CurrentScale.Zoom(fctZoomCenter, fctZoom))
            {
                if (sendZoomInformation)
                {
                    var info = new ZoomInformationCenter(fctZoom);
                    if (ZoomInformationHandler != null)
                    {
                        ZoomInformationHandler(info);
                    }
                }

                return true;
            }
            return false;
        }

		/// <summary>
		/// Applique un zoom à partir de l'échelle principale.
		/// </summary>
		/// <param name="pixFrom">Pixel d'origine sur cet axe.</param>
		/// <param name="pixTo">Pixel destination sur cet axe.</param>
		public void Zoom(int pixFrom, int pixTo)
		{
			ScaleDouble scale = CurrentScale.Clone(); // Scale is the currentscale
			scale.Zoom(pixFrom, pixTo);
			zoomStack.Add(scale);
		}

		/// <summary>
		/// Efface les éffets du dernier zoom. Si nous avons assez d'informations, il reprend automatique l'état précédent.
		/// </summary>
		public void ZoomUndo()
		{
			// Undo on an empty stack does nothing.
			if (zoomStack.Count > 0)
				zoomStack.RemoveAt(zoomStack.Count - 1);
		}

		/// <summary>
		/// Efface tout zoom, si nous avons assez d'informations, il reprend automatique l'état d'origine.
		/// </summary>
		public void ZoomClear()
		{
			zoomStack.Clear();
		}

		protected List<ScaleDouble> zoomStack;
	}
}
