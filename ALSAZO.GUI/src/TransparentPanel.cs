/*
 * A Panel set up for a transparent background: the constructor enables transparent back colours,
 * double buffering, user painting and redraw on resize, and the designer code then sets BackColor
 * to Transparent. WinForms accepts a Transparent back colour only if the
 * SupportsTransparentBackColor style is already set.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ALSAZO.GUI {
	#region TransparentPanel (haha don't try this!)
	/// <summary>
	/// Zeichnet nur das Hintergrundbild des Parents neu. Ein Spass mit fatalen Folgen in einem ListView... 
	/// </summary>
	public class TransparentPanel : System.Windows.Forms.Panel {
		#region fields
		/// <summary> Required designer variable.</summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region ctor
		public TransparentPanel() {
			this.SetStyle( ControlStyles.SupportsTransparentBackColor, true );
			this.SetStyle( ControlStyles.OptimizedDoubleBuffer, true );
			this.SetStyle( ControlStyles.UserPaint, true );
			this.SetStyle( ControlStyles.ResizeRedraw, true );
			this.SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			// Applies the styles above before InitializeComponent assigns the Transparent back
			// colour.
			this.UpdateStyles();
			InitializeComponent();
		}
		#endregion

		#region clean-up
		protected override void Dispose( bool disposing ) {
			if( disposing )	if( components != null ) components.Dispose();
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent() {
			this.SuspendLayout();
			this.BackColor = System.Drawing.Color.Transparent;
			this.Name = "TransparentPanel";
			this.ResumeLayout(false);
		}
		#endregion
	}
	#endregion

}
