/*
 * Writes the balloon data held in the inherited BallFilesBase fields to a text file whose comment
 * lines start with ";;". A header lists the descriptive fields that are set, then each sphere gets
 * a block with name, measurement info, sphere number, theta, start frequency, calculation number
 * and a data sheet of dData rows, plus a pressure sheet when bPressure is true. Init_sCpl must run
 * before the first WriteDataSheet call because every sheet starts with the column label line it
 * stores in sCpl. WriteXHN returns 0 on success; any exception closes the writer, stores its text
 * in Errors.LastError and returns -41.
 */
using ALSAZO.Base;
using ALSAZO.Base.IO;
using ALSAZO.Math.Balloon;
using System;
using System.IO;

namespace ALSAZO.Acoustic.LoudspeakerBalloon
{
    class WriteBallXHN:BallFilesBase
    {
        public WriteBallXHN()
        { }
        public WriteBallXHN(bool bDoNotInit)
            : base(true)
        { }
        /// <summary>
        /// Column label line shared between Init_sCpl, which builds it, and WriteDataSheet, which
        /// prints it at the top of every sheet.
        /// </summary>
        private String sCpl;
        public int WriteXHN(string sFile)
        {
            StreamWriter sw = null;
            try
            {
                string sTemp = sSpkName;
                // An empty speaker name falls back to the file name without extension; the result
                // names each sphere block, not the header.
                if (sTemp == "")
                {
                    sTemp = FileSystem.GetFileNameWithoutExtension(sFile);
                }
                sw = new StreamWriter(sFile);
                WriteHeader(sw);
                // Built once, after the header, because the labels depend only on AnglesNr and
                // every sheet of every sphere reuses them.
                Init_sCpl();
                for (int n = 0; n < iNrOfSpheres; n++)
                {
                    sw.WriteLine("");
                    sw.WriteLine("   Loudspeaker name=" + sTemp);
                    sw.WriteLine("CALCULATION_RESULTS:" + sMeasInfo);
                    sw.Write("   sphere# ");
                    sw.Write(iSpheres[n]);
                    sw.WriteLine("");
                    sw.Write("   phi=0,90,180,270,0 ; theta=");
                    sw.Write(dPhi[n]);
                    sw.WriteLine(" deg :: C/1m=90dB //n=1/N; N=24");
                    sw.Write("   f1=");
                    sw.Write(dF1[n]);
                    sw.WriteLine(" Hz");
                    sw.WriteLine("   f2= 20000 Hz");
                    sw.WriteLine("   pts=1/8 octave");
                    sw.Write("   calc#= ");
                    sw.Write(lCalc[n]);
                    sw.WriteLine(";");
                    sw.WriteLine("");
                    WriteDataSheet(sw, dData[n]);
                    sw.WriteLine("");
                    for (int j = 1; j < 4; j++)
                    {
                        sw.Write("phi=" + (j * 3).ToString() + " deg: A+dB:");
                        for (int i = 0; i < iDataNumber; i++)
                        {
                            sw.Write(" ");
                            if (i < iDataNumber - 1)
                            {
                                sw.Write(" ");
                            }
                        }
                        sw.WriteLine();
                    }
                    // The pressure sheet uses pData[n] with the same row and column layout and
                    // labels as the calculated sheet.
                    if (bPressure)
                    {
                        sw.WriteLine("");
                        sw.WriteLine("PRESSURE_RESULTS:");
                        WriteDataSheet(sw, pData[n]);
                    }
                    // This marker closes each sphere block, including the last.
                    sw.WriteLine(";; End of data block");
                }
                sw.Close(); 
                return 0 ;
            }
            catch (Exception e)
            {
                if (sw != null)
                    sw.Close();
                Errors.LastError = e.ToString();
                // -41 keeps this writer's failures apart from the -43 returned by the UNF writer.
                return -41;
            }
        }

	// Write the header of the xhn file
		private void WriteHeader(StreamWriter sw) 
		{
			sw.WriteLine(";;data form extra high NEUTRAL");
			sw.WriteLine(";;");
			sw.Write(";;Date: ");
			// DateTime.Now prints local time in the current culture's format, so two writes of the
			// same data differ in this line.
			sw.WriteLine(DateTime.Now);
			sw.WriteLine(";;");

			sw.WriteLine(";;Creator:: ALSAZO.Acoustic.LS3DMeas");
			// Each optional line is written only when its field differs from the empty string; the
			// Modified by entry also gets a blank comment line before it.
			if (sCreatorPostfix != "")
			{
				sw.WriteLine(";;");
				sw.WriteLine(";; Modified by: " + sCreatorPostfix);
			}
			if (sCreatorDateTime != "")
				sw.WriteLine(";; Creator date-time: " + sCreatorDateTime);

			if (sSpkVendor != "")
				sw.WriteLine(";;SpkVendor: " + sSpkVendor);
			if (sSpkType != "")
				sw.WriteLine(";;SpkType: " + sSpkType);
			if (sSpkId != "")
				sw.WriteLine(";;SpkID: " + sSpkId);
			if (sAbsorber != "")
				sw.WriteLine(";;DampingDevice: " + sAbsorber);
			if (sPreampName != "")
				sw.WriteLine(";;Preamp: " + sPreampName);
			if (sCorrection != "")
				sw.WriteLine(";;Amplifier: " + sCorrection);
			if (sTests != "")
				sw.WriteLine(";;Test definition: " + sTests);
			if (sVbox != "")
				sw.WriteLine(";;VBox: " + sVbox);
			if (sMicrophone != "")
				sw.WriteLine(";;Microphone: " + sMicrophone);

			sw.Write(";;Symmetry: ");
            // WriteSymmetry ends the line started by the label above.
            WriteSymmetry(sw, dSymmetry);
            
			if (sNote != "")
				sw.WriteLine(";;Note: " + sNote);

			sw.WriteLine(";;");
			sw.WriteLine(";;XYZsequence :: 0 y x z");
			sw.WriteLine(";;CPLformat :: S3CPLextraHigh");
			sw.WriteLine(";; ");
		}
        private void WriteDataSheet(StreamWriter sw, double[,] daData)
        {
            sw.WriteLine(sCpl);
            for (int i = 0; i < iDataNumber; i++)
			 {
				// Rows are labelled in steps of 5, zero-padded to four digits: row 3 is "0015".
				int nr = i*5;
				string sTemp = string.Format("{0:0000}", nr);
                sw.Write("   "+sTemp+" { ");
                // daData must have at least iDataNumber rows and AnglesNr columns; otherwise the
                // throw is caught in WriteXHN, which returns -41.
                for (int j = 0; j < AnglesNr; j++)
				{
                    sTemp = string.Format("{0:+000.000000;-000.000000}", daData[i, j]);
					// A string value ignores the format text after the colon and is only
					// right-aligned to width 10; the number from the line above is already 11
					// characters, so no padding is added.
					sTemp = string.Format("{0,10:s }", sTemp);
                    sw.Write(sTemp);
                    if (j < AnglesNr - 1)
					{
						sw.Write(" "); 
					}
				}
				sw.WriteLine();
		    }
        }
        private void Init_sCpl()
        {
            sCpl = "";
            // With AnglesNr = 3 the result is " T0000 T0005 T0010.": one label per column in steps
            // of 5, ended by a period.
            for (int i = 0; i < AnglesNr; i++)
            {
                    int a = (i * 5);
                    string sTemp = string.Format("{0:0000}", a);
                    sCpl += " T" +sTemp;
            }
            sCpl += ".";
        }
        /// <summary>
        /// The parameter shadows the inherited dData field; WriteHeader passes dSymmetry, one value
        /// per sphere.
        /// </summary>
        private void WriteSymmetry(StreamWriter sw, double[] dData)
        {
            for (int i = 0; i < iNrOfSpheres; i++)
            {
                // Each value is rounded to a whole number and padded to three digits, and values
                // are joined by slashes: 90 and 180 give "090/180".
                String sTemp = String.Format("{0:000}", dData[i]);
                sw.Write(sTemp);
                if (i < iNrOfSpheres - 1)
                    sw.Write("/");
            }
            sw.WriteLine();
        }
    }
}
