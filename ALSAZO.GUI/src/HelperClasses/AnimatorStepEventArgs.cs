namespace ALSAZO.GUI.HelperClasses
{
	using System.Windows.Forms;

	#region AnimatorStepEventArgs-Class
	/// <summary>
	/// This class hold the Information which is/can be send by
	/// AnimatorStep-Events
	/// </summary>
	public class AnimatorStepEventArgs
	{				
		/// <summary>
		/// Tag holds arbitrary object that can be paassed to the animator stepper
		/// </summary>
		public object Tag;
		/// <summary>
		/// Completion in % of Animation.
		/// </summary>
		public float Completion;
		/// <summary>
		/// remaining time steps of the animation
		/// </summary>
		public int NSteps;
		/// <summary>
		/// construct an object
		/// </summary>
		/// <param name="completion">
		/// Completion in % Age (0..100) (between 0 and 100) of Animation
		/// </param>
		/// <param name="nSteps">
		/// number of remaining aniation steps
		/// </param>
		public AnimatorStepEventArgs(float completion, int nSteps, object tag) {
			// Values are stored unchecked. Animator passes 0 for Starting and 100 times the done
			// share of steps for Step.
			this.Completion = completion;
			this.NSteps = nSteps;
			this.Tag = tag;
		}
	}
	#endregion
}
