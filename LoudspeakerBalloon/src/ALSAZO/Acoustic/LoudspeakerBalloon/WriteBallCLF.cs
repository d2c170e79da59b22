/*
 * Writes the balloon data held in the BallFilesBase fields as a text file. It starts with a header
 * of metadata, sensitivity, optional delay data and format flags. For each of lFreqPoints
 * frequencies it then writes a Freq line followed by an iMerPoints by iParPoints magnitude grid,
 * and it ends with a footer and a trailer chosen by iTypeRead. Only the magnitudes in dUMag are
 * written. Any exception closes the writer, stores its text in Errors.LastError and returns -44.
 */
namespace ALSAZO.Acoustic.LoudspeakerBalloon
{
	using System;
	using System.IO;
	using ALSAZO.Base;
	using ALSAZO.Base.IO;
	using ALSAZO.Math.Balloon;

	internal class WriteBallCLF : BallFilesBase
	{
		public WriteBallCLF()
		{
		}

		public WriteBallCLF(bool bDoNotInit) : base(true)
		{
		}

		public int WriteCLF(string sFile)
		{
			StreamWriter odFile = null;
			try
			{
				odFile = new StreamWriter(sFile);
				string sSpkName = sTitle;
				// Only an empty title falls back to the file name; a path ending in A.clf gives
				// "A".
				if (sSpkName == "") 
				{
					sSpkName = FileSystem.GetFileNameWithoutExtension(sFile);
				}
				this.WriteHeader(odFile, sSpkName);
				for (int j = 0; j < lFreqPoints; j++)
				{
					odFile.WriteLine("Freq " + dFreq[j].ToString());
					for (int i = 0; i < iMerPoints; i++)
					{
						for (int k = 0; k < iParPoints; k++)
						{
							// Values use six fixed decimals in the current culture, with commas
							// between columns, e.g. a row of three reads "1.000000, 0.500000,
							// 0.250000".
							string sTemp = string.Format("{0:0.000000}", dUMag[j][i, k]);
							odFile.Write(sTemp);
							if (k < (iParPoints - 1))
								odFile.Write(", ");	// No comma if end of line.
						}
						odFile.WriteLine();
					}
				}
				this.WriteFooter(odFile);
				// iTypeRead 1, set by the GDF and UNF readers, adds "1,"; 3, set by the XHN
				// reader, adds "E"; any other value adds no trailer.
				if (iTypeRead == 1)
					odFile.WriteLine("1,");
				if (iTypeRead == 3)
				{
					odFile.WriteLine("E");
				}
				odFile.Close();
				return 0;	// no error
			} 
			catch (Exception err)
			{
				if (odFile != null)
					odFile.Close();
				Errors.LastError = err.ToString();
				return -44;
			}
		}

		private void WriteHeader(StreamWriter sw, string sSpkName)
		{
			cblBalloon = new CLFBalloonDefs();
			if (iTypeRead == 1)
				sw.WriteLine("Local Format - Loudspeaker Balloon File");
			if (iTypeRead == 3)
				sw.WriteLine("CLF Format - Loudspeaker Balloon File");
			sw.WriteLine("Generated from FRD file for speaker");
			sw.WriteLine("Name = " + sSpkName);
			sw.WriteLine();
			sw.WriteLine("Loudspeaker = " + sName);
			sw.WriteLine("Owner = " + sYourName);
			sw.WriteLine("RefTemp = " + sRefTemp);
			sw.WriteLine("AxisYN = " + sAxis);
			sw.WriteLine("Rotation = " + sRotatn);
			sw.WriteLine("Date = " + sDate);
			// Reading dFreq[0] and dFreq[lFreqPoints-1] needs at least one frequency; with none,
			// the index throws and WriteCLF returns -44.
			sw.WriteLine("Stert_Freq = " + dFreq[0].ToString());
			sw.WriteLine("End_Freq = " + dFreq[lFreqPoints - 1].ToString());
			sw.WriteLine("Comment = " + sComm);
			sw.WriteLine("Type = " + sType);
			sw.WriteLine("RefDist = " + sRefDist);
			sw.WriteLine("FormatVersion = " + sFormat);
			sw.WriteLine("Serial = " + sSerial);
			sw.WriteLine("Units = " + sUnits);
			sw.Write("Sensitivity");
			this.WriteArray(sw, dSens, 2);
			// The delay section is written only when the first balance value is nonzero.
			if (dBalance[0] != 0.0)
			{
				sw.WriteLine("Time_Delay");
				sw.Write("Angle");
				this.WriteArray(sw, dAngle, 1);
				sw.WriteLine("Angle = " + sAngle);
				sw.Write("Delay");
				this.WriteArray(sw, dDelay, 1);
				sw.WriteLine("Delay_Mode = " + sDelay);
				sw.Write("Delay (" + dBalance[0].ToString() + ")");
				sw.WriteLine(" msec");
			}
			else
			{
				sw.WriteLine("No_Delay");
			}
			sw.WriteLine("Magnitude required for Diag/Mirror symmetry is measured in +-" + cblBalloon.GetSphereLabel(dSpl));
			sw.Write("--Degrees: 0");
			this.WriteArrayAng(sw, dMagX, 30);
			sw.WriteLine("Balloon_Resolution = " + dResolution);
			string sSymLabel = cblBalloon.GetSymmetryLabel(eSym, iMerPoints);
			sw.WriteLine("Symmetry = " + sSymLabel);
			if (bGWL)
				sw.WriteLine("Data expressed in Gaussweighted Linear units.");
			else
				sw.WriteLine("Data expressed in Linear units.");
			if (bCplx)
				sw.Write("Data is complex. Contents: ");
			else
				sw.Write("Data is not complex. Contents: ");
			if (bMagPhase)
				sw.WriteLine("Magnitude/Phase");
			else
				sw.WriteLine("Real/Imaginary");
		}

		private void WriteArray(StreamWriter sw, double[] dData, int decPlaces)
		{
			int j = 0;
			while (j < lFreqPoints)
			{
				// decPlaces builds the format, e.g. 2 gives F2, so 3.14159 prints as 3.14. The
				// method reads dData[0] through dData[lFreqPoints-1].
				string sValue = string.Format("  {0:F" + decPlaces.ToString() + "}", dData[j]);
				sw.Write(sValue);
				if (j < (lFreqPoints - 1))
				{
					sw.Write("          ");
				}
				j++;
			}
			sw.WriteLine();
		}

		private void WriteArrayAng(StreamWriter sw, double[] dData, int nFixedBands)
		{
			int j = 0;
			while (j < nFixedBands)
			{
				// "0,0" rounds to whole numbers with group separators and at least two digits,
				// e.g. 1234.6 gives 1,235 and 5 gives 05 under an English culture.
				string sValue = string.Format("{0:0,0}", dData[j]);
				sw.Write(sValue);
				if (j < (nFixedBands - 1))
				{
					sw.Write("     ");
				}
				j++;
			}
			sw.WriteLine();
		}

		private void WriteFooter(StreamWriter sw)
		{
			sw.WriteLine("---------------------------------");
			sw.WriteLine("End of Loudspeaker Balloon	File");
		}
	}
}
