using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace ALSAZO.GUI {
	#region ColorSpectrum
	/// <summary>
	/// Represent a color scale that conatins all visible colors once. Ajust accordingly to a range
	/// of measurement values. The value to RGB mapping is done through a ColorBlend.
	/// Values are in real units and positioned in the range [0 .. 1] for the ColorBlend. 
	/// </summary>
	[DefaultProperty("MaxValue"), DefaultEvent("PropertyChanged")]
	public class ColorSpectrum : System.ComponentModel.Component, System.ComponentModel.INotifyPropertyChanged {
		#region Fields
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// save the orientation
		/// </summary>
		private bool bFlip = false;
		/// <summary>
		/// the underlying color blend
		/// </summary>
		private ColorBlend gradcolors;
		/// <summary>
		/// Both arrays must be equal in length, and positions must run from 0 to 1 as ColorBlend
		/// requires. Unflipped gradients hold these arrays by reference, so changing an element
		/// changes them too.
		/// </summary>
		public static float[] DefaultPositions = new float[] {0.0f, 0.2f, 0.4f, 0.6f, 0.8f, 1.0f};
		public static Color[] DefaultColors = new Color[] {
																	   Color.FromArgb(0,0,128),
																	   Color.FromArgb(0,0,255),
																	   Color.FromArgb(0,255,255),
																	   Color.FromArgb(255,255,0),
																	   Color.FromArgb(255,0,0),
																	   Color.FromArgb(128,0,0)
																   };
		public static Color SpecialColor = Color.FromArgb(33,255,33);
    /// <summary>
    /// ColorSpectrum MinValue as represented by the spectrum.
    /// </summary>
	private float fMinValue = 0f;
    /// <summary>
    /// When generating legends: offset that needed to be added/substracted to/from the value
    /// stored with the colorspectrum. This is useful if a ColorSpectrums contains a given value 
    /// range (think: z-range in a multilevel situation where absolute values are irrelevent), but
    /// the presented legend needs to contain absolute values. The value offset is subtracted to account
    /// for absolute ranges and should usually be equal to MinValue.
    /// Accordingly, the values that need to be queried are adjusted accordingly.
    /// </summary>
    private float fValueOffset = 0f;
    /// <summary>
    /// ColorSpectrum MaxValue as represented by the spectrum.
    /// </summary>
	private float fMaxValue = 100f;
    /// <summary>
    /// Some Variable containing informations about the 2D Sampling. For now we use
    /// SingleSample when dealing with 2D Samples.
    /// </summary>
	public object Tag = null;
		#endregion


		/// <summary>
		/// Informiert über Änderungen an den Properties dieser Klasse
		/// </summary>
		[Category("ColorSpectrum")]
		[Description("Informiert über Änderungen an den Properties dieser Klasse")]
		public event PropertyChangedEventHandler PropertyChanged;


		#region ctor
		public ColorSpectrum() {
			// Must run first: GetRGB, Flipped and CopyTo all read gradcolors.
			CreateGradient(false);
			InitializeComponent();
		}

		/// <summary>
		/// Wird anvisiert für Components
		/// </summary>
		public ColorSpectrum(System.ComponentModel.IContainer cont) : this() {
			// The container disposes this component when the container itself is disposed.
			cont.Add(this);
			InitializeComponent();
		}
		#endregion


		#region methods
		/// <summary>
		/// Generates a new gradient from the static arrays DefaultColors and DefaultPositions.
		/// With flip set, the outermost colors are left out and the positions are spaced evenly.
		/// </summary>
		public void CreateGradient(bool flip) {
			if (flip) {
				// Drops the first and last default colours and spaces the rest evenly. Six
				// defaults give four colours at 0, 1/3, 2/3 and 1. This needs at least four
				// defaults so the divisor Length - 3 stays positive.
				this.gradcolors = new ColorBlend(ColorSpectrum.DefaultPositions.Length - 2);
				for (int i = 0; i < ColorSpectrum.DefaultPositions.Length - 2; i++) {
					this.gradcolors.Positions[i] = i * 1f / (ColorSpectrum.DefaultPositions.Length - 3);
					this.gradcolors.Colors[i] = ColorSpectrum.DefaultColors[i + 1];
				}
			} else {
				this.gradcolors = new ColorBlend(ColorSpectrum.DefaultPositions.Length);
				// These are the static arrays themselves, not copies.
				this.gradcolors.Positions = ColorSpectrum.DefaultPositions;
				this.gradcolors.Colors = ColorSpectrum.DefaultColors;
			}
			// The new blend is always in original colour order, so Flipped reads false whatever
			// flip was.
			this.bFlip = false;
			OnPropertyChanged("ColorBlend");
		}
		#endregion


		#region public properties
		/// <summary>
		/// Flips the Gradient (creates a new one if needed) 
		/// so that the colors of the ColorBlend are 
		/// symmetrically inverted. 
		/// </summary>
		public bool Flipped {
			get { return this.bFlip; }
			set {
				// Only the colour order reverses; positions stay. Colours A, B, C at 0, 0.5, 1
				// become C, B, A at 0, 0.5, 1. Setting it twice restores the original order.
				if (this.bFlip != value) {
					this.bFlip = value;

					// create new ColorBlend that is of the same size
					ColorBlend flip = new ColorBlend(gradcolors.Colors.Length);
					// keep positions, invert colors
					for (int j=this.gradcolors.Colors.Length-1; j > -1; j--) {
						flip.Positions[j] = gradcolors.Positions[j];
						flip.Colors[gradcolors.Colors.Length - j - 1] = gradcolors.Colors[j];
					}
					// set the gradient to inverted version of gradient
					this.gradcolors = flip;
					OnPropertyChanged("Flipped");
				}
			}
		}

		/// <summary>
		/// Fields are written directly, so dest raises PropertyChanged only for ValueOffset. The
		/// colour and position arrays become shared between both blends.
		/// </summary>
		public void CopyTo(ColorSpectrum dest) {
			dest.fMinValue = this.fMinValue;
			dest.fMaxValue = this.fMaxValue;
			dest.Tag = this.Tag;
			dest.ValueOffset = this.fValueOffset;
			dest.bFlip = this.bFlip;
			dest.gradcolors.Colors = this.gradcolors.Colors;
			dest.gradcolors.Positions = this.gradcolors.Positions;
		}
		/// <summary>
		/// Minimum value in real units represented by this ColorSpectrum. 
		/// Must be smaller than MaxValue.
		/// </summary>
		[Category("ColorSpectrum")]
		[DefaultValue(0f)]
		[Description("Minimum value in real units represented by this ColorSpectrum. Must be smaller than MaxValue.")]
		public float MinValue {
			get { return this.fMinValue; }
			set {
				if (this.fMinValue != value) {
					this.fMinValue = value;
					OnPropertyChanged("MinValue");
				}
			}
		}

        /// <summary>
        /// Offset, that is substracted from the values when showing a ColorLegend.
        /// Internally not used in ColorSpectrum.
        /// </summary>
        [Category("ColorSpectrum")]
        [DefaultValue(0f)]
        [Description("Offset, that is substracted from the values when showing a ColorLegend. Internally not used in ColorSpectrum.")]
        public float ValueOffset
        {
            get { return this.fValueOffset; }
            set {
                if (this.fValueOffset != value) {
                    this.fValueOffset = value;
                    OnPropertyChanged("ValueOffset");
                }
            }
        }

		/// <summary>
		/// Maximum value in real units represented by this ColorSpectrum. 
		/// Must be larger than MinValue
		/// </summary>
		[Category("ColorSpectrum")]
		[DefaultValue(100f)]
		[Description("Maximum value in real units represented by this ColorSpectrum. Must be larger than MinValue")]
		public float MaxValue {
			get { return this.fMaxValue; }
			set {
				if (this.fMaxValue != value) {
					this.fMaxValue = value;
					OnPropertyChanged("MaxValue");
				}
			}
		}

        /// <summary>
        /// Change both Min and Max values at the same time, thus propagating a single ColorSpectrumChanged event
        /// and saving redraws.
        /// </summary>
        /// <param name="newMinValue"></param>
        /// <param name="newMaxValue"></param>
        public void ChangeMinMaxWithoutEvent(float newMinValue, float newMaxValue) {
            // Raises a single event named "MinMaxValue", not "MinValue" or "MaxValue". Listeners
            // must handle that name.
            if (this.fMinValue != newMinValue || this.fMaxValue != newMaxValue) {
                this.fMinValue = newMinValue;
                this.fMaxValue = newMaxValue;
                OnPropertyChanged("MinMaxValue");
            }
        }

		/// <summary>
		/// Direct access to the underlying color blend.
		/// </summary>
		[Browsable(false)]
		public ColorBlend ColorBlend {
			get { return this.gradcolors; }
			set {
				// Reference comparison: reassigning the same blend after editing it raises no
				// event.
				if (this.gradcolors != value) {
					this.gradcolors = value;
					// A blend set from outside is treated as unflipped.
					this.bFlip = false;
					OnPropertyChanged("ColorBlend");
				}
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Returns an int[3] with the RGB values of the given real value on the vector [MinValue ... MaxValue].
		/// </summary>
		/// <param name="value">
		/// Real value betwee MinValue and MaxValue
		/// </param>
		/// <returns>
		/// int[3] RGB representation of the value.
		/// </returns>
		public int[] GetRGB(float value) {
			// Checked on every call, because the setters accept any order. A new range entered one
			// bound at a time can fail here until both are set. Equal bounds would divide by zero.
			if (fMinValue >= fMaxValue) {
				throw new ArgumentException("Invalid ColorSpectrum: MinValue is falsely greater or equal to MaxValue.");
			}

			// {0..1]
			float curpos = ((value - fMinValue) / (fMaxValue - fMinValue));

			// find out where in the ColorBlend range the value is located
			int curIndex;

			// Min 0, Max 100 and value 30 give curpos 0.3. lower and upper then become the stops
			// around it.
			float lower = 0f;
			float upper = 1f;

			Color colorLower = gradcolors.Colors[0];
			Color colorUpper = gradcolors.Colors[gradcolors.Colors.Length - 1];

			// if value == NaN common color blend functions return black. That is not informative. 
			// Therefore take the last color in array, as for values at or above the upper end
			if (curpos >= 1.0f || Single.IsNaN(curpos) || Single.IsPositiveInfinity(curpos)) {
				// NaN and infinity are caught by this test first; NaN would fail every comparison
				// below.
				Color colLast = gradcolors.Colors[gradcolors.Colors.Length - 1];
				return new int[3] {colLast.R, colLast.G, colLast.B};
			}

			// Negative infinity properly takes the first color
			if (curpos <= 0f || Single.IsNegativeInfinity(curpos)) {
				Color colFirst = gradcolors.Colors[0];
				return new int[3] {colFirst.R, colFirst.G, colFirst.B};
			}

			// half-open interval: [lower .. upper[
			for (curIndex = 0; curIndex < gradcolors.Positions.Length; curIndex++) {
				if (gradcolors.Positions[curIndex] >= curpos) {
					upper = gradcolors.Positions[curIndex];
					colorUpper = gradcolors.Colors[curIndex];
					break;
				} // if curpos in [lower..upper[
				else {
					lower = gradcolors.Positions[curIndex];
					colorLower = gradcolors.Colors[curIndex];
				}
			}

			// color is held static for the full range of the value
			if (colorLower.IsEmpty) {
				colorLower = gradcolors.Colors[0];
			}
			if (colorUpper.IsEmpty) {
				colorUpper = colorLower;
			}

			// Position of the curPosition in the interval [0..1]
			float intervalPosition = (curpos - lower)/(upper - lower);

			// Alpha is masked off; only the 24 RGB bits are split into channels.
			int colorRGBLower = colorLower.ToArgb() & 0x00FFFFFF;
			int lR = (colorRGBLower >> 16) & 0xFF;
			int lG = (colorRGBLower >> 8) & 0xFF;
			int lB =  colorRGBLower & 0xFF;
		
			int colorRGBUpper = colorUpper.ToArgb() & 0x00FFFFFF;
			int uR = (colorRGBUpper >> 16) & 0xFF;
			int uG = (colorRGBUpper >> 8) & 0xFF;
			int uB =  colorRGBUpper & 0xFF;

			try {
				// Floor means a channel reaches the upper stop's value only at the stop itself.
				return new int[] {lR + (int)Math.Floor(intervalPosition * (uR - lR)),
								  lG + (int)Math.Floor(intervalPosition * (uG - lG)),
								  lB + (int)Math.Floor(intervalPosition * (uB - lB))};
			} catch {
				// Fallback: each channel is wrapped into 0..255 by modulo and sign removal.
				int nR = Math.Abs((lR + (int)Math.Floor(intervalPosition * (uR - lR))) % 256);
				int nG = Math.Abs((lG + (int)Math.Floor(intervalPosition * (uG - lG))) % 256);
				int nB = Math.Abs((lB + (int)Math.Floor(intervalPosition * (uB - lB))) % 256);
				return new int[] {nR, nG, nB};			
			}
		}
		/// <summary>
		/// Returns the color as an uint encoding RGB in [0xRRGGBB]
		/// </summary>
		/// <param name="value">
		/// A value in [minValue..maxValue]
		/// </param>
		public uint GetRGBUint(float value) {
			int[] pixel = GetRGB(value);
			// (0,127,255) packs to 0x007FFF.
			return (uint) (pixel[0] * (256 * 256) + pixel[1] * 256 + pixel[2]);
		}

		/// <summary>
		/// Get System.Drawing.Color for the given value
		/// </summary>
		/// <param name="value">Value to convert</param>
		/// <returns>Color</returns>
		public Color GetColor(float value) {
			int[] pixel = GetRGB(value);
			return Color.FromArgb(pixel[0], pixel[1], pixel[2]);
		}
		#endregion	


		#region PropertyChanged
		public void OnPropertyChanged(string name) {
			// Public so callers can raise a change for an edit made directly on the ColorBlend.
			if (PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}
		#endregion

		#region Clean up (dispose components)
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
	#endregion

}
