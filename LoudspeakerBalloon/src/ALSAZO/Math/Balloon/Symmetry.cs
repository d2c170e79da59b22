namespace ALSAZO.Math.Balloon
{
	/// <summary>
	/// Symmetry of a balloon measurement, numbered as the UNF codes S0, S2 and S3.
	/// </summary>
	enum Symmetry
	{
		/// <summary>No symmetry: meridians over the full 360°.</summary>
		Symmetry0,
		/// <summary>Mirrored left/right: meridians over 180°.</summary>
		Symmetry2,
		/// <summary>Quarter: meridians over 90°.</summary>
		Symmetry3
	}
}
