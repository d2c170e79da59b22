/*
 * Wraps a Curtain so it is closed when the wrapper is finalized, and defines two animations that
 * are driven by a frame index and a frame count: one hides the curtain and the other fades it out.
 */
using System.Windows.Forms;

namespace ALSAZO.GUI
{
	internal class AutoCloseCurtain
	{
		Curtain m_curtain;

		public AutoCloseCurtain()
		{
			m_curtain = new Curtain();
		}

		public Curtain Curtain
		{
			get
			{
				return m_curtain;
			}
		}

		~AutoCloseCurtain()
		{
			m_curtain.CloseCurtain();
		}
	}

	internal class HideCurtain : CurtainAnimation
	{
		public void Start(Curtain curtain)
		{
		}

		public void Step(Curtain curtain, int f, int frames)
		{
			curtain.Hide();
		}

		public void End(Curtain curtain)
		{
		}
	}

	internal class FadeCurtain : CurtainAnimation
	{
		public void Start(Curtain curtain)
		{
		}

		public void Step(Curtain curtain, int f, int frames)
		{
			// Opacity falls linearly from 1 to 0. For example, frame 3 of 10 gives 1 - 0.3 = 0.7.
			curtain.Opacity = 1.0 - ((double)f / (double)frames);
		}

		public void End(Curtain curtain)
		{
			curtain.Opacity = 0;
		}
	}
}
