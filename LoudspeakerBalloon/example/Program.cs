/*
 * Command-line converter that reads one balloon file, choosing the reader by its extension, and
 * writes the same data as CLF, UNF and XHN files plus two text reports in a given directory.
 * Readers and writers share data only through static fields of BallFilesBase, so Main copies the
 * reader-side fields into the writer-side ones before any writer runs. Each output passes through
 * Written, and the && chain stops at the first failure, printing its message and returning 1.
 */
using System;
using System.IO;
using System.Linq;
using ALSAZO.Acoustic.LoudspeakerBalloon;

namespace BalloonConvert
{
	/// <summary>
	/// Reads a GDF, UNF or XHN balloon and writes it again as CLF, UNF and XHN, with a balloon
	/// report and a Format3 standard report: BalloonConvert INPUT OUTDIR
	/// </summary>
	class Program
	{
		static int Main(string[] args)
		{
			// The extension is matched case-insensitively; with the wrong argument count it stays
			// empty and falls through to the usage message.
			string sExt = args.Length == 2 ? Path.GetExtension(args[0]).ToLowerInvariant() : "";
			int iErr;
			if (sExt == ".gdf")
				iErr = new ReadBallGDF().ReadGDF(args[0]);
			else if (sExt == ".unf")
				iErr = new ReadBallUNF().ReadUNF(args[0]);
			else if (sExt == ".xhn")
				iErr = new ReadBallXHN().ReadXHN(args[0]);
			else
			{
				Console.Error.WriteLine("usage: BalloonConvert INPUT.gdf|INPUT.unf|INPUT.xhn OUTDIR");
				return 1;
			}
			if (iErr != 0)
				return Fail(iErr);

			// CreateDirectory does nothing if the folder exists; the outputs keep the input's base
			// name, so speaker.gdf becomes speaker.clf, speaker.unf and so on.
			Directory.CreateDirectory(args[1]);
			string sOut = Path.Combine(args[1], Path.GetFileNameWithoutExtension(args[0]));

			// The balloon just read, handed to the UNF and XHN writers: one sphere a frequency.
			int n = BallFilesBase.lFreqPoints;
			BallFilesBase.sSpkName = BallFilesBase.sTitle;
			BallFilesBase.eSymmetry = BallFilesBase.eSym;
			BallFilesBase.iNrOfSpheres = n;
			// Spheres are numbered 1..n, one per frequency point, so two frequencies give {1, 2};
			// lCalc refers to the same array.
			BallFilesBase.iSpheres = Enumerable.Range(1, n).ToArray();
			BallFilesBase.lCalc = BallFilesBase.iSpheres;
			BallFilesBase.dF1 = BallFilesBase.dFreq;
			// dData is assigned the same magnitude arrays the reader filled, a reference and not a
			// copy.
			BallFilesBase.dData = BallFilesBase.dUMag;
			BallFilesBase.iDataNumber = BallFilesBase.iMerPoints;
			BallFilesBase.AnglesNr = BallFilesBase.iParPoints;
			BallFilesBase.dPhi = Enumerable.Repeat(BallFilesBase.dPar, n).ToArray();
			// Every sphere gets the same symmetry angle: 90 for Symmetry3, 180 for Symmetry2, and
			// 360 for any other value.
			BallFilesBase.dSymmetry = Enumerable.Repeat(BallFilesBase.eSym == ALSAZO.Math.Balloon.Symmetry.Symmetry3 ? 90.0
				: BallFilesBase.eSym == ALSAZO.Math.Balloon.Symmetry.Symmetry2 ? 180.0 : 360.0, n).ToArray();

			return Written(sOut + ".clf", new WriteBallCLF(true).WriteCLF(sOut + ".clf"))
				&& Written(sOut + ".unf", new WriteBallUNF(true).WriteUNF(sOut + ".unf"))
				&& Written(sOut + ".xhn", new WriteBallXHN(true).WriteXHN(sOut + ".xhn"))
				&& Written(sOut + ".balloon.txt", Report(new BalloonReport()).SaveBalloonReport(sOut + ".balloon.txt"))
				&& Written(sOut + ".report.txt", Report(new StandardReport()).SaveReport(sOut + ".report.txt")) ? 0 : 1;
		}

		/// <summary>
		/// Fills either report type from the reader's fields; the measured counts repeat the grid
		/// size n times, and MethodOfMeasurement holds n nulls.
		/// </summary>
		static T Report<T>(T report) where T : ConfigBase
		{
			int n = BallFilesBase.lFreqPoints;
			report.Annotation = BallFilesBase.sTitle;
			report.Symmetry = BallFilesBase.eSym;
			report.NumberOfFrequencies = n;
			report.Frequency = BallFilesBase.dFreq;
			report.FrequencyList = BallFilesBase.dFreq;
			report.NumberPhi = BallFilesBase.iMerPoints;
			report.NumberTheta = BallFilesBase.iParPoints;
			report.Data = BallFilesBase.dUMag;
			report.MethodOfMeasurement = new string[n];
			report.MeasuredNumberPhi = Enumerable.Repeat(BallFilesBase.iMerPoints, n).ToArray();
			report.MeasuredNumberTheta = Enumerable.Repeat(BallFilesBase.iParPoints, n).ToArray();
			return report;
		}

		/// <summary>
		/// Prints the file name on success; on a nonzero code it prints the message and returns
		/// false, so the caller's &amp;&amp; chain skips the remaining outputs.
		/// </summary>
		static bool Written(string sFile, int iErr)
		{
			if (iErr != 0)
			{
				Fail(iErr);
				return false;
			}
			Console.WriteLine(sFile);
			return true;
		}

		static int Fail(int iErr)
		{
			Console.Error.WriteLine(Errors.GetErrorMessage(iErr));
			return 1;
		}
	}
}
