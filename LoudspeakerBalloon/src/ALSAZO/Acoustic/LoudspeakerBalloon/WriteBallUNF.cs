/*
 * Writes the balloon data held in the inherited BallFilesBase fields to a text file. The file has
 * a short header, then one block per sphere with its sphere value, symmetry span label, angle step
 * and frequency, followed by a matrix of dData values with iDataNumber rows and AnglesNr columns.
 * The span label chosen from eSymmetry is both written to the file and used by CalcAngleIncrement
 * to get the step. WriteUNF returns 0 on success; any exception closes the writer, stores its text
 * in Errors.LastError and returns -43.
 */
using ALSAZO.Base;
using ALSAZO.Base.IO;
using ALSAZO.Math.Balloon;
using System;
using System.IO;

namespace ALSAZO.Acoustic.LoudspeakerBalloon
{
    class WriteBallUNF:BallFilesBase
    {
        public WriteBallUNF()
        { }
        public WriteBallUNF(bool bDoNotInit)
            : base(true)
        { }
        public int WriteUNF(string sFile)
        {
            StreamWriter sw = null;
            try

            {
                // If eSymmetry matches none of the three checked values, the label stays empty,
                // the Symmetry line carries no span and CalcAngleIncrement falls back to its step
                // of 5.
                string symmetryString = "";
                string s = "";
                if (eSymmetry == Symmetry.Symmetry0)
                {
                    symmetryString = "360deg ";
                }
                if (eSymmetry == Symmetry.Symmetry3)
                {
                    symmetryString = "90deg ";
                }
                if (eSymmetry == Symmetry.Symmetry2)
                {
                    symmetryString = "180deg ";
                }
                sw = new StreamWriter(sFile);
                string sTemp = sSpkName;
                // An empty speaker name falls back to the file name without extension, so writing
                // to "box.unf" labels the header "box".
                if (sTemp == "")
                {
                    sTemp = FileSystem.GetFileNameWithoutExtension(sFile);
                }
                WriteHeader(sw, sTemp);
                for (int k = 0; k < iNrOfSpheres; k++)
                {
                    // Fixed-point with two decimals, right-aligned to width 5: a sphere value of 3
                    // becomes " 3.00".
                    s = String.Format("{0,5:f}", iSpheres[k]);
                    sw.WriteLine("Sphere: " + s);
                    
                    sw.WriteLine("Symmetry: " + symmetryString);

                    // The angle step is worked out from the span in the symmetry text built above.
                    double incAngle = CalcAngleIncrement(iDataNumber, symmetryString.Trim());
                    s = String.Format("{0,5:f}", incAngle);
                    sw.WriteLine("Phi: " + s);
                    sw.WriteLine("//JAMOGenerator: by_angle");

                    s = String.Format("{0,5:f}", dF1[k]);
                    sw.WriteLine("AmplitudeFFT: freq: " + s);
                    sw.WriteLine("//Amplitude: phi: theta: ");
                    // dData[k] must hold at least iDataNumber rows and AnglesNr columns; a smaller
                    // array throws inside the loop, which is caught, leaving the file partly
                    // written and returning -43.
                    for (int j = 0; j < iDataNumber; j++)
                    {

                        for (int i = 0; i < AnglesNr; i++)
                        {   // angle increments of 5deg
                            // The format always shows a sign and pads to three integer digits:
                            // -3.5 becomes "-003.500000".
                            s = String.Format("{0:+000.000000;-000.000000}", dData[k][j, i]); // in dB!
                            sw.Write(s);
                            if (i < AnglesNr - 1)
                            {
                                sw.Write(" ");
                            }
                        }
                        sw.WriteLine();
                    }
                }

                sw.Close();
                return 0;
            }
            catch (Exception e)
            {
                // sw is still null when the StreamWriter constructor itself failed, so there is
                // nothing to close.
                if (sw != null)
                    sw.Close();
                Errors.LastError = e.ToString();
                return -43;
            }
        }

        /// <summary>
        /// The parameter shadows the sSpkName field and carries the name after the file-name
        /// fallback in WriteUNF.
        /// </summary>
        private void WriteHeader(StreamWriter sw, string sSpkName)
        {
            sw.WriteLine("//header");
            sw.WriteLine("   Loudspeaker name=" + sSpkName);
            sw.WriteLine("   phi=0,90,180,270,0 ; theta=" + sMeasInfo);
            sw.WriteLine("//”Data has been written at am RallaDex LS3D measurement system”" + sCreatorPostfix);
        }
        /// <summary>
        /// Returns 5 unless sphereSize matches one of the spans, ignoring case.
        /// </summary>
        double CalcAngleIncrement(int n, string sphereSize)
        {
            double angle = 5;
           switch (sphereSize.ToUpper())
            {
                case "90DEG":
                    // Decimal division keeps the fraction: n=8 gives 90/7 = 12.86. n=1 throws
                    // DivideByZeroException.
                    angle = (double)(90m / (n - 1));
                    break;
                case "180DEG":
                    // n=3 gives 180/2 = 90.
                    angle = (double)(180m / (n - 1));
                    break;
                case "360DEG":
                    // n=5 gives 360/4 = 90.
                    angle = (double)(360m / (n - 1));
                    break;
            } 
            return angle;
        }
    }
}
