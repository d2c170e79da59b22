using System;
using System.Drawing;
using System.ComponentModel;


namespace ALSAZO.GUI
{
	/// <summary>
	/// Arguments of the PaintEvent
	/// </summary>
	public class PolarLayerPaintEventArgs : EventArgs
	{
		/// <summary>
		/// Constructor, sets values
		/// </summary>
		/// <param name="g">Graphics object in which drawing occures</param>
		/// <param name="CP">Chart properties</param>
		public PolarLayerPaintEventArgs(Graphics g, PolarChartProperties CP)
		{
			this.g = g;
			this.CP = CP;
		}
		/// <summary>
		/// The graphics object for Drawing
		/// </summary>
		public System.Drawing.Graphics g;
		/// <summary>
		/// Chart object properties
		/// </summary>
		public PolarChartProperties CP;
	}

	/// <summary>
	/// Layer for <see cref="ALSAZO.GUI.PolarChart"/>. Every layer represents a new <see cref="LayerPaint"/> in a graphics object.
	/// </summary>
	[Serializable, DefaultEvent("LayerPaint")]
	public class PolarLayer : System.ComponentModel.Component
	{
		private bool visible;
		private PolarLayerType layerType;
		private System.ComponentModel.IContainer components = null;
        
		/// <summary>
		/// Creates new <see cref="ALSAZO.GUI.PolarChart"/> layer
		/// </summary>
		public PolarLayer()
		{
			visible = true;
			layerType = PolarLayerType.Independent;
			// required for dersignsupport:
			InitializeComponent();
		}

		/// <summary>
		/// Creates new <see cref="ALSAZO.GUI.PolarChart"/> layer and adds object to the container 
		/// </summary>
		/// <param name="container">Container in which layer should be added</param>
		public PolarLayer(System.ComponentModel.IContainer container) : this()
		{
			// The container owns the layer from here on and disposes it with itself.
			container.Add(this);
		}

		/// <summary>
		/// Sets/returns visibility of the layer
		/// </summary>
		[DefaultValue(true), Description("Bestimmt, ob der Layer gezeichnet wird oder nicht")]
		public bool Visible
		{
			get 
			{
				return visible;
			}
			set 
			{
				// Only stores the flag and does not repaint. The change shows at the next call to
				// OnLayerPaint.
				if (visible != value)
				{
					visible = value;
				}
			}
		}


		/// <summary>
		/// Sets drawing priority of the layer
		/// </summary>
		[DefaultValue(PolarLayerType.Independent), Description("Typ des Layers: Plot (geclipped) oder Independent")]
		public PolarLayerType LayerType
		{
			get
			{
				return layerType;
			}
			set
			{
				// Only stores the type; nothing here repaints.
				if (layerType != value)
				{
					layerType = value;
				}
			}
		}



		/// <summary>
		/// Draw event of the layer - here one can draw on a layer
		/// </summary>
		public virtual void OnLayerPaint(PolarLayerPaintEventArgs e)
		{
			// Hidden layers and layers with no handlers raise nothing.
			if(visible && LayerPaint!=null)
			{
				LayerPaint(this,e);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// PaintEvent, which occures every time the object is drawed
		/// </summary>
		public event PolarLayerPaintEventHandler LayerPaint;
	}
}
