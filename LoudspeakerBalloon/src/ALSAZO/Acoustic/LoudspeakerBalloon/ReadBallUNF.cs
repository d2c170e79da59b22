/*
 * Reads a tab-separated balloon file into the static fields and per-frequency arrays of
 * BallFilesBase. It uses the same slot scheme as the GDF reader, but with different keys and
 * without delay or balance data. FREQUENCIES opens each frequency slot, RESOLUTION fixes a square
 * grid once, and each DIR line is followed by that grid's rows. Any exception closes the file,
 * stores its text in Errors.LastError and yields -14.
 */
using System;
using System.IO;
using ALSAZO.Base.IO;
using ALSAZO.Base;
using ALSAZO.Math.Balloon;

namespace ALSAZO.Acoustic.LoudspeakerBalloon
{
	class ReadBallUNF : BallFilesBase
	{
		//*******************************************************************************************
		public int ReadUNF(string sFile)
		{
			StreamReader odFile = null;
			try
			{
				iTypeRead = 1;
				bool bIsAzimuth = true;
				// Prepare
				cblBalloon = new CLFBalloonDefs();
				cblParser = new ParserLine();

				// Read
				chSep = '\t';
				cblParser.Separator = chSep;
				cblParser.AllowCommaAsDecimalSeparator = true;
				odFile = GetReader(sFile);
				while ((sLine = odFile.ReadLine()) != null)
				{
					// Reset items read from file
					cblParser.ParseLine(sLine);
					if (cblParser.Count() > 0)
					{
						sItemA = cblParser.GetItem(1);
						sItemA = sItemA.ToUpper();
						if (string.Compare(sItemA, "NAME") == 0)
						{
							if (cblParser.Count() > 1)
								BallFilesBase.sTitle = cblParser.GetItemString(2);
						}
						if (string.Compare(sItemA, "TITLE") == 0)
						{
							if (cblParser.Count() > 1)
								BallFilesBase.sName = cblParser.GetItemString(2);
						}
						if (string.Compare(sItemA, "DIST") == 0)
						{
							if (cblParser.Count() > 1)
								BallFilesBase.sRefDist = cblParser.GetItemString(2);
						}
						// SYM and SYMMETRY are distinct whole-item keys: SYM fills the sRefTemp
						// text, while SYMMETRY selects the enum from an exact S0, S2 or S3 value
						// and leaves eSym unchanged for anything else.
						if (string.Compare(sItemA, "SYM") == 0)
						{
							if (cblParser.Count() > 1)
								BallFilesBase.sRefTemp = cblParser.GetItemString(2);
						}
						if (string.Compare(sItemA, "SYMMETRY") == 0)
						{
							string sSym = cblParser.GetItem(2);
							sSym = sSym.ToUpper();
							if (string.Compare(sSym, "S0") == 0)
								BallFilesBase.eSym = Symmetry.Symmetry0;
							if (string.Compare(sSym, "S2") == 0)
								BallFilesBase.eSym = Symmetry.Symmetry2;
							if (string.Compare(sSym, "S3") == 0)
								BallFilesBase.eSym = Symmetry.Symmetry3;
						}
						if (string.Compare(sItemA, "FREQUENCIES") == 0)
						{
							BallFilesBase.dFreq[iFreqIndex - 1] = cblParser.GetItemDouble(2);
							iFreqIndex++;
							Array.Resize(ref BallFilesBase.dFreq, iFreqIndex);
						}
						if (string.Compare(sItemA, "ANGLES") == 0)
						{
							// ANGLES values are indexed to the frequency read last.
							BallFilesBase.dAngle[iFreqIndex - 2] = cblParser.GetItemDouble(2);
							Array.Resize(ref BallFilesBase.dAngle, iFreqIndex);
						}
						// A single step serves both directions, so dPar equals dMer. SYMMETRY must
						// come before the first RESOLUTION, because later symmetry changes do not
						// resize the grid.
						if( bIsAzimuth && (string.Compare(sItemA, "RESOLUTION") == 0))
						{
							BallFilesBase.dMer = cblParser.GetItemDouble(2);
							BallFilesBase.dPar = BallFilesBase.dMer;
							cblResDes = new ResolutionDescriptor(BallFilesBase.eSym, BallFilesBase.dSpl, BallFilesBase.dMer, BallFilesBase.dPar);
							BallFilesBase.iMerPoints = cblResDes.GetMerPoints();
							BallFilesBase.iParPoints = cblResDes.GetParPoints();
							bIsAzimuth = false;
						}
						// A DIR line before any RESOLUTION allocates grids with whatever
						// iMerPoints and iParPoints held before this call.
						if (string.Compare(sItemA, "DIR") == 0)
						{
							// Get the values e.chunk.
							BallFilesBase.dURea[iFreqIndex - 2] = new double[BallFilesBase.iMerPoints, BallFilesBase.iParPoints];
							BallFilesBase.dUMag[iFreqIndex - 2] = new double[BallFilesBase.iMerPoints, BallFilesBase.iParPoints];
							for (int j = 0; j < BallFilesBase.iMerPoints; j++)
							{
								sLine = odFile.ReadLine();
								cblParser.ParseLine(sLine);
								this.FillBallDataArray(cblParser, iFreqIndex - 2, j, cblParser.Count(), 1, 1);
							}
							Array.Resize(ref BallFilesBase.dUMag, iFreqIndex);
							Array.Resize(ref BallFilesBase.dURea, iFreqIndex);
						}
					}
				}

				FinalResize();

				// Value 1 selects the local-format header and the "1," trailer in WriteBallCLF.
				iTypeRead = 1;	// UNF format Type local

				odFile.Close();

				return 0;
			}
			catch (Exception err)
			{
				if (odFile != null)
					odFile.Close();
				Errors.LastError = err.ToString();
				return -14;
			}
		}
	}
}
