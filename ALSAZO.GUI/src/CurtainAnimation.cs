/*
 * Declares a three-call animation contract on a Curtain: Start, Step with the current step out of
 * a total, then End.
 */
namespace ALSAZO.GUI
{
    using System.Windows.Forms;

    public interface CurtainAnimation
    {
        void Start(Curtain curtain);
        void Step(Curtain curtain, int current, int total);
        void End(Curtain curtain);
    }
}
