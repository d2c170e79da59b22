/*
 * Declares the callback signature for polar layer painting, carrying PolarLayerPaintEventArgs.
 */
namespace ALSAZO.GUI
{
    public delegate void PolarLayerPaintEventHandler(object sender, PolarLayerPaintEventArgs e);
}
