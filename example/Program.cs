using System;
using System.Windows.Forms;
using StreamTv2.Plugin;
using TvControl;

// Does the TV server's part: lists the plugin, then shows its setup page or runs it.
class Program
{
    static void Main(string[] args)
    {
        TvServerPlugin plugin = new TvServerPlugin();
        Console.WriteLine(plugin.Name + " " + plugin.Version + " by " + plugin.Author);
        if (args[0] == "setup")
        {
            Form form = new Form { AutoSize = true };
            form.Controls.Add(plugin.Setup);
            Application.Run(form);
        }
        else
        {
            plugin.Start(new FolderController(args[0]));
            Console.WriteLine("Streaming; Enter stops.");
            Console.ReadLine();
            plugin.Stop();
        }
    }
}
