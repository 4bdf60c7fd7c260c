// Stand-in for Q42.HueApi, which no registry here serves: only what Q42Hue calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net.Http;
using System.Threading.Tasks;
using Q42.HueApi.ColorConverters;
using Q42.HueApi.Interfaces;

namespace Q42.HueApi.Interfaces
{
    /// <summary>
    /// Empty here, while the library's bridge locator interface declares methods for finding
    /// bridges.
    /// </summary>
    public interface IBridgeLocator { }

    public interface ILocalHueClient
    {
        void Initialize(string appKey);
        Task<HueResults> SendCommandAsync(LightCommand command);
    }
}

namespace Q42.HueApi.Models.Bridge
{
    public class LocatedBridge { }
}

namespace Q42.HueApi
{
    public class HttpBridgeLocator : IBridgeLocator { }

    public class HueResults { }

    public class LightCommand
    {
        // the JSON fields that it sets
        internal readonly List<string> Fields = new List<string>();

        public TimeSpan? TransitionTime
        {
            // Setting null throws here through value.Value, unlike Q42.HueApi, where a null
            // transition time is allowed and left out of the request.
            set { Fields.Add("\"transitiontime\":" + (int)(value.Value.TotalMilliseconds / 100)); }
        }

        public LightCommand TurnOn()
        {
            Fields.Add("\"on\":true");
            return this;
        }
    }

    public class LocalHueClient : ILocalHueClient
    {
        private static readonly HttpClient http = new HttpClient();
        private readonly string ip;
        private string appKey;

        public LocalHueClient(string ip)
        {
            this.ip = ip;
        }

        public void Initialize(string appKey)
        {
            this.appKey = appKey;
        }

        public async Task<HueResults> SendCommandAsync(LightCommand command)
        {
            var json = new StringContent("{" + string.Join(",", command.Fields) + "}");
            await http.PutAsync($"http://{ip}/api/{appKey}/groups/0/action", json).ConfigureAwait(false);
            return new HueResults();
        }
    }
}

namespace Q42.HueApi.ColorConverters
{
    public class RGBColor
    {
        public RGBColor(int red, int green, int blue)
        {
            Color = Color.FromArgb(red, green, blue);
        }

        public Color Color { get; }
    }
}

namespace Q42.HueApi.ColorConverters.HSB
{
    public static class LightCommandExtensions
    {
        public static LightCommand SetColor(this LightCommand command, RGBColor color)
        {
            Color c = color.Color;
            int max = Math.Max(c.R, Math.Max(c.G, c.B));
            int min = Math.Min(c.R, Math.Min(c.G, c.B));
            int sat = max == 0 ? 0 : (max - min) * 254 / max;
            command.Fields.Add($"\"hue\":{(int)(c.GetHue() / 360 * 65535)},\"sat\":{sat},\"bri\":{max * 254 / 255}");
            return command;
        }
    }
}
