/*
 * Reads a tab-separated balloon file line by line into the static fields and per-frequency arrays
 * of BallFilesBase, keyed by the first item on each line. Header keys fill text fields, each FREQ
 * line opens a new frequency slot, and later per-frequency keys write into that slot. DMAX, SYM
 * and the first DELTA fix the grid size, and every DELTA line is followed by one grid of rows. On
 * success it returns 0 after FinalResize; on any exception it closes the file, stores the
 * exception text and returns -13.
 */
using System;
using System.IO;
using ALSAZO.Base.IO;
using ALSAZO.Base;
using ALSAZO.Math.Balloon;

namespace ALSAZO.Acoustic.LoudspeakerBalloon
{
	class ReadBallGDF : BallFilesBase
	{
		//*******************************************************************************************
		public int ReadGDF(string sFile)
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
				// Keys are compared as whole upper-cased first items, so matching ignores case but
				// "FREQS" would not match FREQ.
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
						if (string.Compare(sItemA, "COMM") == 0)
						{
							if (cblParser.Count() > 1)
								BallFilesBase.sRefDist = cblParser.GetItemString(2);
						}
						if (string.Compare(sItemA, "DATE") == 0)
						{
							if (cblParser.Count() > 1)
								BallFilesBase.sDate = cblParser.GetItemString(2);
						}
						if (string.Compare(sItemA, "TEMP") == 0)
						{
							if (cblParser.Count() > 1)
								BallFilesBase.sRefTemp = cblParser.GetItemString(2);
						}
						if (string.Compare(sItemA, "AXIS") == 0)
						{
							string sSym = cblParser.GetItem(2);
							sSym = sSym.ToUpper();
							if (string.Compare(sSym, "YES") == 0)
								BallFilesBase.iTypeRead = 3;
							if (string.Compare(sSym, "NO") == 0)
								BallFilesBase.iTypeRead = 3;
						}
						if (string.Compare(sItemA, "SYM") == 0)
						{
							string sTemp = cblParser.GetItem(2);
							sTemp = sTemp.ToLower();
							// The substring checks run in order and the last match wins: text
							// containing both "left/" and "up/" ends as Symmetry3.
							if (sTemp.IndexOf("none") >= 0)
								BallFilesBase.eSym = Symmetry.Symmetry0;
							if (sTemp.IndexOf("left/") >= 0)
								BallFilesBase.eSym = Symmetry.Symmetry2;
							if (sTemp.IndexOf("up/") >= 0)
								BallFilesBase.eSym = Symmetry.Symmetry3;
						}
						// FREQ writes slot iFreqIndex-1 and then increments, so the keys below use
						// iFreqIndex-2 to reach that same slot. For example, with iFreqIndex 3,
						// FREQ fills dFreq[2], iFreqIndex becomes 4, and a following ANG fills
						// dAngle[2]. Each resize keeps one spare slot for the next frequency.
						if (string.Compare(sItemA, "FREQ") == 0)
						{
							BallFilesBase.dFreq[iFreqIndex - 1] = cblParser.GetItemDouble(2);
							iFreqIndex++;
							Array.Resize(ref BallFilesBase.dFreq, iFreqIndex);
						}
						if (string.Compare(sItemA, "ANG") == 0)
						{
							BallFilesBase.dAngle[iFreqIndex - 2] = cblParser.GetItemDouble(2);
							Array.Resize(ref BallFilesBase.dAngle, iFreqIndex);
						}
						if (string.Compare(sItemA, "TIME") == 0)
						{
							BallFilesBase.dDelay[iFreqIndex - 2] = cblParser.GetItemDouble(2);
							Array.Resize(ref BallFilesBase.dDelay, iFreqIndex);
						}
						if (string.Compare(sItemA, "BAL") == 0)
						{
							BallFilesBase.dBalance[iFreqIndex - 2] = cblParser.GetItemDouble(2);
							Array.Resize(ref BallFilesBase.dBalance, iFreqIndex);
						}
						// Only the first DELTA computes the grid size from the symmetry and DMAX
						// seen so far, so SYM and DMAX must come before it; every later frequency
						// reuses the same iMerPoints by iParPoints grid.
						if (bIsAzimuth)
						{
							if (string.Compare(sItemA, "DMAX") == 0)
							{
								BallFilesBase.dMer = cblParser.GetItemDouble(2);
							}
							if (string.Compare(sItemA, "DELTA") == 0)
							{
								BallFilesBase.dPar = cblParser.GetItemDouble(2);
								cblResDes = new ResolutionDescriptor(BallFilesBase.eSym, BallFilesBase.dSpl, BallFilesBase.dMer, BallFilesBase.dPar);
								BallFilesBase.iMerPoints = cblResDes.GetMerPoints();
								BallFilesBase.iParPoints = cblResDes.GetParPoints();
								bIsAzimuth = false;
							}
						}
						// This also runs for the first DELTA, right after the grid size is set;
						// the next iMerPoints lines are consumed as rows whatever their content.
						if (string.Compare(sItemA, "DELTA") == 0)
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

				// The final value 1, replacing any 3 set by an AXIS line, makes WriteBallCLF write
				// the local-format header and the "1," trailer.
				iTypeRead = 1;	// GDF format type local

				odFile.Close();

				return 0;
			}
			catch (Exception err)
			{
				if (odFile != null)
					odFile.Close();
				Errors.LastError = err.ToString();
				return -13;
			}
		}
	}
}
