// The phone stand-in's platform: what Forms.Init and the platform renderers would set up on a
// phone, for Xamarin.Forms core running headless on one stand-in main thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ObriVan.Host
{
    /// <summary>
    /// The main thread's work queue. Whoever pumps it is the main thread for that while.
    /// </summary>
    public class MainThread : SynchronizationContext
    {
        /// <summary>
        /// An unbounded queue. Post adds to it from any thread, and only the thread inside Run
        /// takes from it.
        /// </summary>
        private readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        /// <summary>
        /// Set by Run and never cleared, so it keeps naming the last pumping thread after Run
        /// returns. It is null before the first Run.
        /// </summary>
        public Thread Thread { get; private set; }

        /// <summary>
        /// Only queues the work. It runs during the next Run on this context, so work posted after
        /// a Run has gone idle waits for the next one.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            // On the pumping thread the callback runs inline, because waiting for the queue from
            // there would never finish.
            if (Thread.CurrentThread == Thread)
                d(state);
            else
            {
                using (var done = new ManualResetEventSlim())
                {
                    Post(s => { d(s); done.Set(); }, state);
                    // The caller blocks until the pumping thread has run the wrapper. Before any
                    // Run, it waits until some thread starts pumping.
                    done.Wait();
                }
            }
        }

        /// <summary>
        /// Runs the action on this thread as the main thread, then what it leaves queued, until
        /// nothing has come for the idle time.
        /// </summary>
        public void Run(Action action, int idleMilliseconds = 250)
        {
            // The caller's context is kept so it can be restored in finally.
            var previous = Current;
            // With this as the current context, awaits inside the action resume through Post and
            // are run by this same loop.
            SetSynchronizationContext(this);
            Thread = Thread.CurrentThread;
            try
            {
                action?.Invoke();
                // Each item taken restarts the wait. For example, with 250 ms a continuation
                // posted 100 ms later still runs, while one posted 1000 ms later stays queued for
                // the next Run.
                while (queue.TryTake(out var work, idleMilliseconds))
                    work.Item1(work.Item2);
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }
    }

    public class HostTicker : Ticker
    {
        private readonly MainThread main;
        /// <summary>
        /// Set by EnableTimer and cleared by DisableTimer. Tick checks it before and after
        /// signalling, so a disable stops the chain.
        /// </summary>
        private bool enabled;

        public HostTicker(MainThread main) => this.main = main;

        protected override void EnableTimer()
        {
            enabled = true;
            // The tick is posted rather than run inline, so it happens after the work now running.
            main.Post(_ => Tick(), null);
        }

        protected override void DisableTimer() => enabled = false;

        /// <summary>Each tick moves animations on by a second, so they end at once.</summary>
        private void Tick()
        {
            if (!enabled)
                return;
            // For example, a 500 ms animation is finished on the first tick.
            SendSignals(1000);
            // SendSignals may disable the ticker when the last animation ends. Posting again
            // regardless would keep Run's queue from ever going idle.
            if (enabled)
                main.Post(_ => Tick(), null);
        }
    }

    public class HostPlatformServices : IPlatformServices
    {
        private readonly MainThread main;

        public HostPlatformServices(MainThread main) => this.main = main;

        /// <summary>
        /// This is also true before any Run, when main.Thread is null.
        /// </summary>
        public bool IsInvokeRequired => Thread.CurrentThread != main.Thread;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => "Host";

        public void BeginInvokeOnMainThread(Action action) => main.Post(_ => action(), null);
        public Ticker CreateTicker() => new HostTicker(main);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        /// <summary>
        /// Gives the lowercase hex MD5 of the UTF-8 bytes, always 32 characters.
        /// </summary>
        public string GetMD5Hash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("no network on the host");
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("no isolated storage on the host");
        public void OpenUriAction(Uri uri) => Console.WriteLine("[open] " + uri);
        public void QuitApplication() { }
        /// <summary>
        /// Every view measures 100 by 40, whatever the constraints.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 40));

        /// <summary>
        /// These are fixed sizes in place of the platform's font metrics. Any size not listed,
        /// Default included, is 14.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 20;
                case NamedSize.Subtitle: return 18;
                case NamedSize.Title: return 22;
                case NamedSize.Header: return 24;
                default: return 14;
            }
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            // The delay runs off the main thread and only posts the callback, which runs once Run
            // pumps it. A true return arms the next interval.
            Task.Delay(interval).ContinueWith(_ => main.Post(s => { if (callback()) StartTimer(interval, callback); }, null));
        }
    }

    public class HostDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// 1080 by 1920 pixels over 360 by 640 scaled units gives the scaling factor of 3.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    public class HostSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// Keeps Application.Properties in a JSON file of the data folder.
    /// </summary>
    public class HostProperties : IDeserializer
    {
        private readonly string path;

        public HostProperties(string dataFolder) => path = Path.Combine(dataFolder, "properties.json");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> properties = new Dictionary<string, object>();
            if (File.Exists(path))
            {
                foreach (var entry in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)))
                {
                    // JSON true and false come back as bool and numbers as double, so a stored 5
                    // reads back as 5.0. Strings and null go through GetString.
                    properties[entry.Key] = entry.Value.ValueKind == JsonValueKind.True || entry.Value.ValueKind == JsonValueKind.False
                        ? entry.Value.GetBoolean()
                        : entry.Value.ValueKind == JsonValueKind.Number ? entry.Value.GetDouble() : (object)entry.Value.GetString();
                }
            }
            // With no file yet, the result is an empty dictionary.
            return Task.FromResult(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            // Rewrites the whole file on each save.
            File.WriteAllText(path, JsonSerializer.Serialize(properties));
            return Task.CompletedTask;
        }
    }
}
