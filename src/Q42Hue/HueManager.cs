/*
 * Exposes the shared Hue singleton to COM callers; every construction reconnects it, and colour
 * calls are forwarded.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Q42Hue
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("750F4DA5-1625-40f2-9D1B-83AD1ABC67F9")]
    public class HueManager : IQ42HueInterface
    {
        public HueManager()
        {
            Singleton.Instance.ConnectHue();
        }
        public void SetRGB(int r, int g, int b)
        {
            // Ints outside 0–255 wrap when cast to byte, e.g. 300 becomes 44.
            Singleton.Instance.SetRGB((byte)r,(byte)g,(byte)b);
        }
        public void Hello()
        {
            MessageBox.Show("I am a  Managed DotNET C# COM Object Dialog"); 
        }
    }
}
