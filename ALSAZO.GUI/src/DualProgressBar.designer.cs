using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;


namespace ALSAZO.GUI
{
    /// <summary>
    /// Progressbar with two Scales on top of each other.
    /// </summary>
    public partial class DualProgressBar
    {
        #region Fields

        private System.ComponentModel.IContainer components;

        #endregion

        #region "  Dispose Method"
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
        #endregion
        #region "  Windows Form Designer generated code "
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DualProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DualProgressBar";
            this.Size = new System.Drawing.Size(150, 18);
            this.ResumeLayout(false);
        }
        #endregion
        #region Events

        [Category("DualProgressBar"),
         Description("Informiert über Änderungen an den Properties dieser Klasse")]
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
