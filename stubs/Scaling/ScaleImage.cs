// Stand-in for the Scaling library's ScaleImage: resamples an SColor image to a new size.
// The resampling itself is done by SixLabors.ImageSharp (Triangle for linear, Lanczos3, NearestNeighbor).
// Pixels are a flat array, row after row, each row `width` long. The row order is kept as it comes:
// row 0 of the input stays row 0 of the output (a caller that passes Unity's GetPixels order,
// bottom row first, gets the same order back).
using System;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;
using SixLabors.ImageSharp.Processing.Processors.Transforms;

namespace Scaling
{
    public class ScaleImage
    {
        private readonly SColor[] _pixels;
        private readonly int _width;
        private readonly int _height;

        public ScaleImage(SColor[] pixels, int width)
        {
            if (pixels == null)
            {
                throw new ArgumentNullException("pixels");
            }
            if (width <= 0 || pixels.Length % width != 0)
            {
                throw new ArgumentException("The pixel count " + pixels.Length + " is not a whole number of rows of width " + width + ".");
            }
            _pixels = pixels;
            _width = width;
            _height = pixels.Length / width;
        }

        public SColor[] ScaleLinear(int width, int height)
        {
            return Scale(width, height, KnownResamplers.Triangle);
        }

        public SColor[] ScaleLanczos(int width, int height)
        {
            return Scale(width, height, KnownResamplers.Lanczos3);
        }

        public SColor[] ScalePoint(int width, int height)
        {
            return Scale(width, height, KnownResamplers.NearestNeighbor);
        }

        private SColor[] Scale(int width, int height, IResampler sampler)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException("The target size must be positive: " + width + "x" + height + ".");
            }
            using (Image<RgbaVector> image = new Image<RgbaVector>(_width, _height))
            {
                for (int y = 0; y < _height; y++)
                {
                    for (int x = 0; x < _width; x++)
                    {
                        SColor c = _pixels[y * _width + x];
                        image[x, y] = new RgbaVector(c.r, c.g, c.b, c.a);
                    }
                }

                image.Mutate(context => context.Resize(width, height, sampler));

                SColor[] result = new SColor[width * height];
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        RgbaVector p = image[x, y];
                        result[y * width + x] = new SColor(Clamp01(p.R), Clamp01(p.G), Clamp01(p.B), Clamp01(p.A));
                    }
                }
                return result;
            }
        }

        // Lanczos overshoots at sharp edges; the channels stay in 0..1 as SColor expects.
        private static float Clamp01(float value)
        {
            if (value < 0f)
            {
                return 0f;
            }
            if (value > 1f)
            {
                return 1f;
            }
            return value;
        }
    }
}
