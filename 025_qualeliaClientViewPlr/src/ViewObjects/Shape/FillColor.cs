/*
 * Describes a fill as a GDI+ ColorBlend plus a GradientDirection. A blend with exactly one color
 * counts as solid, and a blend with more counts as a gradient. SolidColor and FillColorType
 * replace the whole blend rather than editing it in place. VisitAll stores the blend and the
 * direction. Equals, GetHashCode and Clone work on the color and position values, not on array
 * identity.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.ViewObjects.Shape
{
	public class FillColor : Settings
	{
		/// <summary>
		/// The default is solid black: one color at position 0.
		/// </summary>
		private ColorBlend colorBlend = new ColorBlend() { Colors = new Color[] { Color.Black }, Positions = new float[] { 0 } };
		public ColorBlend ColorBlend
		{
			get { return colorBlend; }
			set { colorBlend = value; }
		}

		public Color SolidColor
		{
			get { return colorBlend.Colors[0]; }
			// Setting a solid color drops every gradient stop; the getter returns the first color
			// even for a gradient.
			set { ColorBlend = new ColorBlend() { Colors = new[] { value }, Positions = new float[] { 0 } }; }
		}

		public FillColorType FillColorType
		{
			get { return ColorBlend.Colors.Length == 1 ? FillColorType.Solid : FillColorType.Gradient; }
			set
			{
				// Switching to Solid keeps only the first color. Switching to Gradient copies the
				// current color to positions 0 and 1, so the new gradient starts flat. Setting the
				// type the blend already has leaves it unchanged.
				if (ColorBlend.Colors.Length != 1 && value == FillColorType.Solid)
				{
					ColorBlend = new ColorBlend(1) { Colors = new[] { SolidColor }, Positions = new float[] { 0 } };
				}
				if (ColorBlend.Colors.Length == 1 && value == FillColorType.Gradient)
				{
					ColorBlend = new ColorBlend(1) { Colors = new[] { SolidColor, SolidColor }, Positions = new float[] { 0f, 1f } };
				}
			}
		}

		public GradientDirection GradientDirection { get; set; }

		public override void VisitAll(Visitor visitor)
		{
			visitor.Visit("ColorBlend", ref colorBlend);
			GradientDirection = (GradientDirection)visitor.VisitEnum("GradientDirection", GradientDirection, typeof(GradientDirection));
		}

		public override bool Equals(object obj)
		{
			var fillColor = obj as FillColor;
			if (fillColor == null)
			{
				return false;
			}
			if (fillColor.GradientDirection != this.GradientDirection)
			{
				return false;
			}
			if (fillColor.ColorBlend.Colors.Length != this.ColorBlend.Colors.Length)
			{
				return false;
			}
			if (fillColor.ColorBlend.Positions.Length != this.ColorBlend.Positions.Length)
			{
				return false;
			}
			// Positions is indexed by the color index, which relies on the two length checks
			// above.
			for (int i = 0; i < this.ColorBlend.Colors.Length; i++)
			{
				if (this.ColorBlend.Colors[i] != fillColor.ColorBlend.Colors[i])
				{
					return false;
				}
				if (this.ColorBlend.Positions[i] != fillColor.ColorBlend.Positions[i])
				{
					return false;
				}
			}
			return true;
		}

		public override int GetHashCode()
		{
			// The hash starts at 13 for Horizontal and at 1 otherwise, then multiplies in each
			// position and color.
			var hashCode = GradientDirection == GradientDirection.Horizontal ? 13 : 1;
			for (int i = 0; i < this.ColorBlend.Colors.Length; i++)
			{
				hashCode *= 1337 + this.colorBlend.Positions[i].GetHashCode();
				hashCode *= 1337 + this.colorBlend.Colors[i].GetHashCode();
			}
			return hashCode;
		}

		public override string ToString()
		{
			return "FillColor: " + string.Join(", ", this.colorBlend.Colors);
		}

		public FillColor Clone()
		{
			// ToArray copies both arrays, so changing the clone's blend does not touch this one.
			return new FillColor()
			{
				GradientDirection = this.GradientDirection,
				colorBlend = new ColorBlend()
				{
					Colors = ColorBlend.Colors.ToArray(),
					Positions = ColorBlend.Positions.ToArray()
				}
			};
		}
	}
}
