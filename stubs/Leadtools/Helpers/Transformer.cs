// Stands in for Leadtools.Helpers' Transformer: converts points between image (logical) and screen (physical) coordinates.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Leadtools.Helpers
{
    public class Transformer
    {
        private readonly Matrix _transform;

        /// <summary>
        /// The transform maps logical points to physical ones.
        /// </summary>
        public Transformer(Matrix transform)
        {
            _transform = transform;
        }

        public PointF PointToPhysical(PointF point)
        {
            PointF[] points = { point };
            _transform.TransformPoints(points);
            return points[0];
        }

        public PointF PointToLogical(PointF point)
        {
            using (Matrix inverse = _transform.Clone())
            {
                inverse.Invert();
                PointF[] points = { point };
                inverse.TransformPoints(points);
                return points[0];
            }
        }
    }
}
