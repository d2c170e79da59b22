using System;
using System.IO;
using ALSAZO.Base;
using ALSAZO.Math.Balloon;

namespace ALSAZO.Acoustic.LoudspeakerBalloon
{
	/// <summary>
	/// The balloon data shared by the readers and writers, as static fields: a reader fills them,
	/// a writer built with bDoNotInit writes them. Every per-frequency array is kept one slot
	/// longer than its data while reading; FinalResize cuts them to the frequencies read.
	/// </summary>
	class BallFilesBase
	{
		// Read and written as CLF
		public static int iTypeRead;
		public static string sTitle, sName, sRefDist, sDate, sRefTemp, sSym;
		public static Symmetry eSym;
		public static double[] dFreq, dAngle, dDelay, dBalance, dSens, dMagX;
		public static double[][,] dUMag, dURea;
		public static int iFreqIndex;
		public static double dMer, dPar, dSpl;
		public static int iMerPoints, iParPoints, lFreqPoints;
		public static string sYourName, sAxis, sRotatn, sComm, sType, sFormat, sSerial, sUnits, sAngle, sDelay;
		public static double dResolution;
		public static bool bGWL, bCplx, bMagPhase;

		// Written as UNF and XHN
		public static Symmetry eSymmetry;
		public static string sSpkName, sMeasInfo, sCreatorPostfix, sCreatorDateTime, sSpkVendor, sSpkType, sSpkId;
		public static string sAbsorber, sPreampName, sCorrection, sTests, sVbox, sMicrophone, sNote;
		public static int iNrOfSpheres, iDataNumber, AnglesNr;
		public static int[] iSpheres, lCalc;
		public static double[] dF1, dPhi, dSymmetry;
		public static double[][,] dData, pData;
		public static bool bPressure;

		// Working state of one read or write
		protected CLFBalloonDefs cblBalloon;
		protected ParserLine cblParser;
		protected ResolutionDescriptor cblResDes;
		protected char chSep;
		protected string sLine;
		protected string sItemA;

		/// <summary>
		/// Resets the shared data for a new read, on the 5° grid over 180° that every format here
		/// uses.
		/// </summary>
		public BallFilesBase()
		{
			iTypeRead = 0;
			sTitle = sName = sRefDist = sDate = sRefTemp = "";
			sYourName = sAxis = sRotatn = sComm = sType = sFormat = sSerial = sUnits = sAngle = sDelay = "";
			sSpkName = sMeasInfo = sCreatorPostfix = sCreatorDateTime = sSpkVendor = sSpkType = sSpkId = "";
			sAbsorber = sPreampName = sCorrection = sTests = sVbox = sMicrophone = sNote = "";
			sSym = "none";
			eSym = eSymmetry = Symmetry.Symmetry0;
			iFreqIndex = 1;
			lFreqPoints = iMerPoints = iParPoints = 0;
			dFreq = new double[1];
			dAngle = new double[1];
			dDelay = new double[1];
			dBalance = new double[1];
			dSens = new double[1];
			dUMag = new double[1][,];
			dURea = new double[1][,];
			dMagX = new double[30];
			dMer = 5;
			dPar = 5;
			dSpl = 180;
			dResolution = 0;
			bGWL = bCplx = bMagPhase = bPressure = false;
		}

		/// <summary>
		/// Leaves the shared data as it is, so a writer writes what was just read.
		/// </summary>
		public BallFilesBase(bool bDoNotInit)
		{
		}

		//*******************************************************************************************
		protected StreamReader GetReader(string sFile)
		{
			return new StreamReader(sFile);
		}

		//*******************************************************************************************
		/// <summary>
		/// Puts iCount values, from item iFirstItem on, into row iRow of dUMag[iFreq] (iArray 1)
		/// or dURea[iFreq] (iArray 2).
		/// </summary>
		protected void FillBallDataArray(ParserLine cblLine, int iFreq, int iRow, int iCount, int iArray, int iFirstItem)
		{
			double[,] dTarget = (iArray == 1) ? dUMag[iFreq] : dURea[iFreq];
			for (int i = 0; i < iCount; i++)
				dTarget[iRow, i] = cblLine.GetItemDouble(iFirstItem + i);
		}

		//*******************************************************************************************
		protected void FinalResize()
		{
			lFreqPoints = iFreqIndex - 1;
			Array.Resize(ref dFreq, lFreqPoints);
			Array.Resize(ref dAngle, lFreqPoints);
			Array.Resize(ref dDelay, lFreqPoints);
			Array.Resize(ref dBalance, lFreqPoints);
			Array.Resize(ref dSens, lFreqPoints);
			Array.Resize(ref dUMag, lFreqPoints);
			Array.Resize(ref dURea, lFreqPoints);
		}
	}
}
