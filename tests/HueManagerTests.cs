using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Q42Hue;
using Xunit;

public class HueManagerTests
{
    private static readonly List<string> requests = new List<string>();

    static HueManagerTests()
    {
        var bridge = new HttpListener();
        bridge.Prefixes.Add("http://127.0.0.1:8089/");
        bridge.Start();
        new Thread(() =>
        {
            while (true)
            {
                var context = bridge.GetContext();
                Thread.Sleep(100);
                // The request is recorded before the response is closed, so a caller that waits
                // for the answer finds it already listed.
                requests.Add(context.Request.Url.AbsolutePath + " " + new StreamReader(context.Request.InputStream).ReadToEnd());
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
    }

    public HueManagerTests()
    {
        requests.Clear();
        Environment.SetEnvironmentVariable("HUE_BRIDGE_IP", "127.0.0.1:8089");
    }

    [Fact]
    public void CreatingSetsTransitionTimeThenSetRGBSendsColour()
    {
        var path = "/api/YOUR_HUE_APP_KEY/groups/0/action ";
        var manager = new HueManager();
        Assert.Equal(new[] { path + "{\"transitiontime\":20}" }, requests);
        manager.SetRGB(0, 0, 255);
        // Blue 0,0,255 gives hue 240/360*65535 = 43690, sat 255*254/255 = 254 and bri 254;
        // transitiontime 20 is 2 seconds in tenths.
        Assert.Equal(path + "{\"on\":true,\"hue\":43690,\"sat\":254,\"bri\":254}", requests[1]);
    }

    [Fact]
    public void HelloShowsDialogAndSetRGBOnThatThreadReturns()
    {
        Form dialog = null;
        var client = new Thread(() =>
        {
            var manager = new HueManager();
            var timer = new System.Windows.Forms.Timer { Enabled = true };
            timer.Tick += (sender, e) => (dialog = Application.OpenForms[0]).Close();
            manager.Hello();
            manager.SetRGB(255, 0, 0);
        });
        client.Start();
        Assert.True(client.Join(60000));
        Assert.NotNull(dialog);
    }

    [Fact]
    public void CreatingThrowsWhenNoBridgeAnswers()
    {
        // Nothing listens on port 1, so the request sent while building the manager fails.
        Environment.SetEnvironmentVariable("HUE_BRIDGE_IP", "127.0.0.1:1");
        Assert.ThrowsAny<Exception>(() => new HueManager());
    }
}
