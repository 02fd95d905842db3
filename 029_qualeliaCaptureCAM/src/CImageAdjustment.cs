/*
 * Groups four image adjustment properties (brightness, contrast, hue and saturation). Each holds a
 * float Value that starts at 0 and is only stored by its setter. The constructor arguments, a
 * property code and a graph pointer, are not kept by the property.
 */
using System;


namespace qualelia.CaptureCAM
{
	public class CImageAdjustmentProperty
	{
		public unsafe CImageAdjustmentProperty(Int32 dwProperty, void* pGraph)
		{
			fNominalValue = 0;
		}

		public float Value
		{
			get { return fNominalValue; }
			set { fNominalValue = value; }
		}
     
		public event EventHandler ValueChanged;

		private float fNominalValue;
	}

	public class CImageAdjustment
	{
		public CImageAdjustmentProperty Brightness;
		public CImageAdjustmentProperty Contrast;
		public CImageAdjustmentProperty Hue;
		public CImageAdjustmentProperty Saturation;
    

		public unsafe CImageAdjustment(CCPlayer player, void* pGraph)
		{ 
			// Each property gets a distinct power of two: 1, 2, 4 and 8.
			Brightness = new CImageAdjustmentProperty(1, pGraph);
			Contrast = new CImageAdjustmentProperty(2, pGraph);
			Hue = new CImageAdjustmentProperty(4, pGraph);
			Saturation = new CImageAdjustmentProperty(8, pGraph);
		}

		public void InitializeRanges()
		{ }

	}
}
