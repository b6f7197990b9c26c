// Stand-in for the phone's screen and navigation (not rebuilt here): shows the current page as numbered text lines,
// takes commands (tap, type, pick, back, dialog answers), and sends the page events a phone sends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Platform
{
    public class TextScreen
    {
        // How a view embeds a page (set by the host): that page is shown in place of the view.
        public static Func<View, Page> EmbeddedPage;
        internal static TextScreen Current;
        static readonly object subscriber = new();
        static bool subscribed;

        readonly Loop loop = new();
        readonly Application app;
        readonly List<string> events = new();
        readonly List<Dialog> dialogs = new();
        readonly HashSet<Page> watched = new();
        List<Page> shown = new();
        List<Item> items;
        Page main;
        bool quit;

        sealed class Dialog { public string Text; public Func<string, bool> Answer; }
        sealed class Item { public int No; public VisualElement El; public List<string> Names = new(); public Action Tap; public Action<string> Type, Pick; }
        sealed class Owner { public VisualElement El; public Action Tap; public Item Item; }
        sealed class Frame
        {
            public StringBuilder Text = new();
            public List<Item> Items = new();
            public List<Page> Chain = new();
            public List<(Page Root, View Host)> Embedded = new();
            public string LastText;
        }

        public TextScreen(Func<Application> createApp)
        {
            Current = this;
            Loop.Main = loop;
            loop.Error = e => Event(ErrorText(e));
            loop.Idle = Sync;
            var prev = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(loop);
            try { app = createApp(); }
            finally { SynchronizationContext.SetSynchronizationContext(prev); }
            app.DescendantAdded += (s, e) => Enable(e.Element);
            loop.Post(_ => app.SendStart(), null);
            Pump();
        }

        internal static void Subscribe()
        {
            if (subscribed) return;
            subscribed = true;
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName,
                (p, a) => Current?.Alert(a.Title, a.Message, a.Accept, a.Cancel, a.SetResult));
        }

        internal void Event(string line) { lock (events) events.Add(line); }
        internal void Quit() => quit = true;

        void Pump() => loop.Pump(WaitsOnUser);
        bool WaitsOnUser() { lock (events) return dialogs.Count > 0; }

        string TakeEvents()
        {
            lock (events)
            {
                var s = string.Concat(events.Select(e => e + "\n"));
                events.Clear();
                return s;
            }
        }

        public string Render()
        {
            var f = Walk();
            items = f.Items;
            return f.Text.ToString();
        }

        public string Do(string command)
        {
            if (items == null) Render();
            command = (command ?? "").Trim();
            loop.Post(_ => Execute(command), null);
            Pump();
            return TakeEvents() + Render();
        }

        public void Run(TextReader input, TextWriter output)
        {
            bool echo = input != Console.In || Console.IsInputRedirected;
            output.WriteLine(TakeEvents() + Render());
            string line;
            while (!quit && (line = input.ReadLine()) != null && line.Trim() != "quit")
            {
                if (echo) output.WriteLine("> " + line);
                output.WriteLine(Do(line));
                output.Flush();
            }
        }

        // ---- dialogs ----

        internal void Alert(string title, string message, string accept, string cancel, Action<bool> result)
        {
            var head = string.IsNullOrEmpty(title) ? message : title + ": " + message;
            AddDialog("[alert] " + head + "  " + Buttons(accept, cancel), line =>
            {
                // Answers are typed words: a button's own text is checked first, then ok or yes
                // for accept (false when there is no accept button) and cancel or no for cancel,
                // and anything else keeps the dialog open; for AlertAsync, whose only button is
                // cancel OK, typing ok matches that button and gives false.
                bool? r = Is(line, accept) ? true : Is(line, cancel) ? false
                    : Is(line, "ok") || Is(line, "yes") ? accept != null : Is(line, "cancel") || Is(line, "no") ? false : null;
                if (r is bool b) result(b);
                return r != null;
            });
        }

        void AddDialog(string text, Func<string, bool> answer)
        {
            lock (events) dialogs.Add(new Dialog { Text = text, Answer = answer });
        }

        static string Buttons(params string[] names) => string.Join(" ", names.Where(n => n != null).Select(n => "[" + n + "]"));
        static bool Is(string line, string name) => name != null && string.Equals(line.Trim(), name.Trim(), StringComparison.OrdinalIgnoreCase);

        // ---- commands ----

        void Execute(string line)
        {
            Dialog d;
            lock (events) d = dialogs.FirstOrDefault();
            if (d != null)
            {
                if (!d.Answer(line)) Event("[?] answer the dialog: " + d.Text);
                else lock (events) dialogs.Remove(d);
                return;
            }
            if (line.Length == 0) return;
            var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string rest = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0].ToLowerInvariant())
            {
                case "back": Back(); break;
                case "tap": Find(rest, false, i => i.Tap != null, "tapped", out _)?.Tap(); break;
                case "type": { var it = Find(rest, true, i => i.Type != null, "typed into", out var arg); it?.Type(arg); break; }
                case "pick": { var it = Find(rest, true, i => i.Pick != null, "picked from", out var arg); it?.Pick(arg); break; }
                default: Event("[?] commands: tap N|text, type N|name text, pick N|name value, back, quit"); break;
            }
        }

        Item Find(string rest, bool withArg, Func<Item, bool> can, string verb, out string arg)
        {
            arg = "";
            Item it = null;
            var sp = rest.Split(' ', 2);
            if (int.TryParse(sp[0], out int n))
            {
                it = items.ElementAtOrDefault(n - 1);
                arg = sp.Length > 1 ? sp[1] : "";
                if (it == null) { Event($"[?] there is no [{n}]"); return null; }
            }
            else if (!withArg)
            {
                var usable = items.Where(can).ToList();
                it = usable.FirstOrDefault(i => i.Names.Any(x => Is(rest, x)))
                    ?? usable.FirstOrDefault(i => i.Names.Any(x => x.Contains(rest, StringComparison.OrdinalIgnoreCase)));
            }
            else
            {
                var best = items.Where(can).SelectMany(i => i.Names.Select(x => (i, x: x.Trim())))
                    .Where(p => p.x.Length > 0 && (Is(rest, p.x) || rest.StartsWith(p.x + " ", StringComparison.OrdinalIgnoreCase)))
                    .OrderByDescending(p => p.x.Length).FirstOrDefault();
                it = best.i;
                if (it != null) arg = rest.Substring(Math.Min(rest.Length, best.x.Length)).Trim();
            }
            if (it == null) { Event("[?] nothing to be " + verb + " is called '" + rest + "'"); return null; }
            if (!can(it)) { Event($"[?] [{it.No}] cannot be {verb}"); return null; }
            if (Disabled(it.El)) { Event($"[?] [{it.No}] is disabled"); return null; }
            return it;
        }

        void Back()
        {
            var f = Walk();
            foreach (var (root, _) in Enumerable.Reverse(f.Embedded))
                if (root is NavigationPage np && np.Navigation.NavigationStack.Count > 1) { np.SendBackButtonPressed(); return; }
            var top = TopPage();
            // When nothing handles back, only a line is logged, where back on a phone's first page
            // would close the app's screen.
            if (top == null || !top.SendBackButtonPressed()) Event("[back] nothing to go back to");
        }

        // ---- the platform's part: enable, lay out, Appearing/Disappearing ----

        Page TopPage() => app?.NavigationProxy.ModalStack.LastOrDefault() ?? app?.MainPage;

        static void Enable(Element e)
        {
            // Sets the flag that a phone's renderer sets when it builds a native control for the
            // element; here no native control is built.
            if (e is VisualElement v && !v.IsPlatformEnabled) v.IsPlatformEnabled = true;
        }

        static void EnableTree(Element e)
        {
            Enable(e);
            foreach (var c in ((IElementController)e).LogicalChildren.ToList()) EnableTree(c);
        }

        void Sync()
        {
            if (app == null) return;
            if (app.MainPage != main && (main = app.MainPage) != null) EnableTree(main);
            // Every root gets a fixed 360 by 640 area, with no status bar, keyboard or rotation
            // changing it as on a phone.
            var screen = new Rectangle(0, 0, TextPlatform.Width, TextPlatform.Height);
            foreach (var root in new[] { main }.Concat(app.NavigationProxy.ModalStack).Where(p => p != null))
                if (root.Bounds != screen) { EnableTree(root); root.Layout(screen); }
            var f = Walk();
            foreach (var (root, host) in f.Embedded)
            {
                if (watched.Add(root)) { EnableTree(root); root.DescendantAdded += (s, e) => Enable(e.Element); }
                var r = new Rectangle(0, 0, host.Width > 0 ? host.Width : screen.Width, host.Height > 0 ? host.Height : screen.Height);
                if (root.Bounds != r) root.Layout(r);
            }
            // Unlike a phone, Appearing and Disappearing wait for the loop to go idle: pages
            // missing from the newly walked chain get Disappearing first, innermost first, then
            // pages new to it get Appearing.
            var gone = shown.Except(f.Chain).Reverse().ToList();
            var come = f.Chain.Except(shown).ToList();
            shown = f.Chain;
            foreach (var p in gone) p.SendDisappearing();
            foreach (var p in come) p.SendAppearing();
        }

        // ---- rendering ----

        Frame Walk()
        {
            var f = new Frame();
            var page = TopPage();
            if (page == null) f.Text.AppendLine("(no page)");
            else WalkPage(f, page, 0);
            lock (events)
                if (dialogs.Count > 0) f.Text.AppendLine(dialogs[0].Text + (dialogs.Count > 1 ? $" (+{dialogs.Count - 1} more)" : ""));
            return f;
        }

        void WalkPage(Frame f, Page page, int depth)
        {
            if (page == null) return;
            f.Chain.Add(page);
            Enable(page);
            if (page is not IPageContainer<Page> && !string.IsNullOrEmpty(page.Title))
                Line(f, depth, "== " + page.Title + " ==");
            if (page.ToolbarItems.Count > 0)
                Line(f, depth, "toolbar: " + string.Join("  ", page.ToolbarItems.Select(t =>
                    No(NewItem(f, null, () => ((IMenuItemController)t).Activate(), t.Text)) + " " + t.Text)));
            switch (page)
            {
                case NavigationPage np: WalkPage(f, np.CurrentPage, depth); break;
                case TabbedPage tp:
                    Line(f, depth, "tabs: " + string.Join(" | ", tp.Children.Select(c =>
                        No(NewItem(f, null, () => tp.CurrentPage = c, c.Title)) + " " + (c == tp.CurrentPage ? "*" + c.Title + "*" : c.Title))));
                    WalkPage(f, tp.CurrentPage, depth);
                    break;
                case ContentPage cp: WalkView(f, cp.Content, depth + 1, null); break;
                default:
                    foreach (var v in ((IElementController)page).LogicalChildren.OfType<View>()) WalkView(f, v, depth + 1, null);
                    break;
            }
        }

        void WalkView(Frame f, View view, int depth, Owner owner)
        {
            if (view == null || !view.IsVisible) return;
            Enable(view);
            if (EmbeddedPage?.Invoke(view) is Page embedded)
            {
                // A renderer parents the hosted page to the page of its view, so resources flow down.
                Element host = view;
                while (host != null && !(host is Page)) host = host.Parent;
                if (embedded.Parent == null) embedded.Parent = host;
                f.Embedded.Add((embedded, view));
                WalkPage(f, embedded, depth);
                return;
            }
            var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            var own = tap == null ? owner : new Owner { El = view, Tap = () => tap.SendTapped(view) };
            switch (view)
            {
                case Label l: Text(f, depth, LabelText(l), own); return;
                case Button b:
                    var bi = NewItem(f, b, b.SendClicked, b.Text);
                    Line(f, depth, No(bi) + " [ " + b.Text + " ]" + Off(b));
                    return;
                case Entry e: Input(f, depth, e, "Entry", e.IsPassword ? new string('*', e.Text?.Length ?? 0) : e.Text, e.Placeholder, v => e.Text = v); return;
                case Editor ed: Input(f, depth, ed, "Editor", ed.Text, ed.Placeholder, v => ed.Text = v); return;
                // The typed date is parsed with the invariant culture; text it can't parse throws,
                // and the loop reports that as an error line.
                case DatePicker dp: Input(f, depth, dp, "Date", dp.Date.ToString("yyyy-MM-dd"), null, v => dp.Date = DateTime.Parse(v, CultureInfo.InvariantCulture)); return;
                case Switch sw: Toggle(f, depth, sw, "Switch: " + (sw.IsToggled ? "on" : "off"), () => sw.IsToggled = !sw.IsToggled); return;
                case Picker p:
                    var pi = NewItem(f, p, null, p.Title, f.LastText);
                    pi.Pick = v =>
                    {
                        // Choices are matched by their text, ignoring case, instead of being
                        // chosen from a list; an unknown choice leaves the selection as it was.
                        int i = p.Items.ToList().FindIndex(x => Is(v, x));
                        if (i < 0) Event($"[?] [{pi.No}] has no choice '{v}'");
                        else p.SelectedIndex = i;
                    };
                    f.LastText = null;
                    // A phone lists every choice; this line shows only the first twelve, though
                    // pick still matches any of them.
                    var choices = string.Join(" | ", p.Items.Take(12)) + (p.Items.Count > 12 ? " | ..." : "");
                    Line(f, depth, $"{No(pi)} Picker {p.Title}: {(p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "-")}  ({choices}){Off(p)}");
                    return;
            }
            var kids = ((IElementController)view).LogicalChildren.OfType<View>().Where(k => k.IsVisible);
            if (view is Grid) kids = kids.OrderBy(Grid.GetRow).ThenBy(Grid.GetColumn);
            var list = kids.ToList();
            foreach (var k in list) WalkView(f, k, list.Count > 1 ? depth + 1 : depth, own);
            if (own != owner && own.Item == null)
            {
                var name = view is Image img ? "image " + ImageName(img.Source) : view.AutomationId ?? view.GetType().Name;
                own.Item = NewItem(f, view, own.Tap, name);
                Line(f, depth, No(own.Item) + " (" + name + ")" + Off(view));
            }
        }

        void Text(Frame f, int depth, string text, Owner own)
        {
            if (string.IsNullOrWhiteSpace(text)) return;
            f.LastText = text;
            if (own == null) Line(f, depth, text);
            else if (own.Item != null) { own.Item.Names.Add(text); Line(f, depth, text); }
            else
            {
                own.Item = NewItem(f, own.El, own.Tap, text);
                Line(f, depth, No(own.Item) + " " + text + Off(own.El));
            }
        }

        void Input(Frame f, int depth, VisualElement v, string kind, string text, string placeholder, Action<string> set)
        {
            var it = NewItem(f, v, null, placeholder, f.LastText);
            // The whole value arrives in one set, so the field sees one TextChanged per command
            // rather than one per keystroke as on a phone; read-only inputs get no Type action.
            if (v is not InputView iv || !iv.IsReadOnly) it.Type = value => { Focus(v, true); set(value); Focus(v, false); };
            f.LastText = null;
            Line(f, depth, $"{No(it)} {kind}: {(string.IsNullOrEmpty(text) ? "(" + placeholder + ")" : text)}{Off(v)}");
        }

        // Typing, as on a phone, focuses the field and leaves it after (a renderer sets IsFocused so).
        static void Focus(VisualElement v, bool focused) => ((IVisualElementController)v).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);

        void Toggle(Frame f, int depth, VisualElement v, string text, Action toggle)
        {
            var it = NewItem(f, v, toggle, f.LastText);
            f.LastText = null;
            Line(f, depth, No(it) + " " + text + Off(v));
        }

        static Item NewItem(Frame f, VisualElement el, Action tap, params string[] names)
        {
            var it = new Item { No = f.Items.Count + 1, El = el, Tap = tap };
            it.Names.AddRange(names.Where(n => !string.IsNullOrWhiteSpace(n)));
            f.Items.Add(it);
            return it;
        }

        static string No(Item it) => "[" + it.No + "]";
        static string Off(VisualElement v) => Disabled(v) ? " (disabled)" : "";

        // As on a phone, a disabled layout passes no touch to what it holds.
        static bool Disabled(Element e) => e != null && (e is VisualElement v && !v.IsEnabled || Disabled(e.Parent));

        static void Line(Frame f, int depth, string text)
        {
            var indent = new string(' ', depth * 2);
            f.Text.Append(indent).AppendLine(text.Replace("\n", "\n" + indent));
        }

        internal static string LabelText(Label l) =>
            l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text;

        static string ImageName(ImageSource s) => s switch
        {
            FileImageSource fi => fi.File,
            UriImageSource ui => ui.Uri?.ToString(),
            FontImageSource fo => fo.Glyph,
            _ => s?.GetType().Name ?? "none",
        };

        static string ErrorText(Exception e)
        {
            while ((e is TargetInvocationException || e is AggregateException) && e.InnerException != null) e = e.InnerException;
            var stack = (e.StackTrace ?? "").Split('\n').Where(s => s.Trim().Length > 0).Take(4).Select(s => "\n   " + s.Trim());
            return "[error] " + e.GetType().Name + ": " + e.Message + string.Concat(stack);
        }
    }
}
