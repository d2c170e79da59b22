/*
 * Converts points between two coordinate spaces through a GDI+ Matrix: the PointFrom and
 * PointFFrom methods apply the held matrix, and the To methods apply its inverse, which is built
 * on first use and then cached. Methods that return Point round each coordinate to the nearest
 * integer.
 */
using System;

using System.Drawing.Drawing2D;
using System.Drawing;

namespace ALSAZO.GUI.HelperClasses
{
    public class MatrixWithCalculation
    {
        public Matrix _requiredMatrix;
        private Matrix _invertedMatrix;

        public MatrixWithCalculation()
        {
            this._requiredMatrix = new Matrix();
            this._invertedMatrix = null;
        }

        public MatrixWithCalculation(Matrix m)
        {
            this._requiredMatrix = m;
            this._invertedMatrix = null;
        }

        public Matrix InvertedMatrix
        {
            get
            {
                if (this._invertedMatrix == null)
                {
                    // Clones before inverting so the held matrix keeps its own values; the inverse
                    // is computed once and is not rebuilt if the held matrix changes later.
                    this._invertedMatrix = this._requiredMatrix.Clone();
                    this._invertedMatrix.Invert();
                }

                return this._invertedMatrix;
            }
        }

        public Point PointFromPointF(PointF pointIn)
        {
            PointF[] points = new PointF[1];
            points[0] = pointIn;
            this._requiredMatrix.TransformPoints(points);

            // Math.Round rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
            return new Point((int)Math.Round(points[0].X), (int)Math.Round(points[0].Y));
        }

        public PointF PointFFromPoint(Point pointIn)
        {
            PointF[] points = new PointF[1];
            points[0] = pointIn;
            this._requiredMatrix.TransformPoints(points);
            return points[0];
        }

        public Point ToPointFromPointF(PointF pointIn)
        {
            PointF[] points = new PointF[1];
            points[0] = pointIn;
            InvertedMatrix.TransformPoints(points);
            return new Point((int)Math.Round(points[0].X), (int)Math.Round(points[0].Y));
        }

        public PointF ToPointFFromPoint(Point pointIn)
        {
            PointF[] points = new PointF[1];
            points[0] = pointIn;
            InvertedMatrix.TransformPoints(points);
            return points[0];
        }
    }
}
