/*
 * Writes a balloon report in a bracketed text layout. A file header lists the non-empty
 * descriptive fields and the frequencies. One braced block per frequency follows, with its
 * measurement tags, a labelled grid, three extension rows of zeros and, when present, the
 * normalized grid. SaveReport writes the header, builds the shared column header in thetaHeader,
 * then loops over frequencies and calls write_measured_data3_level2 for each grid, reporting
 * failures through a return code and Errors.LastError.
 */
using System;
using System.IO;

class StandardReport : ConfigBase
{
    /// <summary>
    /// Column header line shared by every grid. UpdateHeader sets it and
    /// write_measured_data3_level2 reads it.
    /// </summary>
    private string thetaHeader;

    // Public Methods //////////////////////////////////////////////////////////////////////////

    public StandardReport()
        : base() { }

    public StandardReport(bool FrequencyEditable)
        : base(true) { }

    /// <summary>
    /// Returns 0 on success. Any exception is stored in Errors.LastError and gives -41, so
    /// callers check the code rather than catch.
    /// </summary>
    public int SaveReport(string FileName)
    {
        string AnnotationTrimmed;
        StreamWriter sw = null;
        int idx, i, j;

        try
        {
            // A null Annotation does not equal the empty string, so it is passed through and
            // concatenates as nothing in each block's Annotation tag.
            if (Annotation == "")
            {
                AnnotationTrimmed = ALSAZO.Base.IO.FileSystem.GetFileNameWithoutExtension(FileName);
            }
            else
            {
                AnnotationTrimmed = Annotation;
            }

            sw = new StreamWriter(FileName);

            // Write the header in Format 3 Level 1
            write_header3_level1(sw);

            // Must run before the loop, because every grid prints thetaHeader, which is built from
            // NumberTheta at this moment.
            UpdateHeader();

            // Write the data in Format 3 Level 2
            for (idx = 0; idx < NumberOfFrequencies; idx++)
            {
                sw.WriteLine("");

                // Write the tag for frequency i 
                sw.WriteLine("[Annotation(" + AnnotationTrimmed + ")]");
                sw.WriteLine("[Version(" + Version + ")]");

                sw.Write("   [Frequency_in_Hz: ");
                sw.Write(Frequency[idx]);
                sw.WriteLine("]");

                sw.Write("   [MethodOfMeasurement: ");
                sw.Write(MethodOfMeasurement[idx]);
                sw.WriteLine("]");

                sw.Write("   [MeasuredNumberPhi: ");
                sw.Write(MeasuredNumberPhi[idx]);
                sw.WriteLine("]");

                sw.WriteLine("   // Phi angles in rows, theta angles in columns");
                sw.WriteLine("   // All angles in degrees");

                sw.Write("   [MeasuredNumberTheta: ");
                sw.Write(MeasuredNumberTheta[idx]);
                sw.WriteLine("]");

                sw.WriteLine("   {");

                write_measured_data3_level2(sw, Data[idx]);

                sw.WriteLine("");

                // Permitted format extension rows
                for (i = 1; i < 4; i++)
                {
                    sw.Write("   [Extension row " + (i * 3).ToString() + "] ");
                    for (j = 0; j < NumberPhi; j++)
                    {
                        sw.Write("0");
                        if (j < NumberPhi - 1)
                        {
                            sw.Write(" ");
                        }
                    }
                    sw.WriteLine();
                }

                // The normalized grid sits inside the same braces, after the extension rows, and
                // reuses the same theta header.
                if (HasYieldedNormalizedValues)
                {
                    sw.WriteLine("");
                    sw.WriteLine("[Normalized Data]");
                    write_measured_data3_level2(sw, NormalizedData[idx]);
                }

                sw.WriteLine("   }");
            }
            sw.Close();

            return 0;
        }
        catch (Exception ex)
        {
            if (sw != null)
                sw.Close();
            ALSAZO.Acoustic.LoudspeakerBalloon.Errors.LastError = ex.ToString();
            return -41;
        }
    }


    // Private Methods /////////////////////////////////////////////////////////////////////////

    private void write_header3_level1(StreamWriter sw)
    {
        {
            sw.WriteLine("[Format3]");
            sw.WriteLine("");
            sw.Write("// ");
            sw.WriteLine(DateTime.Now);
            sw.WriteLine("");

            sw.WriteLine("[Balloon]");

            // Each descriptive field gets a line only when it differs from the empty string; the
            // blank line before the list appears only when Constructor is set.
            if (Constructor != "")
            {
                sw.WriteLine("");
                sw.WriteLine("  Constructor = \"" + Constructor);
            }

            if (SerialNr != "")
            {
                sw.WriteLine("  SerialNr = \"" + SerialNr);
            }

            if (LoudspeakerType != "")
            {
                sw.WriteLine("  LoudspeakerType = \"" + LoudspeakerType);
            }

            if (Operator != "")
            {
                sw.WriteLine("  Operator = \"" + Operator);
            }

            if (Location != "")
            {
                sw.WriteLine("  Location = \"" + Location);
            }

            if (Client != "")
            {
                sw.WriteLine("  Client = \"" + Client);
            }

            if (Datapeer != "")
            {
                sw.WriteLine("  Datapeer = \"" + Datapeer);
            }

            if (Conditions != "")
            {
                sw.WriteLine("  Conditions = \"" + Conditions);
            }

            if (Cross != "")
            {
                sw.WriteLine("  Cross-over = \"" + Cross);
            }

            if (SoftwareUsed != "")
            {
                sw.WriteLine("  Software = \"" + SoftwareUsed);
            }

            if (SoftwareCorrected != "")
            {
                sw.WriteLine("  SoftwareCorrected = \"" + SoftwareCorrected);
            }

            sw.Write("  Frequencies_in_Hz = ");
            // The frequency line is always written; with zero frequencies it ends right after the
            // equals sign.
            write_array(sw, FrequencyList);

            if (FrequencyWeighting != "")
            {
                sw.WriteLine("  Weighting = \"" + FrequencyWeighting);
            }

            sw.WriteLine("");
            sw.WriteLine("// Permitted format extension! It is possible to append additional");
            sw.WriteLine("// rows (directivities) and columns (averaged over phi) to the data array");
            sw.WriteLine("// using the striped symmetries (left, right, up, and down).");
        }
    }

    private void write_measured_data3_level2(StreamWriter sw, double[,] balloon)
    {
        sw.WriteLine(thetaHeader);

        for (int i = 0; i < NumberPhi; i++)
        {
            // Row angles come from the index alone in 5-degree steps, e.g. row 3 is labelled 15.
            int phi = i * 5;
            string s = string.Format("{0,5}", phi);
            sw.Write("   " + s + " |");

            for (int j = 0; j < NumberTheta; j++)
            {
                // Each value is rounded to two decimals and right-aligned in eight characters,
                // e.g. 3.14159 becomes "    3.14"; wider values are not cut.
                s = string.Format("{0:F2}", balloon[i, j]);
                s = string.Format("{0,8}", s);
                sw.Write(s);

                if (j < NumberTheta - 1)
                {
                    sw.Write(" ");
                }
            }
            sw.WriteLine();
        }
    }

    private void UpdateHeader()
    {
        // "Phi/Theta" is exactly nine characters, so the padding adds nothing. Each theta column
        // then appends a space, a four-wide angle and " deg", e.g. NumberTheta 2 gives "Phi/Theta
        // 0 deg    5 deg  (phi in deg)".
        string s = string.Format("{0,-9}", "Phi/Theta");
        thetaHeader = s;

        for (int i = 0; i < NumberTheta; i++)
        {
            int theta = i * 5;
            s = string.Format("{0,4}", theta);
            thetaHeader = thetaHeader + " " + s + " deg";
        }
        thetaHeader += "  (phi in deg)";
    }

    private void write_array(StreamWriter sw, double[] values)
    {
        // Prints the first NumberOfFrequencies entries separated by commas. An array shorter than
        // that throws IndexOutOfRangeException, which SaveReport turns into -41.
        for (int i = 0; i < NumberOfFrequencies; i++)
        {
            string s = string.Format("{0}", values[i]);
            sw.Write(s);

            if (i < NumberOfFrequencies - 1)
            {
                sw.Write(", ");
            }
        }
        sw.WriteLine();
    }
}
