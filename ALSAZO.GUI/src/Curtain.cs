using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;

namespace ALSAZO.GUI
{
    /// <summary>
    /// Curtain form
    /// </summary>
    public class Curtain : Form
    {
        private IContainer components = null;

        #region Native

        /* ShowWindow consts */
        const int SW_SHOWNA = 4;

        ///<summary> Nativly showe windows </summary>
        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        #endregion /* Native */

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Clean managed and unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // Called outside the disposing check so the snapshot bitmap and its graphics are
            // released on both dispose paths.
            DisposeBackground();

            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 292, 266 );
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Curtain";
            this.Opacity = 0.99D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Curtain";
            
            this.ResumeLayout(false);

        }

        #endregion /* Component Designer generated code */

        //Form controling animations
        private Timer animationTimer = new Timer();

        /// <summary>
        /// Timer interval in milliseconds; one animation frame is produced per tick.
        /// </summary>
        private int animationStep = 50; //Interval in miliseconds determinite animation step
        private int animationLength; //Animation lenght in miliseconds

        private CurtainAnimation animation;
        private int animationProgress;
        private int animationFinished;

        private bool hideOnClick;  //When true mouse clicks go through the shown Curtain
        private bool isShown; //True while curtain is shown

        /** Curtain control controles **/
        private Control parent;

        #region Curtain constructor

        /// <summary>
        /// Constructor for Curtain form
        /// </summary>
        public Curtain()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.animationStep = 50;
            animationTimer.Interval = this.animationStep;
            animationTimer.Tick += new EventHandler(this.AnimationTimer);

            // Not selectable so the curtain does not take focus from the window below it.
            this.SetStyle(ControlStyles.Selectable, false);
            this.UpdateStyles();

            /* Set curtain parameters */
            this.Opacity = 0.0;
            // With the 50 ms step this gives 250 / 50 + 1 = 6 frames for a display.
            this.animationLength = 250; //Slower animation by default
            this.hideOnClick = true;
        }

        #endregion /* Curtain constructor */

        #region Properties

        /// <summary>
        /// Holds animation step in miliseconds
        /// </summary>
        public int AnimationStep
        {
            get
            {
                return this.animationStep;
            }
            set
            {
                // Values of zero or below are forced to 1, since the timer needs a positive
                // interval.
                if (value <= 0)
                {
                    value = 1;
                }

                this.animationStep = value;
                animationTimer.Interval = value;

                /* To revaluate animation step */
                AnimatationLength = AnimatationLength;
            }
        }

        /// <summary>
        /// Animation length in miliseconds
        /// </summary>
        public int AnimatationLength
        {
            get
            {
                return this.animationLength;
            }
            set
            {
                // The length is held at one step or more, so at least one frame runs.
                if (value <= this.animationStep)
                {
                    value = this.animationStep;
                }

                this.animationLength = value;
            }
        }

        /// <summary>
        /// Letting clicks go through the shown Curtain
        /// </summary>
        public bool HideOnClick
        {
            get
            {
                return this.hideOnClick;
            }
            set
            {
                this.hideOnClick = value;
            }
        }

        /// <summary>
        /// Level of transparency
        /// </summary>
        public double Transparency
        {
            get
            {
                return this.Opacity;
            }
            set
            {
                // Capped just below 1.0 so the form is never set fully opaque.
                if (value > 0.999)
                {
                    value = 0.999;
                }

                this.Opacity = value;
            }
        }
        #endregion

        #region Public methods

        ///<summary>Shows curtain imidietly </summary>
        public void ShowNow()
        {
            this.HideCurtain();
            this.ShowCurtain(null);
        }

        ///<summary>Shows Curtain dialog at specified owner</summary>
        ///<param name="owner">Owner where will be the curtain displayed</param>
        public void ShowNow(IWin32Window owner)
        {
            this.HideCurtain();

            // FromHandle returns null for windows not owned by this process; then the curtain is
            // shown without tracking a parent.
            Control ctrl = Control.FromHandle(owner.Handle);

            if (ctrl != null)
            {
                this.AssignControl(ctrl);
            }

            this.ShowCurtain(owner);
        }

        ///<summary>Displayes curtain at specified window with animation defined with Animation object</summary>
        ///<param name="animation">Animation achem to be executed</param>
        public void Display(CurtainAnimation animation)
        {
            // A second call while shown is ignored; it does not restart the running animation.
            if (this.isShown == true)
            {
                return;
            }

            this.animation = animation;
            animation.Start(this);
            this.animationProgress = 0; //Resures animation from begining

            /* Set progress stop for animatoion begin */
            this.animationFinished = this.animationLength / this.animationStep + 1;
            this.isShown = true;
            this.animationTimer.Start();
        }

        /// <summary>
        /// Stopping animation imidietly and hides dialog
        /// </summary>
        public void HideCurtain()
        {
            /* Making ur transparent as posible */
            this.Transparency = 0;

            /* Stop Timer */
            this.animationTimer.Stop();
            // Cleared before unassigning so hit testing stops passing clicks through straight
            // away.
            this.isShown = false;

            /* Release parent control */
            this.UnAssignControl();

            /* Realise Curtain form */
            this.Hide();
        }

        /// <summary>
        /// Close curtain dialong
        /// </summary>
        public void CloseCurtain()
        {
            /* In case if this operation is performed from other thread */
            if (this.InvokeRequired == true)
            {
                NoParamDelegate deleg = new NoParamDelegate(this.CloseCurtain);
                this.Invoke(deleg);
                return;
            }
            /* Stop animation */
            this.HideCurtain();

            /* Close form */
            this.Close();
        }


        /// <summary>
        /// Show fading in curtai by simply applying fade-in animation  function 
        /// </summary>
        public void FadeIn()
        {
            this.Display(new FadeCurtain());
        }

        #endregion /* Public methods */

        #region Private methods
        /** Repositioning form */

        /// <summary>
        /// Assigns Curtain control to specified control
        /// </summary>
        /// <param name="ctrl">Control where to be assigned</param>
        private void AssignControl(Control ctrl)
        {
            if (this.parent != null)
            {
                // Drops the old parent's handlers first so events from two windows never move the
                // same curtain.
                UnAssignControl();
            }

            Rectangle rect = CalculateControlRectangle(ctrl);

            if (this.Bounds != rect)
            {
                this.Bounds = rect;
            }

            // Tracks the top-level window, since moving a child control's form does not raise
            // LocationChanged on the control.
            ctrl.TopLevelControl.LocationChanged
                += new EventHandler(this.OnParentPositionChanged);
            ctrl.TopLevelControl.HandleDestroyed
                += new EventHandler(this.OnParentDestroyed);

            // An existing owner is kept; only a curtain with no owner is tied to this form.
            if (this.Owner == null)
            {
                this.Owner = ctrl.TopLevelControl as Form;
                this.BringToFront();
            }

            this.parent = ctrl;
        }
        #region OnParentDetroyed, OnParentPosition

        /// <summary>
        /// Called whene Curtains parent wund has changed its position
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">EventArgs</param>
        private void OnParentPositionChanged(object sender, EventArgs e)
        {
            Rectangle rect = CalculateControlRectangle(this.parent);
            this.Left = rect.X;
            this.Top = rect.Y;
            Refresh();
        }

        /// <summary>
        /// Calculates control rect
        /// </summary>
        /// <param name="ctrl">Control to check</param>
        /// <returns>Control rectangle in screen coordinates</returns>
        private Rectangle CalculateControlRectangle(Control ctrl)
        {
            // Child controls are placed by their client area converted to screen coordinates; a
            // top-level form's Bounds are already in screen coordinates.
            if (ctrl.TopLevelControl != ctrl)
            {
                Rectangle clientArea = ctrl.Bounds;
                clientArea.X = 0;
                clientArea.Y = 0;

                return ctrl.RectangleToScreen(clientArea);
            }

            return ctrl.Bounds;
        }

        /// <summary>
        /// Unassignes Curtain control
        /// </summary>
        private void UnAssignControl()
        {
            if (this.parent != null)
            {
                if (this.parent.TopLevelControl != null)
                {
                    // Removing a new delegate works because delegates built from the same target
                    // and method compare equal.
                    this.parent.TopLevelControl.LocationChanged -=
                                    new System.EventHandler(OnParentPositionChanged);
                    this.parent.TopLevelControl.HandleDestroyed -=
                                    new System.EventHandler(OnParentDestroyed);
                }
            }
            this.parent = null;
        }

        /// <summary>
        /// Called whene Curtains parent wund is destroyed
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">EventArgs</param>
        private void OnParentDestroyed(object sender, EventArgs e)
        {
            /* Close curtain form */
            this.CloseCurtain();
        }
        #endregion
        #endregion /* Private methods */

        #region Resize and Allpha
        /// <summary>
        /// Event catch when form is beeing resized
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnResize(EventArgs e)
        {
            /* Hide Curtain in OnResize */
            this.HideCurtain();

            // The snapshot buffer must match the new size, so it is thrown away and made again on
            // every resize.
            this.DisposeBackground();

            using (Graphics graph = this.CreateGraphics())
            {
                this.backgroundBitmap = new Bitmap(this.Bounds.Width, this.Bounds.Height, graph);
                this.screenShotGraphics = Graphics.FromImage(this.backgroundBitmap);
            }

            base.OnResize(e);
        }

        /// <summary>
        /// Shows Curtain dialog over a snapshot of the screen without activating it
        /// </summary>
        /// <param name="parent">Curtain parent, where curtain will be shown</param>
        private void ShowCurtain(IWin32Window parent)
        {
            using (Graphics graphics = this.CreateGraphics())
            {
                // Copies the screen area under the curtain into the bitmap, so the form first
                // looks like what it covers.
                this.screenShotGraphics.CopyFromScreen(this.Bounds.Left, this.Bounds.Top, 0, 0, this.Bounds.Size);

                this.BackgroundImage = this.backgroundBitmap;
                this.Transparency = 0;
                this.animationProgress = 0;
            }

            // SW_SHOWNA shows the window without activating it, so the owner keeps the keyboard
            // focus.
            ShowWindow(this.Handle, SW_SHOWNA);
            this.Refresh();
        }

        /// <summary>
        /// Holds animate form for slowly fill if shown == true and dissapear if shown == false
        /// </summary>
        /// <param name="sender">Sender object; in this case <seealso cref="Curtain"></seealso></param>
        /// <param name="e">EventArgs</param>
        private void AnimationTimer(object sender, EventArgs e)
        {
            // No return after ending, so the frame callback still runs once more with progress at
            // the finished count.
            if (this.animationProgress >= this.animationFinished)
            {
                this.animation.End(this);
                this.HideCurtain();
            }

            this.animation.Step(this, this.animationProgress, this.animationFinished);
            this.animationProgress++;
        }

        /// <summary>
        /// Paints curtain only when the background snapshot exists
        /// </summary>
        /// <param name="e">PaintEventArgs</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.backgroundBitmap == null)
            {
                return;
            }

            // At the very start of a display the form is made visible on the first paint.
            if ((this.Transparency == 0) && (this.animationProgress == 0))
            {
                this.Transparency = 0.999;
            }

            base.OnPaint(e);
        }

        const int WM_ACTIVATE = 0x0006;
        const int WA_INACTIVE = 0;
        const int WM_NCHITTEST = 0x0084;
        const int HTTRANSPARENT = -1;

        /// <summary>
        /// Storing Windows Messages handling	
        /// </summary>
        /// <param name="msg">Msg</param>
        protected override void WndProc(ref Message msg)
        {
            switch (msg.Msg)
            {
                case WM_ACTIVATE:
                    int w = (int)msg.WParam;
                    // The low word of WParam holds the activation state; the high word is ignored.
                    int state = w & 0xFFFF;
                    if ((state != WA_INACTIVE) && (msg.LParam != IntPtr.Zero))
                    {
                        // LParam holds the other window in the activation change; focus is handed
                        // to it when it belongs to this process.
                        Control c = Control.FromHandle(msg.LParam);

                        if (c != null)
                        {
                            c.Focus();
                        }
                    }
                    break;

                case WM_NCHITTEST:
                    if (this.hideOnClick && this.isShown)
                    {
                        // HTTRANSPARENT sends the hit test to the window underneath, so clicks
                        // pass through while the curtain is shown.
                        msg.Result = (IntPtr)HTTRANSPARENT;
                        return;
                    }

                    break;
            }

            base.WndProc(ref msg);
        }

        #endregion

        #region Background staf section

        /*Private data members*/
        private Bitmap backgroundBitmap; //Screeen snaphot
        private Graphics screenShotGraphics; //Bitmap graphics handler

        /// <summary>
        /// Desposes backround
        /// </summary>
        private void DisposeBackground()
        {
            if (this.screenShotGraphics != null)
            {
                this.screenShotGraphics.Dispose();
            }

            // Graphics is disposed before the bitmap it draws on, since it depends on that bitmap.
            this.screenShotGraphics = null;

            /* Backround map should be dsposed at end */
            if (this.backgroundBitmap != null)
            {
                this.backgroundBitmap.Dispose();
            }

            this.backgroundBitmap = null;
        }
        #endregion /* Baground code section */

        /// <summary>
        /// Delegate for executing funcion without parameters by invocing from different thread
        /// </summary>
        private delegate void NoParamDelegate();
    }
}
