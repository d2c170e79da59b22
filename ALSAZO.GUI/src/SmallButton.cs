using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace ALSAZO.GUI
{
	/// <summary>
	/// A small button, that draws little icons on its surfaces.
	/// </summary>
	[DefaultProperty("ButtonContent"),DefaultEvent("Click")]
	public class SmallButton : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set by MouseEnter and cleared by MouseLeave; it only selects the fill colour.
		/// </summary>
		bool ismouseover = false;
		SmallButtonContent buttoncontent = SmallButtonContent.LinesNESW;
		SmallButtonSize buttonsize = SmallButtonSize.Small;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.MaximumSize = new System.Drawing.Size(10, 10);
			this.MinimumSize = new System.Drawing.Size(10, 10);
			this.Name = "SmallButton";
			this.Size = new System.Drawing.Size(10,10);
			this.ResumeLayout(false);
		}
		#endregion

		#region Initialization
		/// <summary>
		/// Constructor to initialize control
		/// </summary>
		public SmallButton()
		{	
			// required by designer
			this.InitializeComponent();

			// extra:
			this.Cursor = Cursors.Hand;

			// Some styles to reduce flickering:
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Content of the Button
		/// </summary>
		/// <remarks>
		/// Availabe Symbols of the Button
		/// </remarks>
		/// <seealso cref="ALSAZO.GUI.SmallButton.ButtonSize"/>
		[Category("Special Properties"), Description("Content of the Button"), DefaultValue(SmallButtonContent.LinesNESW)]
		public SmallButtonContent ButtonContent{
			get
			{
				return buttoncontent;
			}
			set
			{
				if( buttoncontent!=value )
				{
					buttoncontent=value;
					// Plus and NoPlus change the size, so the bounds follow as in ButtonSize.
					int s = GetSize();
					MaximumSize = new Size(s,s);
					MinimumSize = new Size(s,s);
					this.Size=new Size(s,s);
					this.Invalidate();
				}
			}
		}
		
		/// <summary>
		/// Size of the button, Small=10x10, Medium=14x14
		/// </summary>
		[DefaultValue(SmallButtonSize.Small),Category("Special Properties"), Description("Size of the button, Small=10x10, Medium=14x14")]
		public SmallButtonSize ButtonSize
		{
			get
			{
				return buttonsize;
			}
			set
			{
				if(buttonsize!=value)
				{
					buttonsize = value;
					int s = GetSize();
					// Both bounds setters ignore the passed value and recompute from GetSize.
					// Bounds are set before Size so Size is not clamped to the old ones.
					MaximumSize = new Size(s,s);
					MinimumSize = new Size(s,s);
					this.Size=new Size(s,s);
					Invalidate();
				}
			}
		}
		
		/// <summary>
		/// Restricts MaximumSize of the SmallButton Control. Only works to set non forbbiden MaximumSize, trys to override
		/// user an designer settings to SmallButtondefault
		/// </summary>
		public override Size MaximumSize
		{
			get
			{
				return base.MaximumSize;
			}
			set
			{
				// The assigned value is always discarded, so the designer and user code cannot
				// change the bound. The 10x10 in InitializeComponent is recomputed the same way.
				RestoreDefaultMaximumSize();
			}
		}

		private int GetSize()
		{
			// An unknown ButtonSize leaves 0.
			int size = 0;
			switch(buttonsize)
			{
				case SmallButtonSize.Small:
					size=10;
					break;
				case SmallButtonSize.Medium:
					size=14;
					break;
			}
			// Plus and NoPlus use an odd size so the cross has a centre pixel: Small 10 becomes 9
			// with centre 4, Medium 14 becomes 11 with centre 5.
			if(ButtonContent==SmallButtonContent.Plus||ButtonContent==SmallButtonContent.NoPlus)
			{
				size--;
				if(ButtonSize==SmallButtonSize.Medium)
					size-=2;
			}
			return size;
		}

		/// <summary>
		/// Determins if MaximumSize needs changing because of different <see cref="ALSAZO.GUI.SmallButton.ButtonContent"/> or <see cref="ALSAZO.GUI.SmallButton.ButtonSize"/>
		/// Returns Values based on the settings of the <see cref="ALSAZO.GUI.SmallButton.MaximumSize"/> and so triggers the Designer to store settings as the
		/// <see cref="ALSAZO.GUI.SmallButton.MaximumSize"/> is changed by the background class functions. Forbidden at the moment
		/// </summary>
		/// <returns>False allways, so it is no longer stored in the generated code to disable the user to change this property.</returns>
		private bool ShouldSerializeMaximumSize() 
		{
			// By the ShouldSerialize convention, false keeps the designer from writing MaximumSize
			// into generated code.
			return false;
		}

		/// <summary>
		/// Resets the Property to depend on the states of this class.
		/// </summary>
		private void RestoreDefaultMaximumSize()
		{
			int size = GetSize();
			base.MaximumSize = new Size(size,size);
		}

		/// <summary>
		/// Restricts MaximumSize of the SmallButton Control. Only works to set non forbbiden MaximumSize, trys to override
		/// user an designer settings to SmallButtondefault
		/// </summary>
		public override Size MinimumSize
		{
			get
			{
				return base.MinimumSize;
			}
			set
			{
				// Same rule as MaximumSize: the value is discarded and the bound follows GetSize.
				RestoreDefaultMinimumSize();
			}
		}

		/// <summary>
		/// Determins if MinimumSize needs changing because of different <see cref="ALSAZO.GUI.SmallButton.ButtonContent"/> or <see cref="ALSAZO.GUI.SmallButton.ButtonSize"/> 
		/// Returns Values based on the settings of the <see cref="ALSAZO.GUI.SmallButton.MinimumSize"/> and so triggers the Designer to store settings as the
		/// <see cref="ALSAZO.GUI.SmallButton.MinimumSize"/> is changed by the background class functions. Forbidden at the moment
		/// </summary>
		/// <returns>False allways, so it is no longer stored in the generated code to disable the user to change this property.</returns>
		private bool ShouldSerializeMinimumSize() 
		{
			// Keeps MinimumSize out of designer-generated code.
			return false;
		}

		/// <summary>
		/// Resets the Property to depend on the states of this class.
		/// </summary>
		private void RestoreDefaultMinimumSize()
		{
			int size = GetSize();
			base.MinimumSize = new Size(size,size);
		}
		#endregion
		
		#region paint controls
		/// <summary>
		/// Marks the mouse as over the button and redraws
		/// </summary>
		/// <param name="ea">Invoked EventArgs</param>
		protected override void OnMouseEnter(EventArgs ea)
		{
			base.OnMouseEnter(ea);
			ismouseover=true;
			this.Invalidate();
			
		}
		
		/// <summary>
		/// Undraws mouse
		/// </summary>
		/// <param name="ea">Invoked EventArgs</param>
		protected override void OnMouseLeave(EventArgs ea)
		{
			base.OnMouseLeave(ea);
			ismouseover=false;
			this.Invalidate();
		}
		/// <summary>
		/// Paints the Button in several states
		/// </summary>
		/// <param name="pea">PaintEventArgs</param>
		protected override void OnPaint(PaintEventArgs pea)
		{
			base.OnPaint(pea);
			Brush b;
			if(ismouseover)
				b=Brushes.LightGray;
			else
				b=Brushes.White;
			pea.Graphics.FillRectangle(Brushes.Transparent,ClientRectangle);
			// The fill is inset by one pixel. Each border line below stops one pixel short of the
			// corners, so the four corner pixels stay unpainted and the frame looks rounded.
			pea.Graphics.FillRectangle(b,1,1,ClientSize.Width-2,ClientSize.Height-2);
			pea.Graphics.DrawLine(Pens.DimGray,1,0,ClientSize.Width-2,0);
			pea.Graphics.DrawLine(Pens.DimGray,ClientSize.Width-1,1,ClientSize.Width-1,ClientSize.Height-2);
			pea.Graphics.DrawLine(Pens.DimGray,ClientSize.Width-2,ClientSize.Height-1,1,ClientSize.Height-1);
			pea.Graphics.DrawLine(Pens.DimGray,0,1,0,ClientSize.Height-2);
			// Because both bounds equal GetSize, this equals the client size the icon is drawn
			// for.
			int x = GetSize();
			
			// Drawn from x, so it fits either size. Small gives lines over 2..6 at 4, Medium over
			// 2..8 at 5. The return skips the size switch.
			if(buttoncontent==SmallButtonContent.Plus)
			{
				pea.Graphics.DrawLine(Pens.Black, 2, x/2,  x-3,  x/2);
				pea.Graphics.DrawLine(Pens.Black,  x/2,  2,  x/2,  x-3);
				return;
			}
			if(buttoncontent==SmallButtonContent.NoPlus)
			{
				pea.Graphics.DrawLine(Pens.Black, 2, x/2,  x-3,  x/2);
				return;
			}
			// Any other content and size pair draws only the frame.
			switch(buttonsize)
			{
				// Fixed pixel coordinates for the 10x10 button. Icons stay within 2..7.
				case SmallButtonSize.Small:
					switch(buttoncontent)
					{
						// Each direction is a stack of shrinking lines that forms a small
						// triangle.
						case SmallButtonContent.LinesNWSE:
							pea.Graphics.DrawLine(Pens.Black,5,2,5,7);
							pea.Graphics.DrawLine(Pens.Black,4,3,4,6);
							pea.Graphics.DrawLine(Pens.Black,3,4,3,5);
							break;
						case SmallButtonContent.LinesWSEN:
							pea.Graphics.DrawLine(Pens.Black,2,4,7,4);
							pea.Graphics.DrawLine(Pens.Black,3,5,6,5);
							pea.Graphics.DrawLine(Pens.Black,4,6,5,6);
							break;
						case SmallButtonContent.LinesNESW:
							pea.Graphics.DrawLine(Pens.Black,4,2,4,7);
							pea.Graphics.DrawLine(Pens.Black,5,3,5,6);
							pea.Graphics.DrawLine(Pens.Black,6,4,6,5);
							break;
						case SmallButtonContent.LinesSENW:				
							pea.Graphics.DrawLine(Pens.Black,2,5,7,5);
							pea.Graphics.DrawLine(Pens.Black,3,4,6,4);
							pea.Graphics.DrawLine(Pens.Black,4,3,5,3);
							break;
						case SmallButtonContent.Cross:
							pea.Graphics.DrawLine(Pens.Black,2,2,7,7);
							pea.Graphics.DrawLine(Pens.Black,2,7,7,2);
							break;
						case SmallButtonContent.Rectangle:
							pea.Graphics.DrawLine(Pens.Black,2,2,7,2);
							pea.Graphics.DrawLine(Pens.Black,2,3,7,3);
							pea.Graphics.DrawLine(Pens.Black,2,2,2,7);
							pea.Graphics.DrawLine(Pens.Black,2,7,7,7);
							pea.Graphics.DrawLine(Pens.Black,7,7,7,2);
							break;
						case SmallButtonContent.Lines:
							pea.Graphics.DrawLine(Pens.Black,2,7,7,7);
							pea.Graphics.DrawLine(Pens.Black,2,6,7,6);
							break;
					}
					break;
				// Fixed pixel coordinates for the 14x14 button. Icons stay within 3..10.
				case SmallButtonSize.Medium:
					switch(buttoncontent)
					{
						case SmallButtonContent.LinesNWSE:
							pea.Graphics.DrawLine(Pens.Black,8,3,8,10);
							pea.Graphics.DrawLine(Pens.Black,7,4,7,9);
							pea.Graphics.DrawLine(Pens.Black,6,5,6,8);
							pea.Graphics.DrawLine(Pens.Black,5,6,5,7);
							break;
						case SmallButtonContent.LinesWSEN:
							pea.Graphics.DrawLine(Pens.Black,6,8,7,8);
							pea.Graphics.DrawLine(Pens.Black,5,7,8,7);
							pea.Graphics.DrawLine(Pens.Black,4,6,9,6);
							pea.Graphics.DrawLine(Pens.Black,3,5,10,5);
							break;
						case SmallButtonContent.LinesNESW:
							pea.Graphics.DrawLine(Pens.Black,5,3,5,10);
							pea.Graphics.DrawLine(Pens.Black,6,4,6,9);
							pea.Graphics.DrawLine(Pens.Black,7,5,7,8);
							pea.Graphics.DrawLine(Pens.Black,8,6,8,7);
							break;	
						case SmallButtonContent.LinesSENW:
							pea.Graphics.DrawLine(Pens.Black,3,8,10,8);
							pea.Graphics.DrawLine(Pens.Black,4,7,9,7);
							pea.Graphics.DrawLine(Pens.Black,5,6,8,6);
							pea.Graphics.DrawLine(Pens.Black,6,5,7,5);
							break;
						case SmallButtonContent.Cross:
							pea.Graphics.DrawLine(Pens.Black,3,3,10,10);
							pea.Graphics.DrawLine(Pens.Black,3,10,10,3);
							break;
						case SmallButtonContent.Rectangle:
							pea.Graphics.DrawLine(Pens.Black,3,3,10,3);
							pea.Graphics.DrawLine(Pens.Black,3,4,10,4);
							pea.Graphics.DrawLine(Pens.Black,3,5,10,5);
							pea.Graphics.DrawLine(Pens.Black,3,3,3,10);
							pea.Graphics.DrawLine(Pens.Black,3,10,10,10);
							pea.Graphics.DrawLine(Pens.Black,10,10,10,3);
							break;
						case SmallButtonContent.Lines:
							pea.Graphics.DrawLine(Pens.Black,3,10,10,10);
							pea.Graphics.DrawLine(Pens.Black,3,9,10,9);
							pea.Graphics.DrawLine(Pens.Black,3,8,10,8);
							break;
					}
					break;
						
			}
		}
		#endregion
}
}
