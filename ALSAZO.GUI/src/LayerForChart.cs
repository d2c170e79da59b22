using System;
using System.ComponentModel;
using ALSAZO.GUI.HelperClasses;
using System.Drawing;

namespace ALSAZO.GUI
{
    /// <summary>
    /// Events for drawing on Layers
    /// </summary>
    public delegate void LayerPaintEventHandler(object sender, LayerPaintEventArgs e);
    
    /// <summary>
    /// Determines, if Translation to the middle of heightmap is included in X and Z.
    /// </summary>
    public enum LayerType { Independent, XZDependent }    
    /// <summary>
    /// Component for handling layers for a chart.
    /// </summary>
    [DefaultEvent("LayerPaint")]
    [Serializable]
    public class LayerForChart : Component
    {
        /// <summary>
        /// Defaults to true; only a false value is written by the designer, see
        /// ShouldSerializeVisible.
        /// </summary>
        bool visible;
        IContainer parent;
        /// <summary>
        /// Defaults to Independent; only other values are serialized, see ShouldSerializeLayerType.
        /// </summary>
        LayerType layerType;

        /// <summary>
        /// Event to signal the Chart to paint new
        /// </summary>
        public event LayerPaintEventHandler LayerPaint
        {
            // Explicit accessors keep the delegate in a private field so Paint can check it for
            // null before raising.
            add
            {
                layerPaint += value;
            }
            remove
            {
                layerPaint -= value;
            }
        }

        LayerPaintEventHandler layerPaint;
        private System.ComponentModel.IContainer components;

        public LayerForChart()
        {
            this.visible = true;
            this.layerType = LayerType.Independent;
            InitializeComponent();
        }

        /// <summary>
        /// The layer registers itself with the container and remembers it, so the container
        /// disposes it together with its siblings.
        /// </summary>
        public LayerForChart(IContainer container)
            : this()
        {
            container.Add(this);
            this.parent = container;
        }

        /// <summary>
        /// Determines if this layer should be drawn.
        /// </summary>
        [Description("Bestimmt, ob der Layer gezeichnet wird oder nicht")]
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                if (visible != value)
                {
                    this.visible = value;
                }
            }
        }

        /// <summary>
        /// Designer hook: the property is written to generated code only when it differs from the
        /// default true.
        /// </summary>
        private bool ShouldSerializeVisible()
        {
            return !visible;
        }

        private void ResetVisible()
        {
            Visible = true;
        }

        /// <summary>
        /// Determines, Determines a general transformation and clipping for the Graphics object, that is passed to LayerPaint.
        /// </summary>
        [Description("Bestimmt die Transformation und das Clipping für das übergebene Graphics-Object in LayerPaint.")]
        public LayerType LayerType
        {
            get
            {
                return layerType;
            }
            set
            {
                if (layerType != value)
                {
                    this.layerType = value;
                }
            }
        }

        /// <summary>
        /// Designer hook: only a LayerType other than Independent is written to generated code.
        /// </summary>
        private bool ShouldSerializeLayerType()
        {
            return !(layerType == LayerType.Independent);
        }

        private void ResetLayerType()
        {
            LayerType = LayerType.Independent;
        }

        /// <summary>
        /// Signals the Chart to draw
        /// </summary>
        /// <param name="args"></param>
        public void Paint(LayerPaintEventArgs args)
        {
            // A hidden layer raises nothing, so its handlers never see the Graphics object.
            if (visible)
            {
                if (layerPaint != null) layerPaint(this, args);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf
        /// nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
    /// <summary>
    /// Argument for LayerPaint event
    /// </summary>
    public class LayerPaintEventArgs : EventArgs
    {
        /// <summary>
        /// Graphics object for drawing scale
        /// </summary>
        public Graphics g;
        /// <summary>
        /// Rectangle to be drawn
        /// </summary>
        public Rectangle clipRect;
        /// <summary>
        /// Transformation for 3D-Points to scaled range (-1,-1,-1) x (1,1,1)
        /// </summary>
        public MatrixWithCalculation transformMatrix;
        /// <summary>
        /// Transformation to projection area (x = [-1,1], y = [-1,1], z = [0,1])
        /// </summary>
        public MatrixWithCalculation projectionMatrix;

        /// <summary>
        /// Fields are stored as given; the handler draws on g within clipRect using both matrices.
        /// </summary>
        public LayerPaintEventArgs( Rectangle clipRect, Graphics g, MatrixWithCalculation transMatrix, MatrixWithCalculation projMatrix)
        {
            this.clipRect = clipRect;
            this.g = g;
            this.transformMatrix = transMatrix;
            this.projectionMatrix = projMatrix;
        }
    }
}
