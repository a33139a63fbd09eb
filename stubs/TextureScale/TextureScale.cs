// Stand-in for the TextureScale utility: resizes a texture's pixels with bilinear filtering.
using UnityEngine;

public class TextureScale
{
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
	{
		int width = tex.width;
		int height = tex.height;
		Color[] src = tex.GetPixels();
		Color[] dst = new Color[newWidth * newHeight];

		if (width > 0 && height > 0)
		{
			for (int y = 0; y < newHeight; y++)
			{
				// Pixel centres map onto pixel centres, clamped at the edges.
				float sy = Mathf.Clamp((y + 0.5f) * height / newHeight - 0.5f, 0f, height - 1);
				int y0 = Mathf.FloorToInt(sy);
				int y1 = Mathf.Min(y0 + 1, height - 1);
				float fy = sy - y0;
				for (int x = 0; x < newWidth; x++)
				{
					float sx = Mathf.Clamp((x + 0.5f) * width / newWidth - 0.5f, 0f, width - 1);
					int x0 = Mathf.FloorToInt(sx);
					int x1 = Mathf.Min(x0 + 1, width - 1);
					float fx = sx - x0;

					Color bottom = Color.Lerp(src[y0 * width + x0], src[y0 * width + x1], fx);
					Color top = Color.Lerp(src[y1 * width + x0], src[y1 * width + x1], fx);
					dst[y * newWidth + x] = Color.Lerp(bottom, top, fy);
				}
			}
		}

		tex.Resize(newWidth, newHeight);
		tex.SetPixels(dst);
		tex.Apply();
	}
}
