/*
 * Pairs a numeric value with an image in one mutable holder object.
 */
using System.Drawing;

public class ValueImage
{
    public double Value;
    public Image Image;

    public ValueImage(double value, Image image)
    {
        Value = value;
        Image = image;
    }
}
