using System;
using System.IO;
using System.Linq;
using ObriVan.Host;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObriVan.Tests
{
    /// <summary>
    /// Each test starts App on the phone stand-in with a fresh data folder.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "obrivan-test-" + Guid.NewGuid().ToString("N"));
        protected Phone Phone;

        protected void StartApp() => Phone = Phone.Start(DataFolder);

        /// <summary>Starts the app and accepts the disclaimer, which opens Home.</summary>
        protected void StartHome()
        {
            StartApp();
            Phone.Tap("Finish");
        }

        protected T ViewModel<T>() => (T)Phone.Top.BindingContext;

        protected T Find<T>(Func<T, bool> match = null) where T : Element => Phone.Find(match).First();

        protected string LastAlert => Phone.Log.LastOrDefault(x => x.StartsWith("[alert]"));

        /// <summary>
        /// A tag file of a driver: its catalog id in the static config and the given tune data
        /// (laid out as the write packet without its 4 header bytes) at page 48.
        /// </summary>
        protected TagFile Tag(int catalogId, params byte[] tuneData)
        {
            var tag = new TagFile(Path.Combine(DataFolder, "tag" + catalogId + "-" + Guid.NewGuid().ToString("N") + ".txt"));
            File.WriteAllText(tag.Path, "");
            tag.WritePage(43, new byte[] { (byte)catalogId, (byte)(catalogId >> 8), 0, 0 });
            tag.WritePage(44, new byte[] { 1, 0, 0, 0 });
            for (int i = 0; i < tuneData.Length; i += 4)
                tag.WritePage(48 + i / 4, tuneData.Skip(i).Concat(new byte[4]).Take(4).ToArray());
            return tag;
        }

        public void Dispose()
        {
            Directory.Delete(DataFolder, true);
        }
    }
}
