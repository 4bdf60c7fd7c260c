/*
 * Holds one process-wide Hue bridge client behind an eagerly created singleton, so every COM
 * object shares its connection state. ConnectHue blocks on each async setup step in turn, creating
 * the client before sending a transition time through it. SetRGB connects on demand when no client
 * exists, then sends an on-and-colour command.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Q42.HueApi.Interfaces;
using Q42.HueApi.Models.Bridge;
using Q42.HueApi;
using Q42.HueApi.ColorConverters;
using Q42.HueApi.ColorConverters.HSB;

namespace Q42Hue
{
    public sealed class Singleton
    {
        private IEnumerable<LocatedBridge> bridgeIPs;
        /// <summary>
        /// Null until RegisterApp runs; SetRGB checks it to decide whether to connect first.
        /// </summary>
        private ILocalHueClient client = null;

        private Singleton() { }

        private static readonly Singleton instance = new Singleton();

        public static Singleton Instance
        {
            get
            {
                return instance;
            }
        }
        public bool ConnectHue()
        {

            SyncBridge().GetAwaiter().GetResult();

            // Must precede SetTransitionTime, which sends through the client this creates.
            RegisterApp().GetAwaiter().GetResult();

            SetTransitionTime(2000).GetAwaiter().GetResult();

            return true;

        }

        public void SetRGB(byte r, byte g, byte b)
        {

            if (client == null) ConnectHue();

            if (client != null) this.SendCommand(r, g, b).GetAwaiter().GetResult();


        }

        async Task SyncBridge()
        {
            IBridgeLocator locator = new HttpBridgeLocator();
        }

        async Task RegisterApp()
        {
            // The environment variable wins when set; otherwise the built-in default address is
            // used.
            string ip = Environment.GetEnvironmentVariable("HUE_BRIDGE_IP") ?? "192.168.0.100";
            client = new LocalHueClient(ip);

            string key = "YOUR_HUE_APP_KEY";
            client.Initialize(key);
        }

        async Task SendCommand(byte r, byte g, byte b)
        {
            LightCommand command = new LightCommand();

            // TurnOn and SetColor chain on the same command, so one request both switches the
            // light on and sets the colour.
            command.TurnOn().SetColor(new RGBColor(r, g, b));

            await client.SendCommandAsync(command).ConfigureAwait(false);
        }

        async Task SetTransitionTime(int time)
        {
            LightCommand command = new LightCommand();
            // The 2000 passed by ConnectHue becomes a two-second transition.
            if (time != 0)
                command.TransitionTime = TimeSpan.FromMilliseconds(time);
            else
                command.TransitionTime = TimeSpan.Zero;

            await client.SendCommandAsync(command).ConfigureAwait(false);
        }

        float[] RGBToCIE(byte r, byte g, byte b)
        {
            float[] CIEXYZ = new float[2];

            float red = correctGamma(r / 255f);
            float green = correctGamma(g / 255f);
            float blue = correctGamma(b / 255f);

            float X = red * 0.664511f + green * 0.154324f + blue * 0.162028f;
            float Y = red * 0.283881f + green * 0.668433f + blue * 0.047685f;
            float Z = red * 0.000088f + green * 0.07231f + blue * 0.986039f;

            // Worked: white (255,255,255) gives X≈0.9809, Y≈1.0, Z≈1.0584, so x≈0.3227 and
            // y≈0.3290; black gives 0/0, which is NaN and is reset to 0 below.
            CIEXYZ[0] = (float)Math.Round((X / (X + Y + Z)), 4);
            CIEXYZ[1] = (float)Math.Round((Y / (X + Y + Z)), 4);
            if (float.IsNaN(CIEXYZ[0]))
            {
                CIEXYZ[0] = 0;
            }

            if (float.IsNaN(CIEXYZ[1]))
            {
                CIEXYZ[1] = 0;
            }

            return CIEXYZ;

        }

        private float correctGamma(float colour)
        {
            // Piecewise sRGB linearisation: 0.5 becomes about 0.214, while 0.02 falls in the
            // linear part and becomes about 0.0015.
            if (colour > 0.04045)
                return (float)Math.Pow((colour + 0.055f) / (1.055f), 2.4f);
            else
                return colour / 12.92F;
        }
    }
}
