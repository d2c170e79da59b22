/*
 * Writes one balloon data file: a short header built from the annotation, Version and Constructor
 * values, then one block per frequency. Each block holds the frequency, a symmetry name derived
 * from Symmetry, a phi step computed from NumberPhi for that name, the measured phi count, and a
 * NumberPhi by NumberTheta grid in exponential notation. SaveBalloonReport calls write_header and
 * get_phi_increment, and reports any failure as a return code instead of an exception.
 */
using System;
using System.IO;

class BalloonReport : ConfigBase
{
    // Public Methods //////////////////////////////////////////////////////////////////////////

    public BalloonReport()
        : base() { }

    public BalloonReport(bool FrequencyEditable)
        : base(true) { }

    /// <summary>
    /// Returns 0 on success. Any exception, including a division by zero from get_phi_increment, is
    /// stored in Errors.LastError and gives -43.
    /// </summary>
    public int SaveBalloonReport(string FileName)
    {
        StreamWriter sw = null;
        try
        {
            string SymmetryName = "";
            string s = "";

            // Symmetry values other than these three leave SymmetryName empty, so each Frequency-y
            // line ends after the colon and get_phi_increment falls back to 5.
            switch (Symmetry)
            {
                case ALSAZO.Math.Balloon.Symmetry.Symmetry0:
                    SymmetryName = "Full";
                    break;
                case ALSAZO.Math.Balloon.Symmetry.Symmetry2:
                    SymmetryName = "RightLeft";
                    break;
                case ALSAZO.Math.Balloon.Symmetry.Symmetry3:
                    SymmetryName = "Quarter";
                    break;
            }

            sw = new StreamWriter(FileName);

            string AnnotationTrimmed = Annotation;
            // An empty annotation is replaced by the target file name without its extension, e.g.
            // "box12.txt" gives "box12".
            if (AnnotationTrimmed == "")
            {
                AnnotationTrimmed = ALSAZO.Base.IO.FileSystem.GetFileNameWithoutExtension(FileName);
            }

            write_header(sw, AnnotationTrimmed);

            for (int idx = 0; idx < NumberOfFrequencies; idx++)
            {
                s = string.Format("{0}", Frequency[idx]);
                sw.WriteLine("[Frequency-x: " + s);

                sw.WriteLine("[Frequency-y: " + SymmetryName);

                // The step depends only on NumberPhi and the symmetry, so every frequency block
                // gets the same value. A NumberPhi of 1 throws here on the first block, after the
                // header has already been written.
                double dPhi = get_phi_increment(NumberPhi, SymmetryName);
                s = string.Format("{0}", dPhi);
                sw.WriteLine("[X-Increment: " + s);

                sw.WriteLine("");

                s = string.Format("{0}", MeasuredNumberPhi[idx]);
                sw.WriteLine("[Y-Unit: " + s);

                sw.WriteLine("[Data]");

                for (int i = 0; i < NumberPhi; i++)
                {
                    for (int j = 0; j < NumberTheta; j++)
                    {
                        // Rows are phi indices and columns are theta indices. The E format gives
                        // six decimals and a three-digit exponent in the current culture, e.g. 0.5
                        // becomes 5.000000E-001.
                        s = string.Format("{0:E}", Data[idx][i, j]);
                        sw.Write(s);

                        if (j < NumberTheta - 1)
                            sw.Write(" ");
                    }
                    sw.WriteLine();
                }
            }
            sw.Close();

            return 0;
        }
        catch (Exception ex)
        {
            // sw is null when the failure happens before or while the file is opened, so closing
            // is skipped; otherwise the partly written file is closed and left on disk.
            if (sw != null)
                sw.Close();
            ALSAZO.Acoustic.LoudspeakerBalloon.Errors.LastError = ex.ToString();
            return -43;
        }
    }


    // Private Methods /////////////////////////////////////////////////////////////////////////

    private void write_header(StreamWriter sw, string AnnotationTrimmed)
    {
        sw.WriteLine("//");

        sw.WriteLine("[LSType: " + AnnotationTrimmed);

        sw.WriteLine("[Z-Unit: " + Version);

        sw.WriteLine("[ZeroPointMethod: " + Constructor);
    }

    /// <summary>
    /// Divides the symmetry's span by the gaps between count points in decimal, which keeps the
    /// fraction. For example, FULL with count 19 gives 360/18 = 20, and count 8 gives 360/7 = 51.43.
    /// A count of 1 throws DivideByZeroException. Unknown names return 5.
    /// </summary>
    private double get_phi_increment(int count, string SymmetryName)
    {
        double dPhi = 5;

        switch (SymmetryName.ToUpper())
        {
            case "QUARTER":
                dPhi = (double)(90m / (count - 1));
                break;
            case "RIGHTLEFT":
                dPhi = (double)(180m / (count - 1));
                break;
            case "FULL":
                dPhi = (double)(360m / (count - 1));
                break;
        }

        return dPhi;
    }
}
