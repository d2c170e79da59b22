/*
 * Declares the callback signature for animator step notifications carrying AnimatorStepEventArgs.
 */
namespace ALSAZO.GUI.HelperClasses
{
	public delegate void AnimatorStepEventHandler(object sender, AnimatorStepEventArgs e);
}
