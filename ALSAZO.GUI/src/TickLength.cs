/*
 * Three tick mark lengths; Short, Medium and Long are values 0, 1 and 2.
 */
namespace ALSAZO.GUI
{
    public enum TickLength { Short, Medium, Long };
}
