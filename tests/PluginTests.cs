/*
 * Tests the plugin end to end. Save drives the setup page and reads the result back through a new
 * plugin. The streaming test then serves channel files from the working folder over HTTP on the
 * saved port.
 */
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using StreamTv2.Plugin;
using TvControl;
using Xunit;

public class PluginTests
{
    /// <summary>
    /// This must match the port saved at the start of the streaming test, because the server reads
    /// that setting when it starts.
    /// </summary>
    private const string Url = "http://localhost:8643/";

    // Types a port on the setup page and saves it; returns what a new page shows.
    private static string Save(string port)
    {
        Control page = new TvServerPlugin().Setup;
        page.Controls.Find("textBoxHttpServerPort", true)[0].Text = port;
        ((Button)page.Controls.Find("buttonSave", true)[0]).PerformClick();
        // A fresh plugin shows the stored value, so this checks persistence and not only the text
        // box.
        return new TvServerPlugin().Setup.Controls.Find("textBoxHttpServerPort", true)[0].Text;
    }

    [Fact]
    public void SetupShowsTheSavedPortAndSavesOnlyNumbers()
    {
        Assert.Equal("8642", Save("8642"));
        // A non-numeric port is not saved, so the page still shows 8642.
        Assert.Equal("8642", Save("port"));
    }

    [Fact]
    public void StreamsChannelsOnTheSavedPortUntilStopped()
    {
        // FolderController maps channel 1 to 1.ts in the working folder.
        File.WriteAllText("1.ts", "live");
        Save("8643");
        FolderController controller = new FolderController(".");
        TvServerPlugin plugin = new TvServerPlugin();
        plugin.Start(controller);
        WebResponse response = WebRequest.Create(Url + "1").GetResponse();
        BinaryReader stream = new BinaryReader(response.GetResponseStream());
        Assert.Equal("video/mp2t", response.ContentType);
        Assert.Equal("live", Encoding.ASCII.GetString(stream.ReadBytes(4)));
        File.AppendAllText("1.ts", "more");
        // The data was appended after the first read, so this proves the server follows the
        // growing file.
        Assert.Equal("more", Encoding.ASCII.GetString(stream.ReadBytes(4)));
        // Path 2 has no file, so the controller rejects it; path x fails to parse. Both must give
        // 404.
        foreach (string path in new[] { "2", "x" })
        {
            using (WebResponse notFound = Assert.Throws<WebException>(() => WebRequest.Create(Url + path).GetResponse()).Response)
            {
                Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)notFound).StatusCode);
            }
        }
        plugin.Stop();
        Assert.Empty(stream.ReadBytes(1));
        // The serving thread removes the user in its finally block, so the count is polled for up
        // to 5 seconds.
        Assert.True(SpinWait.SpinUntil(() => controller.Users.Count == 0, 5000));
        Assert.Throws<WebException>(() => WebRequest.Create(Url + "1").GetResponse());
    }
}
