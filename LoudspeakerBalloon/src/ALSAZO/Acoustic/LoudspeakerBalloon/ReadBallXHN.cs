/*
 * Reads a comma-separated balloon file whose grid size is fixed before reading, taken from the
 * symmetry text, step values and dSpl already held in BallFilesBase. Lines are recognised by
 * substrings of the lower-cased first item. Frequency lines open slots as in the other readers,
 * and mag and real blocks fill the magnitude and real grids of the current slot. It marks the
 * result as type 3 and returns 0; on any exception it closes the file, stores the text and returns
 * -11.
 */
using System;
using System.IO;
using ALSAZO.Base.IO;
using ALSAZO.Base;
using ALSAZO.Math.Balloon;

namespace ALSAZO.Acoustic.LoudspeakerBalloon
{
	class ReadBallXHN : BallFilesBase
	{
		//*******************************************************************************************
		public int ReadXHN(string sFile)
		{
			StreamReader odFile = null;
			try
			{
				// Prepare
				cblBalloon = new CLFBalloonDefs();
				cblParser = new ParserLine();

				// Read
				chSep = ',';
				cblParser.Separator = chSep;
				// sSym, dMer and dPar must be set before the call; a null sSym throws here, so the
				// method returns -11 before the file is opened.
				BallFilesBase.eSym = cblBalloon.GetSymmetry(sSym.ToLower());
				cblResDes = new ResolutionDescriptor( BallFilesBase.eSym, BallFilesBase.dSpl, BallFilesBase.dMer, BallFilesBase.dPar);
				BallFilesBase.iMerPoints = cblResDes.GetMerPoints();
				BallFilesBase.iParPoints = cblResDes.GetParPoints();

				odFile = GetReader(sFile);
				while ((sLine = odFile.ReadLine()) != null)
				{
					// Reset items read from file
					cblParser.ParseLine(sLine);
					if (cblParser.Count() > 0)
					{
						sItemA = cblParser.GetItem(1);
						sItemA = sItemA.ToLower();
						// Substring matching lets one first item trigger several branches, e.g.
						// "filename" matches name. Also, "frequency" does not match "freq "
						// because the space is required.
						if (sItemA.IndexOf("title") >= 0)
						{
							if (cblParser.Count() > 1)
								BallFilesBase.sTitle = cblParser.GetItemString(2);
						}
						if (sItemA.IndexOf("name") >= 0)
						{
							if (cblParser.Count() > 1)
								BallFilesBase.sName = cblParser.GetItemString(2);
						}
						// These two keys store item 1, the keyword item itself, not the value
						// after it.
						if (sItemA.IndexOf("ref_dist") >= 0)
						{
							BallFilesBase.sRefDist = cblParser.GetItemString(1);
						}
						if (sItemA.IndexOf("ref_temp") >= 0)
						{
							BallFilesBase.sRefTemp = cblParser.GetItemString(1);
						}
						if (sItemA.IndexOf("freq ") >= 0)
						{
							BallFilesBase.dFreq[iFreqIndex - 1] = cblParser.GetItemDouble(2);
							iFreqIndex++;
							Array.Resize(ref BallFilesBase.dFreq, iFreqIndex);
						}
						// The text angle must start at exactly index 1 of the item; an item that
						// begins with angle does not match.
						if (sItemA.IndexOf("angle") == 1)
						{
							BallFilesBase.dAngle[iFreqIndex - 2] = cblParser.GetItemDouble(2);
							Array.Resize(ref BallFilesBase.dAngle, iFreqIndex);
						}
						if (sItemA.IndexOf("delay") >= 0)
						{
							BallFilesBase.dDelay[iFreqIndex - 2] = cblParser.GetItemDouble(2);
							Array.Resize(ref BallFilesBase.dDelay, iFreqIndex);
						}
						if (sItemA.IndexOf("balance") >= 0)
						{
							BallFilesBase.dBalance[iFreqIndex - 2] = cblParser.GetItemDouble(2);
							Array.Resize(ref BallFilesBase.dBalance, iFreqIndex);
						}
						// The line after the keyword is skipped, then iMerPoints data rows are
						// read; blank rows do not count toward the total, and the end of the file ends the
						// block.
						if (sItemA.IndexOf("mag") >= 0)
						{
							// Get the values e.chunk.
							sLine = odFile.ReadLine();
							BallFilesBase.dUMag[iFreqIndex - 2] = new double[BallFilesBase.iMerPoints, BallFilesBase.iParPoints];
							int j;
							for (j = 0; j < BallFilesBase.iMerPoints; j++)
							{
								sLine = odFile.ReadLine();
								cblParser.ParseLine(sLine);
								if (cblParser.Count() > 0)
									this.FillBallDataArray(cblParser, iFreqIndex - 2, j, (cblParser.Count() - 1), 1, 2);
								else if (sLine != null)
									j--;
							}
							Array.Resize(ref BallFilesBase.dUMag, iFreqIndex);
						}
						if (sItemA.IndexOf("real") >= 0)
						{
							// bCplx is set only for a real block at iFreqIndex 2 and is never
							// cleared here.
							if (iFreqIndex == 2)
								bCplx = true;

							// Get the values e.chunk.
							sLine = odFile.ReadLine();
							BallFilesBase.dURea[iFreqIndex - 2] = new double[BallFilesBase.iMerPoints, BallFilesBase.iParPoints];
							// Unlike the mag block, blank rows here count toward the iMerPoints
							// rows.
							for (int k = 0; k < BallFilesBase.iMerPoints; k++)
							{
								sLine = odFile.ReadLine();
								cblParser.ParseLine(sLine);
								this.FillBallDataArray(cblParser, iFreqIndex - 2, k, (cblParser.Count() - 1), 2, 2);
							}
							Array.Resize(ref BallFilesBase.dURea, iFreqIndex);
						}
					}
				}
				FinalResize();

				// Type 3 makes WriteBallCLF write the CLF-format header and the "E" trailer.
				iTypeRead = 3;	// XHN format Type A

				odFile.Close();

				return 0;
			}
			catch (Exception err)
			{
				if (odFile != null)
					odFile.Close();
				Errors.LastError = err.ToString();
				return -11;
			}
		}
	}
}
