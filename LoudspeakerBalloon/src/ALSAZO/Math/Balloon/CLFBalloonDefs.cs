namespace ALSAZO.Math.Balloon
{
	/// <summary>
	/// Symmetry words of the GDF text and the short labels of the CLF header.
	/// </summary>
	class CLFBalloonDefs
	{
		/// <summary>
		/// "up/" wins over "left/", as in the GDF reader; anything else is no symmetry.
		/// </summary>
		public Symmetry GetSymmetry(string sSym)
		{
			if (sSym.IndexOf("up/") >= 0)
				return Symmetry.Symmetry3;
			if (sSym.IndexOf("left/") >= 0)
				return Symmetry.Symmetry2;
			return Symmetry.Symmetry0;
		}

		public string GetSymmetryLabel(Symmetry eSym, int iMerPoints)
		{
			string sWord = "none";
			if (eSym == Symmetry.Symmetry2)
				sWord = "left/";
			if (eSym == Symmetry.Symmetry3)
				sWord = "up/";
			return sWord + " " + iMerPoints + " meridians";
		}

		public string GetSphereLabel(double dSpl)
		{
			return dSpl + " deg";
		}
	}
}
