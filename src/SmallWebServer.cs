/*
 * Serves live TV over HTTP. Start reads the port setting and opens the listener, then a background
 * thread accepts requests and hands each one to its own thread. Serve turns the request path into
 * a channel ID and asks the controller to timeshift that channel for a user named after the
 * client. It then streams the growing timeshift file until Stop ends listening or the client write
 * fails. Finally it stops timeshifting for that same user.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using TvControl;
using TvDatabase;

namespace StreamTv2.Plugin
{
    /// <summary>
    /// Answers GET /ID with the live stream of channel ID, tuned through the TV server's controller.
    /// </summary>
    public class SmallWebServer
    {
        private HttpListener listener = new HttpListener();
        private IController controller;

        public void Start(IController controller)
        {
            this.controller = controller;
            listener.Prefixes.Add("http://*:" + new TvBusinessLayer().GetSetting("StreamTv.Http.Port", "8080").Value + "/");
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Listen()
        {
            try
            {
                while (true)
                {
                    // GetContext blocks until a request arrives; once Stop is called it throws,
                    // and the catch below ends this loop.
                    HttpListenerContext context = listener.GetContext();
                    // Each stream runs on its own thread, so a long stream never blocks accepting
                    // the next request; context is a fresh variable each pass, so every lambda
                    // gets its own request.
                    new Thread(() => Serve(context)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
                // Stop ended GetContext.
            }
        }

        private void Serve(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            IUser user = new User(context.Request.RemoteEndPoint.ToString(), false);
            VirtualCard card;
            int idChannel;
            // A path of /5 gives channel 5, while /x or / fails to parse and gets 404 without
            // calling the controller; a channel the controller rejects also gets 404.
            if (!int.TryParse(context.Request.Url.AbsolutePath.Substring(1), out idChannel)
                || controller.StartTimeShifting(ref user, idChannel, out card) != TvResult.Succeeded)
            {
                response.StatusCode = 404;
                response.Close();
                return;
            }
            response.ContentType = "video/mp2t";
            try
            {
                // The TV server is still writing the file: follow it until the client leaves or Stop.
                using (FileStream file = new FileStream(card.TimeShiftFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    byte[] buffer = new byte[65536];
                    while (listener.IsListening)
                    {
                        int read = file.Read(buffer, 0, buffer.Length);
                        // Reading zero bytes means the reader has caught up with the writer, so it
                        // waits 100 ms and tries again instead of ending the stream.
                        if (read == 0) Thread.Sleep(100);
                        else response.OutputStream.Write(buffer, 0, read);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // This runs after both a normal end and a failed write, so every successful
                // StartTimeShifting is paired with a stop.
                controller.StopTimeShifting(ref user);
            }
        }
    }
}
