// Stand-in for the phone platform's start-up (not rebuilt here): device services, screen size and dialogs for the text screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Platform
{
    public static class TextPlatform
    {
        public const double Width = 360, Height = 640;
        static readonly Services services = new();
        static PhoneInfo info;

        public static void Init(string runtimePlatform = "Android")
        {
            services.Platform = runtimePlatform;
            Device.PlatformServices = services;
            Device.Info = info ??= new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            UserDialogs.Instance = new Dialogs();
            TextScreen.Subscribe();
        }

        sealed class PhoneInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new(Width * 3, Height * 3);
            public override Size ScaledScreenSize => new(Width, Height);
            public override double ScalingFactor => 3;
        }

        sealed class SystemResources : ISystemResourcesProvider
        {
            /// <summary>
            /// Returns an empty dictionary, so Device.Styles keys find nothing here, unlike a
            /// phone's platform, which supplies its system styles.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        sealed class LoopTicker : Ticker
        {
            int generation;
            protected override void EnableTimer()
            {
                int g = ++generation;
                Loop.Main.AddTimer(TimeSpan.FromMilliseconds(16), () => { if (g != generation) return false; SendSignals(); return true; });
            }
            protected override void DisableTimer() => generation++;
        }

        // The image cache's store (UriImageSource takes it at start): the text screen fetches no image, so it stays empty.
        sealed class EmptyStore : IIsolatedStorageFile
        {
            public Task CreateDirectoryAsync(string path) => Task.CompletedTask;
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(false);
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(false);
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(DateTimeOffset.MinValue);
            /// <summary>
            /// Writes go to a new MemoryStream that is then dropped, so nothing written persists.
            /// </summary>
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new MemoryStream());
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new MemoryStream());
        }

        sealed class Services : IPlatformServices
        {
            public string Platform;
            public string RuntimePlatform => Platform;
            public bool IsInvokeRequired => Environment.CurrentManagedThreadId != Loop.Main?.ThreadId;
            /// <summary>
            /// Always Light here, whatever theme the device is set to.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public void BeginInvokeOnMainThread(Action action) => Loop.Main.Post(_ => action(), null);
            public Ticker CreateTicker() => new LoopTicker();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => Loop.Main.AddTimer(interval, callback);
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
            /// <summary>
            /// Every name gives Color.Default, so named platform colors never resolve to an actual
            /// color here.
            /// </summary>
            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken token) => new HttpClient().GetStreamAsync(uri, token);
            public IIsolatedStorageFile GetUserStoreForApplication() => new EmptyStore();
            /// <summary>
            /// Only logs the link; nothing is opened.
            /// </summary>
            public void OpenUriAction(Uri uri) => TextScreen.Current?.Event("[open] " + uri);
            public void QuitApplication() => TextScreen.Current?.Quit();

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
            {
                NamedSize.Micro => 10, NamedSize.Small or NamedSize.Caption => 12, NamedSize.Medium or NamedSize.Subtitle => 16,
                NamedSize.Large => 20, NamedSize.Title => 22, NamedSize.Header => 24, _ => 14,
            };

            // Xamarin.Forms.Xaml must be among them (SetAndLoadSource and ResourceDictionary Source need it), and the app's
            // assemblies for DependencyService and exported fonts: the loaded ones plus what Xamarin.Forms users reference.
            public Assembly[] GetAssemblies()
            {
                var all = new HashSet<Assembly>(AppDomain.CurrentDomain.GetAssemblies()) { typeof(Xamarin.Forms.Xaml.Extensions).Assembly };
                if (Assembly.GetEntryAssembly() is Assembly entry) all.Add(entry);
                foreach (var a in all.ToList())
                    if (a.GetReferencedAssemblies().Any(r => r.Name == "Xamarin.Forms.Core"))
                        foreach (var r in a.GetReferencedAssemblies())
                            if (!r.Name.StartsWith("System") && !r.Name.StartsWith("Microsoft") && r.Name != "netstandard")
                                try { all.Add(Assembly.Load(r)); } catch (Exception) { }
                return all.ToArray();
            }

            /// <summary>
            /// Estimates the size from text length instead of measuring a native control: for
            /// example, "Hello" in a Label at font size 14 and width 360 comes out 39 by 19 (5 × 14
            /// × 0.55 = 38.5 wide, one line of 14 × 1.3 = 18.2 high, both rounded up).
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                double w = double.IsInfinity(widthConstraint) ? Width : widthConstraint;
                Size size = view switch
                {
                    Label l => TextSize(TextScreen.LabelText(l), l.FontSize, w, 0),
                    Button b => TextSize(b.Text, b.FontSize, w, 32),
                    Editor => new Size(w, 88),
                    InputView or Picker or DatePicker => new Size(w, 44),
                    Switch => new Size(52, 32),
                    _ => new Size(40, 40),
                };
                if (view is Button) size.Height = Math.Max(size.Height, 40);
                return new SizeRequest(size, size);
            }

            static Size TextSize(string text, double fontSize, double width, double pad)
            {
                if (string.IsNullOrEmpty(text)) return new Size(pad, 0);
                if (fontSize <= 0) fontSize = 14;
                double line = fontSize * 1.3, w = 0, h = 0;
                foreach (var part in text.Split('\n'))
                {
                    double pw = part.Length * fontSize * 0.55 + pad;
                    w = Math.Max(w, Math.Min(pw, width));
                    h += line * Math.Max(1, Math.Ceiling(pw / Math.Max(1, width)));
                }
                return new Size(Math.Ceiling(w), Math.Ceiling(h));
            }
        }

        // The dialog service the app reaches through UserDialogs.Instance: lines and answers on the text screen.
        sealed class Dialogs : IUserDialogs
        {
            public IProgressDialog Loading(string title, Action onCancel, string cancelText, bool show, MaskType? maskType)
            {
                // The cancel action, its text and the mask type are ignored, so no cancel choice
                // is ever offered.
                var d = new Progress { Title = title };
                if (show) d.Show();
                return d;
            }

            public void Toast(ToastConfig config) => TextScreen.Current?.Event("[toast] " + config.Message);

            public Task<bool> ConfirmAsync(string message) => Ask(message, "OK", "Cancel");

            public Task AlertAsync(string message) => Ask(message, null, "OK");

            static Task<bool> Ask(string message, string accept, string cancel)
            {
                var tcs = new TaskCompletionSource<bool>();
                var screen = TextScreen.Current ?? throw new InvalidOperationException("No text screen to ask on.");
                screen.Alert(null, message, accept, cancel, tcs.SetResult);
                return tcs.Task;
            }
        }

        sealed class Progress : IProgressDialog
        {
            bool shown;
            public string Title { get; set; }
            public void Show() { shown = true; TextScreen.Current?.Event("[loading] " + Title); }
            public void Hide() { if (shown) TextScreen.Current?.Event("[loading done]"); shown = false; }
            public void Dispose() => Hide();
        }
    }
}
