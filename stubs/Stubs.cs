// Stand-in for the TV server's libraries, which can't be had here: only what the plugin and its
// example call.
using System.Collections.Generic;
using System.IO;

namespace TvEngine
{
    public interface ITvServerPlugin
    {
        string Author { get; }
        bool MasterOnly { get; }
        string Name { get; }
        SetupTv.SectionSettings Setup { get; }
        string Version { get; }
        void Start(TvControl.IController controller);
        void Stop();
    }
}

namespace SetupTv
{
    public class SectionSettings : System.Windows.Forms.UserControl
    {
    }
}

namespace Gentle.Framework
{
    public abstract class Persistent
    {
        public abstract void Persist();
    }
}

namespace TvDatabase
{
    // Persist() keeps the value in the file NAME.setting of the working folder.
    public class Setting : Gentle.Framework.Persistent
    {
        internal string file;
        public string Value;

        public override void Persist()
        {
            File.WriteAllText(file, Value);
        }
    }

    public class TvBusinessLayer
    {
        // Each call reads a new copy, as the host's database does.
        public Setting GetSetting(string name, string defaultValue = "")
        {
            string file = name + ".setting";
            return new Setting { file = file, Value = File.Exists(file) ? File.ReadAllText(file) : defaultValue };
        }
    }
}

namespace TvControl
{
    public enum TvResult
    {
        Succeeded,
        UnknownChannel
    }

    public interface IUser
    {
    }

    public class User : IUser
    {
        public User(string name, bool isAdmin)
        {
        }
    }

    public class VirtualCard
    {
        public string TimeShiftFileName;
    }

    public interface IController
    {
        TvResult StartTimeShifting(ref IUser user, int idChannel, out VirtualCard card);
        bool StopTimeShifting(ref IUser user);
    }

    // Tunes channel N to the file N.ts in a folder; Users are those timeshifting.
    public class FolderController : IController
    {
        private string folder;
        public HashSet<IUser> Users = new HashSet<IUser>();

        public FolderController(string folder)
        {
            this.folder = folder;
        }

        public TvResult StartTimeShifting(ref IUser user, int idChannel, out VirtualCard card)
        {
            card = new VirtualCard { TimeShiftFileName = Path.Combine(folder, idChannel + ".ts") };
            if (!File.Exists(card.TimeShiftFileName)) return TvResult.UnknownChannel;
            lock (Users) Users.Add(user);
            return TvResult.Succeeded;
        }

        public bool StopTimeShifting(ref IUser user)
        {
            lock (Users) return Users.Remove(user);
        }
    }
}
