/*
 * Kinds of polar layer; Plot is value 0 and so the default.
 */
namespace ALSAZO.GUI
{
    public enum PolarLayerType { Plot, Independent }
}
