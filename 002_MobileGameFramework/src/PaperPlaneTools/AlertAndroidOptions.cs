/*
 * Android alert options. Each new instance copies the static DefaultCancelable, so changing it
 * affects only instances created afterwards.
 */
namespace PaperPlaneTools
{
    public class AlertAndroidOptions
    {
        public AlertAndroidOptions()
        {
            Cancelable = DefaultCancelable;
        }

        public bool Cancelable { get; set; }

        public static bool DefaultCancelable = true;
    }
}
