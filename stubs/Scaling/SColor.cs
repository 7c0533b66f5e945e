// Stand-in for the Scaling library's SColor: one pixel as four 0..1 float channels.
namespace Scaling
{
    public struct SColor
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public SColor(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }
}
