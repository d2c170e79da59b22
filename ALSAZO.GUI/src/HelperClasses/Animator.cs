using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Timers;

namespace ALSAZO.GUI.HelperClasses
{
	/// <summary>
	/// Provides continuous animation to any application.
	/// </summary>
	public class Animator : System.Windows.Forms.Timer
	{
		#region Fields

		/// <summary>
		/// Steps remaining, counting down from StepNumber to 0.
		/// </summary>
		private int			mStep;
		private int			mStartDelay;
		/// <summary>
		/// True only during the StartDelay wait, whose tick advances no step.
		/// </summary>
		private bool		mFirstRun;
		private object		mTag;
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Animation step event
        /// </summary>
		[Category("Animator"), Description("Action for each step of the animation")]
		public event AnimatorStepEventHandler Step;
        /// <summary>
        /// Starting animation event
        /// </summary>
		[Category("Animator"), Description("Action for the first step of the animation")]
		public event AnimatorStepEventHandler Starting;
		private int mStepNumber			= 10;
		private int mDuration			= 100;
		#endregion
       

		#region c'tor
		public Animator() {}
		public Animator(IContainer container) : base(container) {}
		#endregion

		#region Animation Control Methods
		public void StartAnimation () {
			StartAnimation(null);
		}
		/// <summary>
		/// Tells the Animator to begin an animation.
		/// </summary>
		/// <param name="tag">
		/// Any object that can be passed to the Animator event handler.
		/// </param>
		public void StartAnimation (object tag) {
			// Stopping first makes a second call restart from the full step count with the new
			// tag.
			this.Stop();
			mTag = tag;
			this.mStep = mStepNumber;

			// handle delayed animations
			if (mStartDelay > 0) {
				// The first tick waits StartDelay ms, and Starting fires at once. Without a delay,
				// Starting never fires.
				this.Interval	= mStartDelay;
				mFirstRun		= true;
				if (	Starting != null)
					Starting(this, new AnimatorStepEventArgs(0F, mStepNumber, mTag));
			}
			else {
				// Duration 100 with StepNumber 10 gives 10 ms per step. Duration must be at least
				// StepNumber, since the Timer rejects an Interval below 1.
				Interval		= (int)Math.Floor((double)Duration/mStepNumber);
				mFirstRun		= false;
			}
			// Start is hidden in this class, so only StartAnimation can start the timer.
			base.Start();
		}


		/// <summary>
		/// shadows Timer.Start()
		/// </summary>
		new private void Start()
		{
		}


		/// <summary>
		/// Occurs when the timer interval has elapsed.
		/// </summary>
		/// <param name="e">
		/// An 'EventArgs' that contains the event data.
		/// </param>
		protected override void OnTick(EventArgs e) {
			// Tick handlers run on every tick, including the delay tick.
			base.OnTick (e);

			// Ticks because one full AnimationStep has elapsed and another
			// has started already, so there is not longer any delay.
			if(mFirstRun) {
				mFirstRun = false;
				// The delay is over; later ticks use the per-step interval, as in StartAnimation.
				Interval = (int)Math.Floor((double)Duration/mStepNumber);
				return;
			}

			// animator is still running
			this.mStep--;
			// The timer stops before the last Step fires, so that handler sees Completion 100 and
			// NSteps 0. With 10 steps, the third tick reports 30 and 7.
			if (mStep == 0) this.Stop();
			if (Step != null)
				Step(this, new AnimatorStepEventArgs(100F*(mStepNumber - mStep)/mStepNumber, mStep, mTag));
		}
		#endregion


		#region Public Properties


		/// <summary>
		/// Gets or sets the number of AnimatorStepEvents raised within the Duration TimeSpan.
		/// </summary>
		[
			DefaultValue(10),
			Category("Animator"),
			Description("Number of AnimatorStep-Events raised within the Duration TimeSpan.")
		]
		public int StepNumber {
			get { return mStepNumber; }
			set {
				// The value is read when StartAnimation runs and on every tick, so changing it
				// mid-run alters the reported Completion.
				if (mStepNumber != value)
					mStepNumber = value;
			}
		}


		/// <summary>
		/// Gets or sets the duration of the animation in Milliseconds
		/// </summary>
		[Category("Animator"), DefaultValue(100),
		Description("Duration of the animation in Milliseconds")]
		public int Duration {
			get { return mDuration;	}
			set {mDuration = value;}
		}


		/// <summary>
		/// Gets or sets the Timespan which will elapse between StartAnimation
		/// and the first Event.
		/// </summary>
		[

		DefaultValue(0),
		Description("Timespan to elapse between the call of StartAnimation and the first AnimatorStep. Used for delayed animations."),
		Category("Animator")
		]
		public int StartDelay {
			get { return mStartDelay; }
			set { mStartDelay = value; }
		}


		/// <summary>
		/// Gets or sets the StepNumer the Animation is remaining
		/// </summary>
		[Browsable(false)]
		public int RemainingStep { get { return mStep; }}
		#endregion

		#region Disposing
		protected override void Dispose (bool disposing) {
			if ( disposing) {if (components != null) {components.Dispose();}}
			base.Dispose(disposing);
		}
		#endregion

		#region Designer Generated Code
		private void InitializeComponent () {
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}

}
