namespace ALSAZO.Math.Balloon
{
	/// <summary>
	/// Symmetry of a balloon measurement. The readers, the UNF writer and the reports name the
	/// same three values in their own words, so those names are aliases of the first three.
	/// </summary>
	enum Symmetry
	{
		/// <summary>No symmetry: meridians over the full 360°.</summary>
		Symmetry0,
		/// <summary>Mirrored left/right: meridians over 180°.</summary>
		Symmetry2,
		/// <summary>Quarter: meridians over 90°.</summary>
		Symmetry3,

		Symmetry_all = Symmetry0,
		Symmetry_LR = Symmetry2,
		Symmetry_L = Symmetry3,

		Full = Symmetry0,
		RightLeft = Symmetry2,
		Quarter = Symmetry3
	}
}
