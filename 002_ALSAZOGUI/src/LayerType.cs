namespace ALSAZO.GUI
{
    /// <summary>
    /// Which layer a projection draws on; Independent is listed apart from the two plot layers.
    /// </summary>
    public enum LayerType { Independent, Plot1, Plot2 }
}
