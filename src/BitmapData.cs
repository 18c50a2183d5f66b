/*
 * Wraps a flat pixel array with its size and reads single pixels by coordinate, clamping
 * out-of-range coordinates to the nearest edge.
 */
using UnityEngine;

public class BitmapData
{
	private global::UnityEngine.Color[] pixels;

	public int height;
	
	public int width;
	
	public BitmapData(global::UnityEngine.Color[] _pixels, int _width, int _height)
	{
		this.height = _height;
		this.width = _width;
		this.pixels = _pixels;
	}
	
	public BitmapData(global::UnityEngine.Texture2D texture)
	{
		this.height = texture.height;
		this.width = texture.width;
		this.pixels = texture.GetPixels();
	}
	
	public global::UnityEngine.Color getPixelColor(int x, int y)
	{
		if (x >= width)
		{
			x = width-1;
		}
		if (y >= height)
		{
			y = height-1;
		}
		if (x < 0)
		{
			x = 0;
		}
		if (y < 0)
		{
			y = 0;
		}
	
		// Row-major lookup: in a 4 by 3 image, (5, -1) clamps to (3, 0) and reads index 3.
		return pixels[y * width + x];
	}
}
