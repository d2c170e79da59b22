/// <summary>
/// The report data that BalloonReport and StandardReport write. The strings start empty, so
/// the reports' checks for "" hold until a caller sets them.
/// </summary>
class ConfigBase
{
    public ALSAZO.Math.Balloon.Symmetry Symmetry;

    public string Annotation = "";
    public string Version = "";
    public string Constructor = "";
    public string SerialNr = "";
    public string LoudspeakerType = "";
    public string Operator = "";
    public string Location = "";
    public string Client = "";
    public string Datapeer = "";
    public string Conditions = "";
    public string Cross = "";
    public string SoftwareUsed = "";
    public string SoftwareCorrected = "";
    public string FrequencyWeighting = "";

    public int NumberOfFrequencies;
    public int NumberPhi;
    public int NumberTheta;
    public double[] Frequency;
    public double[] FrequencyList;
    public string[] MethodOfMeasurement;
    public int[] MeasuredNumberPhi;
    public int[] MeasuredNumberTheta;
    public double[][,] Data;
    public double[][,] NormalizedData;
    public bool HasYieldedNormalizedValues;

    public ConfigBase() { }

    public ConfigBase(bool FrequencyEditable) { }
}
