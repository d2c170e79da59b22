/*
 * A label that, while AutoVSize is on, sets its client height to fit its text wrapped at the
 * current client width. The height is recomputed after each text change, each bounds change and
 * each paint, so it follows changes in width or text.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace ALSAZO.GUI
{
    /// <summary>
    /// A label that verticaly autosizes if AutoVSize=true.
    /// The Text-property takes linebreaks (\r\n) into account, even if they don't fit into the original label.
    /// </summary>
    public class VerticallyAutosizingLabel : Label
    {
        bool autoVSize = false;
        /// <summary>
        /// Set to true to activate vertically autosizing.
        /// </summary>
        [Category("VerticallyAutosizingLabel")]
        [Description("Set to true to activate vertically autosizing.")]
        [DefaultValue(false)]
        public virtual bool AutoVSize
        {
            get { return autoVSize; }
            set
            {
                if (autoVSize != value)
                {
                    autoVSize = value;
                    // AutoSize would size the label to its text in both directions. Turning it off
                    // keeps the width under outside control, where it serves as the wrap width for
                    // the measurement.
                    if (AutoVSize && AutoSize)
                        AutoSize = false;
                    Resize();
                }
            }
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                Resize();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Resize();
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, height, specified);
            Resize();
        }

        internal virtual void Resize()
        {
            if (AutoVSize)
            {
                using (Graphics g = this.CreateGraphics())
                {
                    SizeF textSize = g.MeasureString(Text, Font, ClientSize.Width - Padding.Horizontal, StringFormat.GenericDefault);
                    // The measured height is rounded up, then vertical padding and 10 extra pixels
                    // are added. With a measured height of 26.3 and no padding this gives 27 + 0 +
                    // 10 = 37.
                    int newHeight = (int)Math.Ceiling(textSize.Height) + Padding.Vertical + 10;
                    // Resizing calls SetBoundsCore, which calls Resize again. That second pass
                    // finds the height already equal and stops, so the check is what ends the
                    // recursion.
                    if (ClientSize.Height != newHeight)
                        SetClientSizeCore(ClientSize.Width, newHeight);
                }
            }
        }
    }
}
