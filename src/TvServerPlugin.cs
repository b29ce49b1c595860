/*
 * Acts as the TV server's plugin entry point and runs a small web server between Start and Stop.
 * Start creates a new SmallWebServer and hands it the controller. Stop shuts down that same
 * instance, so Start must come first.
 */
using System;
using TvControl;
using TvEngine;

namespace StreamTv2.Plugin
{
    public class TvServerPlugin : ITvServerPlugin 
    {
        private SmallWebServer webServer;

        #region ITvServerPlugin members
 
        public string Author { get { return "Cyvitia"; } }

        public bool MasterOnly { get { return true; } }

        public string Name { get { return "Stream Tv 2"; } }

        /// <summary>
        /// Each read builds a new page, and that page loads the stored port again.
        /// </summary>
        public SetupTv.SectionSettings Setup { get { return new ConfigurePlugin(); } }

        public string Version { get { return "1.0.4.2"; } }

        public void Start(IController controller) 
        {
            webServer = new SmallWebServer();
            webServer.Start(controller);
        }

        public void Stop() 
        {
            webServer.Stop();
        }
        #endregion
    }
}
