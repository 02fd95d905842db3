/*
 * Keeps a color list in a form that can be saved as settings: each color is paired with its
 * position in a ColorListItemSetting, next to one flag for intermediate colors. FromColorList
 * splits a ColorList's parallel Colors and Positions lists into item objects. ToColorList rebuilds
 * the two lists in the same item order. VisitAll hands the items and the flag to a Visitor by
 * name.
 */
using System.Collections.Generic;
using System.Linq;

using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.ViewObjects.Shape
{
	public class ColorListSetting : Settings
	{
		private bool useIntermediateColors;
		public bool UseIntermediateColors
		{
			get { return useIntermediateColors; }
			set { useIntermediateColors = value; }
		}

		private List<ColorListItemSetting> colorListItems = new List<ColorListItemSetting>();

		/// <summary>
		/// Starts from the contents of a freshly constructed ColorList.
		/// </summary>
		public ColorListSetting()
		{
			FromColorList(new ColorList());
		}
		
		public ColorListSetting(ColorList colorList)
		{
			FromColorList(colorList);
		}

		public ColorList ToColorList()
		{
			ColorList colorList = new ColorList();
			colorList.Colors = colorListItems.Select<ColorListItemSetting, int>(item => item.Color).ToList();
			colorList.Positions = colorListItems.Select(item => item.Position).ToList();
			colorList.UseIntermediateColors = useIntermediateColors;
			return colorList;
		}

		public void FromColorList(ColorList colorList)
		{
			// Clearing first means repeated calls replace the items instead of appending to them.
			colorListItems.Clear();
			// The loop runs over Colors.Count and reads Positions with the same index, so
			// Positions needs at least as many entries as Colors.
			for (int i = 0; i < colorList.Colors.Count; i++)
			{
				colorListItems.Add(new ColorListItemSetting(colorList.Positions[i], colorList.Colors[i]));
			}
			useIntermediateColors = colorList.UseIntermediateColors;
		}

		public override void VisitAll(Visitor visitor)
		{
			// The field is replaced by the list that VisitList returns.
			colorListItems = visitor.VisitList("ColorListItems", "ColorListItem", colorListItems);
			visitor.Visit("UseIntermediateColors", ref useIntermediateColors);
		}
	}

	public class ColorListItemSetting : Settings
	{
		private float position;
		public float Position
		{
			get { return position; }
			set { position = value; }
		}

		private int color;
		public int Color
		{
			get { return color; }
			set { color = value; }
		}

		public ColorListItemSetting()
		{
		}

		public ColorListItemSetting(float position, int color)
		{
			this.position = position;
			this.color = color;
		}

		public override void VisitAll(Visitor visitor)
		{
			visitor.Visit("Position", ref position);
			visitor.Visit("Color", ref color);
		}
	}
}
