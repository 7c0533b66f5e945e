/*
 * Resizes Unity Color32 pixel arrays. Each pixel is converted to a float SColor, ScaleImage
 * resamples to the target size with linear, Lanczos or point filtering, and the result is
 * converted back. The three public scalers differ only in which ScaleImage method they call.
 */
using UnityEngine;
using Scaling;

public class ScaleUnityTexture
{
	public static Color32[] ScaleLinear(Color32[] _bytes, int _width, int _targetWidth, int _targetHeight)
	{
		SColor[] sourceColors = GetColors(_bytes);
		ScaleImage im = new ScaleImage(sourceColors, _width);
		sourceColors = im.ScaleLinear(_targetWidth, _targetHeight);
		return GetColors(sourceColors);
	}

	public static Color32[] ScaleLanczos(Color32[] _bytes, int _width, int _targetWidth, int _targetHeight)
	{
		SColor[] sourceColors = GetColors(_bytes);
		ScaleImage im = new ScaleImage(sourceColors, _width);
		sourceColors = im.ScaleLanczos(_targetWidth, _targetHeight);
		return GetColors(sourceColors);
	}

	public static Color32[] ScalePoint(Color32[] _bytes, int _width, int _targetWidth, int _targetHeight)
	{
		SColor[] sourceColors = GetColors(_bytes);
		ScaleImage im = new ScaleImage(sourceColors, _width);
		sourceColors = im.ScalePoint(_targetWidth, _targetHeight);
		return GetColors(sourceColors);
	}
		
	public static Color32[] GetColors(SColor[] _colors)
	{
		Color32[] bytes = new Color32[_colors.Length];
		for (int i = 0; i < _colors.Length; i++)
		{
			// Multiplies by 255 and truncates, so 0.5 becomes 127.5 and then 127.
			bytes[i] = new Color32((byte)(_colors[i].r*255), (byte)(_colors[i].g*255), (byte)(_colors[i].b*255), (byte)(_colors[i].a*255));
        }

        return bytes;
	}

	public static SColor[] GetColors(Color32[] _bytes)
	{
		SColor[] bytes = new SColor[_bytes.Length];
		for (int i = 0; i < _bytes.Length; i++)
		{
			// Divides by 255 to map each byte into 0..1, so 51 becomes 0.2.
			bytes[i] = new SColor(_bytes[i].r/255f, _bytes[i].g/255f, _bytes[i].b/255f, _bytes[i].a/255f);
        }

        return bytes;
	}

}
