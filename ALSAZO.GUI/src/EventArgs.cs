using System;
using System.Drawing;
using System.Windows.Forms;

using System.Drawing.Drawing2D;

namespace ALSAZO.GUI
{
    /// <summary>
    /// Event args for custom mouse events.
    /// Cancel = false, so that event handlers know if event was handled.
    /// </summary>
    public class GoogleUserControlMouseEventArgs
    {
        public MouseEventType _type;
        public MouseEventArgs _e;
        public bool Cancel;

        /// <summary>
        /// Cancel starts false; a handler sets it to true to tell the raiser the event was handled.
        /// </summary>
        public GoogleUserControlMouseEventArgs(MouseEventType type, MouseEventArgs e)
        {
            this._type = type;
            this._e = e;
            this.Cancel = false;
        }
    }

    /// <summary>
    /// Same as GoogleUserControlMouseEventArgs but creates 2 new mouse points
    /// to support zoom in/out graph.
    /// Other code, listening for events will need to use ModifiedLocation instead
    /// of Location in the embedded MouseEventArgs _e
    /// </summary>
    public class GoogleMouseEventArgs
    {
        #region [ Private data members ]
        /// <summary>
        /// Type of mouse event
        /// </summary>
        public MouseEventType _type;

        public MouseEventArgs _e;

        /// <summary>
        /// Matrix
        /// </summary>
        public Matrix matrix;

        /// <summary>
        /// Matrix inverted
        /// </summary>
        public Matrix invertedMatrix;

        /// <summary>
        /// Point in recalculated for zoomed posiotion
        /// </summary>
        public PointF ModifiedLocation;

        /// <summary>
        /// Cancel event
        /// </summary>
        public bool Cancel;
        #endregion

        /// <summary>
        /// Consructor
        /// </summary>
        /// <param name="type">Event tyoe</param>
        /// <param name="e">MouseEventArgs</param>
        /// <param name="modified">Matrix to calculate modified point location</param>
        public GoogleMouseEventArgs(MouseEventType type, MouseEventArgs e, Matrix modified)
        {
            this._type = type;
            this._e = e;
            this.matrix = modified;
            // Inverted on a clone so the caller's matrix stays as it was; Invert changes the
            // matrix in place.
            this.invertedMatrix = modified.Clone();
            this.invertedMatrix.Invert();

            PointF[] points = new PointF[1];
            points[0] = new PointF(e.X, e.Y);
            // Maps the control-space click back through the inverse of the zoom/pan matrix, e.g.
            // scale 2 and click at (100, 40) gives (50, 20) in graph space.
            this.invertedMatrix.TransformPoints(points);
            this.ModifiedLocation = points[0];
            this.Cancel = false;
        }
    }

    public class GooglePaintEventArgs
    {
        /// <summary>
        /// StandardPaintEventArgs
        /// </summary>
        public PaintEventArgs _e;

        /// <summary>
        /// If set to true will stop evnet queueing
        /// </summary>
        public bool StopUpdating;

        /// <summary>
        /// shouldStop is stored as StopUpdating; a true value asks the raiser to stop queueing
        /// further paint events.
        /// </summary>
        public GooglePaintEventArgs(PaintEventArgs e, bool shouldStop)
        {
            this._e = e;
            this.StopUpdating = shouldStop;
        }
    }

    public class SelectCursorEventArgs 
    {
        /// <summary>
        /// MouseEventArgs for MouseMove event
        /// </summary>
        public MouseEventArgs _e;

        /// <summary>
        /// Cursor to be assigned to the GoogleUserControl
        /// </summary>
        public Cursor Cursor;

        /// <summary>
        /// Modified matrix that handles zoom/pan calculations
        /// </summary>
        public Matrix ModifiedMatrix;

        /// <summary>
        /// Modified point location pased on zoom/pan position
        /// </summary>
        public PointF ModifiedLocation;

        public SelectCursorEventArgs(MouseEventArgs e, Matrix modified)
        {
            this._e = e;
            this.ModifiedMatrix = modified;
            // Same inversion as in GoogleMouseEventArgs, done on a local clone so ModifiedMatrix
            // itself is left untouched.
            Matrix invertedMatrix = modified.Clone();
            invertedMatrix.Invert();

            PointF[] points = new PointF[1];
            points[0] = new PointF(e.X, e.Y);
            invertedMatrix.TransformPoints(points);
            invertedMatrix.Dispose();
            this.ModifiedLocation = points[0];

            // Null means no cursor has been chosen; a handler assigns one for the control to show.
            this.Cursor = null;
        }
    }

    // Arguments of events whose raisers are not part of this library; nothing here reads them.
    public class ChartMouseEventArgs : EventArgs { }
    public class PolarChartMouseEventArgs : EventArgs { }
    public class BeforePaintEventArgs : EventArgs { }
    public class MatrixHeaderClickedEventArgs : EventArgs { }
    public class MatrixValueChangedEventArgs : EventArgs { }
    public class MatrixValueChangingEventArgs : EventArgs { }

    /// <summary>
    /// Chart properties handed to PolarLayer's paint handlers.
    /// </summary>
    public class PolarChartProperties { }

    /// <summary>
    /// Plain holder for a move animation; the constructor takes its values without any range
    /// checks.
    /// </summary>
    internal class MovingAnimationOptions
    {
        /// <summary>
        /// Animation Start Point
        /// </summary>
        public PointF From;

        /// <summary>
        /// Animation end point
        /// </summary>
        public PointF To;

        /// <summary>
        /// Position is constant during relocation
        /// </summary>
        public bool ConstantPosition;

        /// <summary>
        /// Relocation speed
        /// </summary>
        public float Speed;

        /// <summary>
        /// Scale the graph during animation
        /// </summary>
        public float Scale;

        /// <summary>
        /// Consructor
        /// </summary>
        public MovingAnimationOptions(PointF from, PointF to, bool constPosition, float speed, float scale)
        {
            this.From = from;
            this.To = to;
            this.ConstantPosition = constPosition;
            this.Scale = scale;
            this.Speed = speed;
        }

    }
}
