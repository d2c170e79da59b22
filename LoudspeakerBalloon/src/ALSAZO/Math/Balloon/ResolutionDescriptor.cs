namespace ALSAZO.Math.Balloon
{
	/// <summary>
	/// Number of grid points of a balloon for its symmetry and angle steps.
	/// </summary>
	class ResolutionDescriptor
	{
		private Symmetry eSym;
		private double dSpl;
		private double dMer;
		private double dPar;

		public ResolutionDescriptor(Symmetry eSym, double dSpl, double dMer, double dPar)
		{
			this.eSym = eSym;
			this.dSpl = dSpl;
			this.dMer = dMer;
			this.dPar = dPar;
		}

		/// <summary>
		/// Meridians at dMer steps: over 360° 0° and 360° are one meridian, over the 180° and
		/// 90° spans both ends are counted.
		/// </summary>
		public int GetMerPoints()
		{
			switch (eSym)
			{
				case Symmetry.Symmetry2:
					return (int)System.Math.Round(180 / dMer) + 1;
				case Symmetry.Symmetry3:
					return (int)System.Math.Round(90 / dMer) + 1;
				default:
					return (int)System.Math.Round(360 / dMer);
			}
		}

		/// <summary>
		/// Parallels at dPar steps over dSpl, both ends counted.
		/// </summary>
		public int GetParPoints()
		{
			return (int)System.Math.Round(dSpl / dPar) + 1;
		}
	}
}
