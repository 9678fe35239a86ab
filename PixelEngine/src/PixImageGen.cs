/*
 * Builds placeholder images in code. Each method fills a row-major Color array, where pixel (x, y)
 * sits at index x + y * width, through SetTexturePixel, then wraps it with PixImage.FromColorData
 * using the same width and height. GetPixelatedImage instead reads an existing image's data with
 * GetTexturePixel and writes a smaller array. The array passed to the helpers must hold width *
 * height colours for the coordinates to line up.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
    /// <summary>
    /// Generates standard shaped images (colors or geometric shapes)
    /// that can then be used by various objects for placeholder purposes.
    /// </summary>
    public class PixImageGen
    {
        public static PixImage CreateSinglePixelImage(Color color)
        { 
            Color[] colorData = new Color[1];
            SetTexturePixel(ref colorData, 1, 0, 0, color);
            return PixImage.FromColorData(colorData, 1, 1);
        }

        /// <summary>
        /// A pixel is outline when it lies on the first or last column or row, so a width or height
        /// of 1 or 2 leaves no fill at all.
        /// </summary>
        public static PixImage CreateRectangleImage(int width, int height, Color outlineColor, Color fillColor)
        {
            Color[] colorData = new Color[width * height];

            for (int x = 0; x < width  ; ++x)
            {
                for (int y = 0; y < height ; ++y)
                {
                    if (x == 0 || x == width - 1 || y == 0 || y == height - 1)
                    {
                        SetTexturePixel(ref colorData, width, x, y, outlineColor);
                    }
                    else
                    {
                        SetTexturePixel(ref colorData, width, x, y, fillColor);
                    }
                }
            }

            return PixImage.FromColorData(colorData, width, height);
        }

        /// <summary>
        /// gridSize is the side of one square cell in pixels, and gridWidth and gridHeight count
        /// cells, so gridSize 2 with 3 by 2 cells gives a 6 by 4 image.
        /// </summary>
        public static PixImage CreateGridImage(int gridSize, int gridWidth, int gridHeight, Color color1, Color color2)
        {
            int width = gridWidth * gridSize, height = gridHeight * gridSize;

            Color[] colorData = new Color[width * height];

            for (int x1 = 0; x1 < gridWidth; ++x1)
            {
                for (int y1 = 0; y1 < gridHeight; ++y1)
                {
                    // Cells whose column plus row is even get color1, so the top-left cell is
                    // color1 and its right neighbour (1, 0) is color2.
                    bool toggle = (x1 + y1) % 2 == 0;
                    for (int x2 = 0; x2 < gridSize; ++x2)
                    {
                        for (int y2 = 0; y2 < gridSize; ++y2)
                        {
                            if (toggle)
                            {
                                SetTexturePixel(ref colorData, width,
                                    x1 * gridSize + x2, y1 * gridSize + y2, color1);
                            }
                            else
                            {
                                SetTexturePixel(ref colorData, width,
                                    x1 * gridSize + x2, y1 * gridSize + y2, color2);
                            }
                        }
                    }
                }
            }

            return PixImage.FromColorData(colorData, width, height);
        }

        /// <summary>
        /// Each output pixel copies the top-left pixel of its decimationFactor block, and any
        /// remainder is dropped. A 10 by 7 image with factor 3 becomes 3 by 2, and new pixel (1, 1)
        /// copies source pixel (3, 3).
        /// </summary>
        public static PixImage GetPixelatedImage(PixImage sourceImage, int decimationFactor)
        {
            Color[] colorData = sourceImage.GetData();

            int width = sourceImage.Width / decimationFactor;
            int height = sourceImage.Height / decimationFactor;

            Color[] newColorData = new Color[width * height];

            for (int x = 0; x < width; ++x)
            {
                for (int y = 0; y < height; ++y)
                {
                    SetTexturePixel(ref newColorData, width,
                        x, y, GetTexturePixel(ref colorData,
                        sourceImage.Width, x * decimationFactor, y * decimationFactor));
                }
            }

            return PixImage.FromColorData(newColorData, width, height);
        }

        /// <summary>
        /// width is the image's width, the row stride of data.
        /// </summary>
        public static void SetTexturePixel(ref Color[] data, int width, int x, int y, Color color)
        {
            data[x + y * width] = color;
        }

        public static Color GetTexturePixel(ref Color[] data, int width, int x, int y)
        {
            return data[x + y * width];
        }
    }
}
