/*
 * Sets the lights to three integer arguments as red, green, blue; any other argument count calls
 * Hello.
 */
using Q42Hue;

namespace Example
{
    class Program
    {
        static void Main(string[] args)
        {
            IQ42HueInterface hue = new HueManager();
            if (args.Length == 3)
                hue.SetRGB(int.Parse(args[0]), int.Parse(args[1]), int.Parse(args[2]));
            else
                hue.Hello();
        }
    }
}
