/*
 * A Label that paints its own text: OnPaint moves the drawing origin to an anchor point chosen
 * from TextAlign, then rotates the Graphics by 270 or 90 degrees for the vertical directions
 * before drawing the text at that origin. An optional autosize mode sets the control height to the
 * measured text width when the flag is switched on and after each bounds change. A guard flag
 * stops the Height change made inside DoAutoSize from starting another pass through SetBoundsCore.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ALSAZO.GUI {
	#region RotatedLabel
	/// <summary>
	/// A label with options for text-rotation, inspired by Microsoft Excel
	/// </summary>
	public class RotatedLabel : System.Windows.Forms.Label {
		#region fields
		private TextDirection direction;
		private	bool	autosize;
		/// <summary>
		/// True only while DoAutoSize runs, so the SetBoundsCore call caused by its own Height
		/// assignment does not start a second autosize pass.
		/// </summary>
		private bool    autosizeDone;
		#endregion

		#region ctor
		public RotatedLabel() {
			
			// Turns off the base Label's own sizing, so height is changed only through the
			// separate Autosize property below.
			this.AutoSize = false;
			InitializeComponent();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Direction of the Text, horizontal or vertical with two opposing directions (clockwise and counterclockwise)
		/// </summary>
		[DefaultValue(typeof(TextDirection),"Vertical")]
		[Category("Rotated Label"),Description("Direction of the Text")]
		public TextDirection TextDirection {
			get { return this.direction; }
			set {
				if (this.direction != value) {
					this.direction = value;
					// Repaint so that OnPaint applies the new rotation.
					this.Invalidate();
				}
			}
		}
				
		/// <summary>
		/// A label can automatically resize itself so as to avoid excessive gapping down etc.
		/// This is only done when value is set!
		/// </summary>
		public bool Autosize {
			get { return this.autosize; }
			set {
				if (this.autosize != value) {
					this.autosize = value;
					// Runs only on a toggle; when the flag is turned off, DoAutoSize does nothing
					// and the current height stays.
					DoAutoSize();
				}
			}
		}
		#endregion

		protected virtual void DoAutoSize() {
			if (this.autosize) {
				this.autosizeDone = true;

				// The measured text width is used as the height, matching a layout where the text
				// length runs top to bottom.
				Size size = this.Text.MeasureString(this.Font);
				if (this.Height != size.Width) {
					this.Height = size.Width;
				}

				this.autosizeDone = false;
			}
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified) {			
			base.SetBoundsCore(x, y, width, height, specified);
			// Reapplies the autosize height after any move or resize, such as a layout pass, but
			// is skipped while DoAutoSize itself is setting Height.
			if (this.autosize && !this.autosizeDone) {
				this.DoAutoSize();
			}			
		}

		protected override void OnPaint(PaintEventArgs e) {
			using (Brush brush = new SolidBrush(this.ForeColor)) {
				Size size = Text.MeasureString(this.Font);
				StringFormat format = Static.centerCenter;
				PointF pt = PointF.Empty;
				// Chooses an anchor point on the control's edge or centre that matches TextAlign,
				// and a string format mirrored per direction, because after rotation the format's
				// near and far sides map onto different screen sides.
				switch (TextAlign) {
					case ContentAlignment.BottomCenter:
						format = TextDirection == TextDirection.Vertical ? Static.nearCenter : Static.farCenter;
						pt = new PointF(Width/2, Height);
						break;
					case ContentAlignment.BottomLeft:
						format = TextDirection == TextDirection.Vertical ? Static.nearNear : Static.farFar;
						pt = new PointF(0, Height);
						break;
					case ContentAlignment.BottomRight:
						format = TextDirection == TextDirection.Vertical ? Static.nearFar : Static.farNear;
						pt = new PointF(Width, Height);
						break;
					case ContentAlignment.MiddleCenter:
						format = Static.centerCenter;
						pt = new PointF(Width/2, Height/2);
						break;
					case ContentAlignment.MiddleLeft:
						format = TextDirection == TextDirection.Vertical ? Static.centerNear : Static.centerFar;
						pt = new PointF(0, Height/2);
						break;
					case ContentAlignment.MiddleRight:
						format = TextDirection == TextDirection.Vertical ? Static.centerFar : Static.centerNear;
						pt = new PointF(Width, Height/2);
						break;
					case ContentAlignment.TopCenter:
						format = TextDirection == TextDirection.Vertical ? Static.farCenter : Static.nearCenter;
						pt = new PointF(Width/2, 0);
						break;
					case ContentAlignment.TopLeft:
						format = TextDirection == TextDirection.Vertical ? Static.farNear : Static.nearFar;
						pt = new PointF(0, 0);
						break;
					case ContentAlignment.TopRight:
						format = TextDirection == TextDirection.Vertical ? Static.farFar : Static.nearNear;
						pt = new PointF(Width, 0);
						break;
				}      
				// Moves the origin to the anchor so the rotation below turns the text around that
				// point and DrawString at (0,0) lands there.
				e.Graphics.TranslateTransform(pt.X, pt.Y);

				// Any direction other than the two vertical ones draws unrotated.
				switch (this.TextDirection) {
					case TextDirection.Vertical:
						e.Graphics.RotateTransform(270);
						break;
					case TextDirection.VerticalFromBottom:
						e.Graphics.RotateTransform(90);
						break;
				}
				e.Graphics.DrawString(this.Text, this.Font, brush, 0F, 0F, format);
			}
		}

		#region Clean up (dispose components)
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null)	components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent() {
			this.SuspendLayout();
			this.Name = "RotatedLable";
			this.Size = new System.Drawing.Size (140, 150);
			this.ResumeLayout(false);
		}
		#endregion
	}
	#endregion

}
