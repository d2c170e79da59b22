/*
 * Holds a whole number from 0 to 100 that the user sets with a left click or a left drag, and
 * draws it as a marker over a checkerboard overlaid with a gradient from transparent to the back
 * color. Mouse handlers turn the pointer position into a number through UpdateByMouse, the Value
 * setter clamps it, raises ValueChanged on a real change and requests a repaint, and OnPaint maps
 * the value back to a pixel. The orientation and marker size fields are read by both the mouse
 * mapping and the painting, so the two stay in step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ALSAZO.GUI
{
	/// <summary>
	/// This widget shows values between 0 and 100
	/// </summary>
	public class OpacitySlider : ALSAZO.GUI.TransparentPanel
	{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Occurs when the value of the OpacitySlider changes
		/// </summary>
		public event EventHandler ValueChanged;

		#region Initialization
		/// <summary>
		/// Kept within 0 to 100 when assigned through Value; the start value 50 matches the
		/// DefaultValue(50) attribute on Value.
		/// </summary>
		private int slider_value = 50;
		private bool show_horizontally = true;
		/// <summary>
		/// Create OpacitySlider object
		/// </summary>
		public OpacitySlider()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();

			this.Cursor = Cursors.Hand;
		}

		/// <summary>
		/// Horizontal or vertical orientation?
		/// </summary>
		[Category("OpacitySlider")]
		[System.ComponentModel.DefaultValue(true)]
		[Description("Show gradient horizontally or vertically?")]
		public bool Show_Horizontally
		{
			get
			{
				return show_horizontally;
			}
			set
			{
				if ( show_horizontally != value )
				{
					show_horizontally = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Half the base width and the height, in pixels, of each triangle marker drawn in OnPaint.
		/// </summary>
		private int slider_pixelsize = 4;
		/// <summary>
		/// Set the pixel-size of the sliders. Values below 0 are set to 0.
		/// </summary>
		[Category("OpacitySlider")]
		[System.ComponentModel.DefaultValue(4)]
		[Description("Pixel size for the sliders.")]
		public int Slider_PixelSize
		{
			get
			{
				return slider_pixelsize;
			}
			set
			{
				// A negative size becomes 0, which shrinks both triangles to a single point on the
				// marker line.
				if ( value < 0 ) { value = 0; }
				if ( slider_pixelsize != value )
				{
					slider_pixelsize = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Value of the OpacitySlider
		/// </summary>
		[Category("OpacitySlider")]
		[System.ComponentModel.DefaultValue(50)]
		[Description("Current value of opacity. 0=transparent, 100=opaque.")]
		public int Value
		{
			get
			{
				return slider_value;
			}
			set
			{
				// Clamping comes before the comparison, so setting 130 while at 100 changes
				// nothing and raises no event.
				if ( value < 0 ) { value = 0; }
				if ( value > 100 ) { value = 100; }
				if ( slider_value != value )
				{
					slider_value = value;
					if ( ValueChanged != null )
					{
						ValueChanged(this,new EventArgs());
					}
					this.Invalidate();
				}
			}
		}
		#endregion


		#region Mouse Interaction		
		private void UpdateByMouse(Point p)
		{
			if ( show_horizontally )
			{
				// Pixel-to-value mapping: with a width of 101, p.X = 50 gives 100*50/100 = 50;
				// positions dragged past either edge give values the setter clamps.
				Value = (int)Math.Round( 100.0f*p.X/(this.ClientSize.Width-1) );
			}
			else
			{
				// The vertical axis is flipped so the bottom row is 0 and the top row is 100: with
				// a height of 101, p.Y = 25 gives 100*75/100 = 75.
				Value = (int)Math.Round( 100.0f*(this.ClientSize.Height-1-p.Y)/(this.ClientSize.Height-1) );
			}
		}
		#endregion

		#region Paint & Draw
		/// <summary>
		/// Updates the value while dragging with the left mouse button
		/// </summary>
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// Moving without the left button held leaves the value unchanged.
			if ( e.Button == MouseButtons.Left )
			{
				UpdateByMouse(e.Location);
			} 
		}
		/// <summary>
		/// Updates the value on a single left click
		/// </summary>
		protected override void OnMouseClick(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseClick(e);
			// Only a single click sets the value; the second click of a double click is ignored.
			if ( e.Button == MouseButtons.Left && e.Clicks == 1 )
			{
				UpdateByMouse(e.Location);
			} 
		}
		/// <summary>
		/// Draw widget, custom event function
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			Rectangle R = this.ClientRectangle;
			DrawBackground(g,R);
			// Rebuilding the color from R, G and B alone gives full alpha, so the gradient ends
			// opaque even if BackColor is partly transparent.
			Color BackColorT = Color.FromArgb(BackColor.R,BackColor.G,BackColor.B);
			// Angle 0 runs the gradient from transparent on the left to opaque on the right; 270
			// runs it from the bottom up, matching the value mapping in UpdateByMouse.
			float angle = show_horizontally?0:270;
			Rectangle Rl = this.ClientRectangle;
			Rl.Inflate(2,2);
			LinearGradientBrush gb = 
				new LinearGradientBrush(Rl,Color.Transparent,BackColorT,angle);
			e.Graphics.FillRectangle(gb,Rl);
			gb.Dispose();
	
			// Slider
			float value = 0.01f * Value;
			// draw cursor:
			e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

			if ( show_horizontally )
			{ // horizontally
				// Inverse of UpdateByMouse: with a width of 101 and Value 50, sv = 50.
				int sv = (int)Math.Round((this.ClientSize.Width-1)*value);

				e.Graphics.DrawLine(Pens.Black,sv,0,sv,this.ClientSize.Height);
				GraphicsPath gp = new GraphicsPath();					
				// Bottom triangle: its base lies on the last row and its apex points up by
				// slider_pixelsize.
				gp.AddLine(sv-slider_pixelsize,this.ClientSize.Height-1,
					sv+slider_pixelsize,this.ClientSize.Height-1);
				gp.AddLine(sv+slider_pixelsize,this.ClientSize.Height-1,
					sv,this.ClientSize.Height-1-slider_pixelsize);
				gp.AddLine(sv,this.ClientSize.Height-1-slider_pixelsize,
					sv-slider_pixelsize,this.ClientSize.Height-1);
				gp.CloseFigure();
				e.Graphics.FillPath(Brushes.White,gp);
				e.Graphics.DrawPath(Pens.Black,gp);

				GraphicsPath gp2 = new GraphicsPath();					
				// Top triangle: its base lies on row 0 and its apex points down into the control.
				gp2.AddLine(sv-slider_pixelsize,0,
					sv+slider_pixelsize,0);
				gp2.AddLine(sv+slider_pixelsize,0,
					sv,slider_pixelsize);
				gp2.AddLine(sv,slider_pixelsize,
					sv-slider_pixelsize,0);
				gp2.CloseFigure();
				e.Graphics.FillPath(Brushes.White,gp2);
				e.Graphics.DrawPath(Pens.Black,gp2);
				gp.Dispose();
				gp2.Dispose();
			} 
			else
			{	// vertically
				// Same flip as in UpdateByMouse: with a height of 101 and Value 75, sv = 100 - 75
				// = 25.
				int sv = this.ClientSize.Height-1-(int)Math.Round((this.ClientSize.Height-1)*value);

				e.Graphics.DrawLine(Pens.Black,0,sv,this.ClientSize.Width,sv);
				GraphicsPath gp = new GraphicsPath();
				// Left triangle, pointing right; the right-hand triangle below mirrors it from the
				// last column.
				gp.AddLine(0,sv-slider_pixelsize,
					0,sv+slider_pixelsize);
				gp.AddLine(0,sv+slider_pixelsize,
					slider_pixelsize,sv);
				gp.AddLine(slider_pixelsize,sv,
					0,sv-slider_pixelsize);
				gp.CloseFigure();
				e.Graphics.FillPath(Brushes.White,gp);
				e.Graphics.DrawPath(Pens.Black,gp);

				GraphicsPath gp2 = new GraphicsPath();
				gp2.AddLine(this.ClientSize.Width-1,sv-slider_pixelsize,
					this.ClientSize.Width-1,sv+slider_pixelsize);
				gp2.AddLine(this.ClientSize.Width-1,sv+slider_pixelsize,
					this.ClientSize.Width-1-slider_pixelsize,sv);
				gp2.AddLine(this.ClientSize.Width-1-slider_pixelsize,sv,
					this.ClientSize.Width-1,sv-slider_pixelsize);
				gp2.CloseFigure();
				e.Graphics.FillPath(Brushes.White,gp2);
				e.Graphics.DrawPath(Pens.Black,gp2);
				gp.Dispose();
				gp2.Dispose();
			}

		}

		// Just some eye-candy: 
		internal void DrawBackground(Graphics g,Rectangle R)
		{			
			int pSize = 4;	// pixel size of chessboard
			// Ceiling covers a partial square at the edge: a width of 10 gives 3 columns, the last
			// reaching past R.
			int nx = (int)Math.Ceiling((double)R.Width/pSize);
			int ny = (int)Math.Ceiling((double)R.Height/pSize);
			for(int i=0;i<nx;i++)
				for(int j=0;j<ny;j++)
				{
					// Adding the column and row indices alternates white and dark gray squares in
					// both directions.
					Brush b = ((i+j)%2 == 0 )? Brushes.White : Brushes.DarkGray;
					g.FillRectangle(b,R.Left+i*pSize,R.Top+j*pSize,pSize,pSize);
				}
		}
		#endregion
	}
}
