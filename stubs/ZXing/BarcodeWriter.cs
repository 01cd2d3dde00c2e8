// Stand-in for ZXing's Unity binding (ZXing.BarcodeWriter writing Color32[]): the binding is served by no
// registry; the encoding itself is the served ZXing.Net's.
using UnityEngine;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing
{
    public class BarcodeWriter : BarcodeWriter<Color32[]>
    {
        public BarcodeWriter()
        {
            Renderer = new Color32Renderer();
        }
    }

    // Black for set modules, white otherwise; row 0 is the bottom row, as Texture2D.SetPixels32 takes it.
    public class Color32Renderer : IBarcodeRenderer<Color32[]>
    {
        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content)
        {
            return Render(matrix, format, content, null);
        }

        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            int width = matrix.Width, height = matrix.Height;
            Color32[] pixels = new Color32[width * height];
            Color32 black = new Color32(0, 0, 0, 255), white = new Color32(255, 255, 255, 255);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    pixels[(height - 1 - y) * width + x] = matrix[x, y] ? black : white;
                }
            }
            return pixels;
        }
    }
}
