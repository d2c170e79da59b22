/*
 * Exercises the balloon readers, writers, reports and helpers against small files written to a
 * temporary folder for each test. Data values come from Value, which packs frequency, row and
 * column into one number, so any value read back shows where it came from. Readers fill static
 * fields of BallFilesBase that later assertions read, and the writer tests set those fields
 * directly through SetWriterFields. This shared state is why the assembly turns off parallel test
 * runs. The invariant culture is set for each test so numbers are written and parsed with a dot.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ALSAZO.Acoustic.LoudspeakerBalloon;
using ALSAZO.Base;
using ALSAZO.Math.Balloon;
using Xunit;

// The balloon data lives in static fields, and the controls share one message loop.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ALSAZO.Tests
{
    public class BalloonTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test gets its own GUID-named folder
        /// and files never collide.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "balloon-" + Guid.NewGuid().ToString("N"));

        public BalloonTests()
        {
            Directory.CreateDirectory(dir);
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            // The recursive delete removes the folder together with every file the test wrote.
            Directory.Delete(dir, true);
        }

        string Write(string name, string text)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        static double Value(int freq, int row, int col)
        {
            // Frequency 1, row 11, column 6 gives 1000 + 110 + 6 = 1116.
            return freq * 1000 + row * 10 + col;
        }

        // rows x cols values, each row led by a label when one is given
        static string Block(int freq, int rows, int cols, string sep, bool label)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < rows; i++)
            {
                var values = Enumerable.Range(0, cols).Select(k => Value(freq, i, k).ToString(CultureInfo.InvariantCulture));
                if (label)
                    values = new[] { (i * 5).ToString("0000") }.Concat(values);
                sb.AppendLine(string.Join(sep, values));
            }
            return sb.ToString();
        }

        // A GDF at a 30° grid, no symmetry: 12 meridians of 7 parallels, two frequencies.
        string Gdf()
        {
            // There are two FREQ blocks of 12 rows by 7 columns, and the second lacks Dmax. TIME
            // and BAL are written with a comma as decimal separator, which the reader must accept.
            return Write("speaker.gdf",
                "NAME\tTest speaker\nTITLE\tModel\nSYM\tnone\n" +
                "FREQ\t1000\nANG\t30\nTIME\t0,5\nBAL\t1,5\nDmax\t30\nDelta\t30\n" + Block(0, 12, 7, "\t", false) +
                "FREQ\t2000\nANG\t45\nTIME\t0,25\nBAL\t2\nDelta\t30\n" + Block(1, 12, 7, "\t", false));
        }

        [Fact]
        public void ReadGDF_ReadsHeaderAndEveryDataBlock()
        {
            // ReadGDF returns 0 on success. dUMag holds one meridian-by-parallel array per
            // frequency, so [1][11, 6] is the last value of the second block, 1116.
            Assert.Equal(0, new ReadBallGDF().ReadGDF(Gdf()));

            Assert.Equal("Test speaker", BallFilesBase.sTitle);
            Assert.Equal(2, BallFilesBase.lFreqPoints);
            Assert.Equal(new[] { 1000.0, 2000.0 }, BallFilesBase.dFreq);
            Assert.Equal(new[] { 1.5, 2.0 }, BallFilesBase.dBalance);
            Assert.Equal(12, BallFilesBase.iMerPoints);
            Assert.Equal(7, BallFilesBase.iParPoints);
            Assert.Equal(Value(1, 11, 6), BallFilesBase.dUMag[1][11, 6]);
        }

        [Fact]
        public void ReadGDF_LaterSymmetryWordWins()
        {
            // "left/up/" reads as Symmetry3, while "left/" alone gives Symmetry2 and an unknown
            // word gives Symmetry0.
            Assert.Equal(0, new ReadBallGDF().ReadGDF(Write("sym.gdf", "SYM\tleft/up/\n")));
            Assert.Equal(Symmetry.Symmetry3, BallFilesBase.eSym);

            CLFBalloonDefs defs = new CLFBalloonDefs();
            Assert.Equal(Symmetry.Symmetry3, defs.GetSymmetry("left/up/"));
            Assert.Equal(Symmetry.Symmetry2, defs.GetSymmetry("left/"));
            Assert.Equal(Symmetry.Symmetry0, defs.GetSymmetry("other"));
        }

        [Fact]
        public void ReadUNF_ReadsSymmetryResolutionAndDirectivity()
        {
            // With symmetry S2 and a 30° resolution there are 7 meridian points, the same count
            // ResolutionDescriptor gives in the last test.
            string file = Write("speaker.unf",
                "NAME\tUnf speaker\nSYMMETRY\tS2\nRESOLUTION\t30\nFREQUENCIES\t500\nANGLES\t15\nDIR\n" + Block(0, 7, 7, "\t", false));

            Assert.Equal(0, new ReadBallUNF().ReadUNF(file));

            Assert.Equal(Symmetry.Symmetry2, BallFilesBase.eSym);
            Assert.Equal(7, BallFilesBase.iMerPoints);
            Assert.Equal(new[] { 500.0 }, BallFilesBase.dFreq);
            Assert.Equal(new[] { 15.0 }, BallFilesBase.dAngle);
            Assert.Equal(Value(0, 6, 6), BallFilesBase.dUMag[0][6, 6]);
        }

        // XHN: the grid comes from BallFilesBase before the read, for the real block too; blank rows
        // in a magnitude block are skipped.
        [Fact]
        public void ReadXHN_UsesTheGridSetBeforeTheReadAndSkipsBlankRows()
        {
            string block = Block(0, 12, 7, ",", true);
            // This is the index just past the second newline, the start of row 2; inserting a
            // newline there puts a blank line between rows 1 and 2 of the magnitude block.
            int third = block.IndexOf('\n', block.IndexOf('\n') + 1) + 1;
            string file = Write("speaker.xhn", "title, Xhn speaker\n freq , 800\n angle, 10\nreal\n T0000.\n" +
                Block(1, 12, 7, ",", true) + "mag\n T0000.\n" + block.Insert(third, "\n"));

            ReadBallXHN reader = new ReadBallXHN();
            BallFilesBase.dMer = 30;
            BallFilesBase.dPar = 30;
            Assert.Equal(0, reader.ReadXHN(file));

            Assert.Equal("Xhn speaker", BallFilesBase.sTitle);
            Assert.Equal(new[] { 800.0 }, BallFilesBase.dFreq);
            Assert.Equal(new[] { 10.0 }, BallFilesBase.dAngle);
            // Finding row 2's value at index 2 shows the blank line was skipped rather than
            // counted as a row.
            Assert.Equal(Value(0, 2, 0), BallFilesBase.dUMag[0][2, 0]);
            Assert.Equal(Value(0, 11, 6), BallFilesBase.dUMag[0][11, 6]);
            // The real block was written from frequency-1 values, so 1116 here tells it apart from
            // the magnitude block.
            Assert.Equal(Value(1, 11, 6), BallFilesBase.dURea[0][11, 6]);
            // A file holding both a real and a magnitude block leaves iTypeRead at 3.
            Assert.Equal(3, BallFilesBase.iTypeRead);

            // a file that ends inside a magnitude block ends the read
            string cut = Write("cut.xhn", " freq , 800\nmag\n T0000.\n" + Block(0, 2, 7, ",", true));
            reader = new ReadBallXHN();
            // The read runs on a worker with a 5-second wait, so a reader that loops at end of
            // file fails the test instead of hanging it.
            Task<int> read = Task.Run(() => reader.ReadXHN(cut));
            Assert.True(read.Wait(5000));
            // The cut block holds only rows 0 and 1, and its last value, 10 + 6 = 16, is still
            // stored.
            Assert.Equal(Value(0, 1, 6), BallFilesBase.dUMag[0][1, 6]);
        }

        [Fact]
        public void WriteCLF_WritesTheBalloonJustRead()
        {
            new ReadBallGDF().ReadGDF(Gdf());
            string clf = Path.Combine(dir, "out.clf");

            Assert.Equal(0, new WriteBallCLF(true).WriteCLF(clf));

            string[] lines = File.ReadAllLines(clf);
            Assert.Contains("Name = Test speaker", lines);
            Assert.Contains("Sensitivity  0.00            0.00", lines);
            Assert.Contains("Angle  30.0            45.0", lines);
            // 0.25 printed with one decimal shows as 0.3.
            Assert.Contains("Delay  0.5            0.3", lines);
            Assert.Contains("Symmetry = none 12 meridians", lines);
            Assert.Contains("Data is not complex. Contents: Real/Imaginary", lines);
            Assert.Contains("Freq 2000", lines);
            Assert.Contains("1110.000000, 1111.000000, 1112.000000, 1113.000000, 1114.000000, 1115.000000, 1116.000000", lines);
            Assert.Equal("1,", lines.Last());
        }

        [Fact]
        public void WriteCLF_MarksComplexDataReadFromXHN()
        {
            ReadBallXHN reader = new ReadBallXHN();
            string file = Write("complex.xhn",
                " freq , 800\nmag\n T.\n" + Block(0, 72, 37, ",", true) + "real\n T.\n" + Block(0, 72, 37, ",", true));
            Assert.Equal(0, reader.ReadXHN(file));
            Assert.True(BallFilesBase.bCplx);

            string clf = Path.Combine(dir, "complex.clf");
            Assert.Equal(0, new WriteBallCLF(true).WriteCLF(clf));
            Assert.Contains("Data is complex. Contents: Real/Imaginary", File.ReadAllLines(clf));
        }

        static void SetWriterFields()
        {
            // The instance is discarded; only the constructor's effect on the shared static fields
            // matters, the same call the empty-CLF test uses.
            new BallFilesBase();
            BallFilesBase.sSpkName = "Writer speaker";
            BallFilesBase.eSymmetry = Symmetry.Symmetry0;
            BallFilesBase.iNrOfSpheres = 1;
            BallFilesBase.iSpheres = new[] { 1 };
            BallFilesBase.dF1 = new[] { 1000.0 };
            BallFilesBase.dPhi = new[] { 5.0 };
            BallFilesBase.lCalc = new[] { 1 };
            BallFilesBase.dSymmetry = new[] { 360.0 };
            // The single sphere is one 2 by 2 array, matching iDataNumber and AnglesNr of 2.
            BallFilesBase.dData = new[] { new double[,] { { 1, -2.5 }, { 3, 4 } } };
            BallFilesBase.iDataNumber = 2;
            BallFilesBase.AnglesNr = 2;
        }

        [Fact]
        public void WriteUNF_WritesOneAmplitudeBlockPerSphere()
        {
            SetWriterFields();
            string unf = Path.Combine(dir, "out.unf");

            Assert.Equal(0, new WriteBallUNF(true).WriteUNF(unf));

            string[] lines = File.ReadAllLines(unf);
            Assert.Contains("   Loudspeaker name=Writer speaker", lines);
            Assert.Contains("Sphere:  1.00", lines);
            Assert.Contains("Symmetry: 360deg ", lines);
            Assert.Contains("Phi: 360.00", lines);
            Assert.Contains("AmplitudeFFT: freq: 1000.00", lines);
            // The first row, 1 and -2.5, is written signed with three integer digits and six
            // decimals.
            Assert.Contains("+001.000000 -002.500000", lines);
        }

        [Fact]
        public void WriteXHN_WritesHeaderAndDataSheet()
        {
            SetWriterFields();
            string xhn = Path.Combine(dir, "out.xhn");

            Assert.Equal(0, new WriteBallXHN(true).WriteXHN(xhn));

            string[] lines = File.ReadAllLines(xhn);
            Assert.Contains(";;Symmetry: 360", lines);
            Assert.Contains("   sphere# 1", lines);
            // With dPhi at 5, the header labels the two angle columns T0000 and T0005.
            Assert.Contains(" T0000 T0005.", lines);
            Assert.Contains("   0000 { +001.000000 -002.500000", lines);
            Assert.DoesNotContain(lines, l => l.StartsWith(";; Modified by"));
        }

        /// <summary>
        /// A single-frequency report on a 13 by 2 grid of zeros except 0.5 at [1, 1], set up the
        /// same way for both report kinds.
        /// </summary>
        static T Report<T>(T report) where T : ConfigBase
        {
            report.Annotation = "Report speaker";
            report.Symmetry = Symmetry.Symmetry0;
            report.NumberOfFrequencies = 1;
            report.Frequency = report.FrequencyList = new[] { 1000.0 };
            report.MethodOfMeasurement = new[] { "free field" };
            report.NumberPhi = 13;
            report.NumberTheta = 2;
            report.MeasuredNumberPhi = new[] { 13 };
            report.MeasuredNumberTheta = new[] { 2 };
            double[,] data = new double[13, 2];
            data[1, 1] = 0.5;
            report.Data = new[] { data };
            return report;
        }

        [Fact]
        public void SaveBalloonReport_WritesOneTablePerFrequency()
        {
            string file = Path.Combine(dir, "balloon.txt");

            Assert.Equal(0, Report(new BalloonReport()).SaveBalloonReport(file));

            string[] lines = File.ReadAllLines(file);
            Assert.Contains("[LSType: Report speaker", lines);
            Assert.Contains("[Frequency-y: Full", lines);
            // 13 phi points give an increment of 360 / 12 = 30.
            Assert.Contains("[X-Increment: 30", lines);
            Assert.Contains("0.000000E+000 5.000000E-001", lines);

            BalloonReport eight = Report(new BalloonReport());
            // With 8 points the increment becomes 360 / 7 = 51.4285714285714, so the step is 360
            // divided by the point count minus one.
            eight.NumberPhi = 8;
            Assert.Equal(0, eight.SaveBalloonReport(file));
            Assert.Contains("[X-Increment: 51.4285714285714", File.ReadAllLines(file));
        }

        [Fact]
        public void SaveReport_WritesFormat3()
        {
            string file = Path.Combine(dir, "report.txt");

            Assert.Equal(0, Report(new StandardReport()).SaveReport(file));

            string[] lines = File.ReadAllLines(file);
            Assert.Equal("[Format3]", lines[0]);
            Assert.Contains("  Frequencies_in_Hz = 1000", lines);
            Assert.Contains("   [MethodOfMeasurement: free field]", lines);
            Assert.Contains("Phi/Theta    0 deg    5 deg  (phi in deg)", lines);
            // The 0.5 at data[1, 1] appears in the row labelled 5, in the second column.
            Assert.Contains("       5 |    0.00     0.50", lines);
            Assert.DoesNotContain(lines, l => l.StartsWith("  Constructor"));
        }

        [Fact]
        public void GetErrorMessage_CarriesTheLastFailure()
        {
            // A missing GDF returns -13, and GetErrorMessage for that code carries the exception
            // from the failed read.
            Assert.Equal(-13, new ReadBallGDF().ReadGDF(Path.Combine(dir, "missing.gdf")));
            string message = Errors.GetErrorMessage(-13);
            Assert.StartsWith("Error reading GDF Loudspeaker Balloon file - System.IO.FileNotFoundException", message);

            BalloonReport report = new BalloonReport();
            report.NumberOfFrequencies = 1;
            // One frequency with no data arrays fails with -43, and the stored message names the
            // NullReferenceException.
            Assert.Equal(-43, report.SaveBalloonReport(Path.Combine(dir, "failed.txt")));
            Assert.Contains("NullReferenceException", Errors.GetErrorMessage(-43));
        }

        [Fact]
        public void Readers_ReturnTheirCodeForAMissingFile()
        {
            string missing = Path.Combine(dir, "missing");
            // LastError is cleared first, so each Contains check sees only the message from the
            // read just made.
            Errors.LastError = null;
            Assert.Equal(-14, new ReadBallUNF().ReadUNF(missing));
            Assert.Contains("FileNotFoundException", Errors.LastError);
            Errors.LastError = null;
            Assert.Equal(-11, new ReadBallXHN().ReadXHN(missing));
            Assert.Contains("FileNotFoundException", Errors.LastError);
        }

        [Fact]
        public void WriteCLF_FailsWhenNothingWasRead()
        {
            new BallFilesBase();
            // With freshly reset fields there is nothing to write, and WriteCLF returns -44.
            Assert.Equal(-44, new WriteBallCLF(true).WriteCLF(Path.Combine(dir, "empty.clf")));
        }

        [Fact]
        public void ParserLine_SplitsKeepsSpacesAndReadsCommaDecimals()
        {
            ParserLine parser = new ParserLine();
            parser.Separator = ',';
            // Items are numbered from 1, and the space before "angle" stays in the item.
            parser.ParseLine(" angle, 2.5");
            Assert.Equal(2, parser.Count());
            Assert.Equal(" angle", parser.GetItem(1));
            Assert.Equal(2.5, parser.GetItemDouble(2));

            // A line of only spaces yields no items.
            parser.ParseLine("   ");
            Assert.Equal(0, parser.Count());

            parser.Separator = '\t';
            // With the comma allowed, "0,25" parses as 0.25; the tab separator keeps the comma
            // inside the item.
            parser.AllowCommaAsDecimalSeparator = true;
            parser.ParseLine("TIME\t0,25");
            Assert.Equal(0.25, parser.GetItemDouble(2));
        }

        [Fact]
        public void ResolutionDescriptor_CountsPointsPerSymmetry()
        {
            // No symmetry gives 360 / 30 = 12 meridians, Symmetry2 gives 180 / 30 + 1 = 7,
            // Symmetry3 gives 90 / 30 + 1 = 4, and a 5° step gives 180 / 5 + 1 = 37 parallels.
            Assert.Equal(12, new ResolutionDescriptor(Symmetry.Symmetry0, 180, 30, 30).GetMerPoints());
            Assert.Equal(7, new ResolutionDescriptor(Symmetry.Symmetry2, 180, 30, 30).GetMerPoints());
            Assert.Equal(4, new ResolutionDescriptor(Symmetry.Symmetry3, 180, 30, 30).GetMerPoints());
            Assert.Equal(37, new ResolutionDescriptor(Symmetry.Symmetry0, 180, 5, 5).GetParPoints());
        }
    }
}
