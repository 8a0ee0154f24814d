// Stand-in for the phone's touch screen: prints what the app shows and turns the user's commands
// into touches, key presses and answers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Acr.UserDialogs;
using StandIn;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AGraphics = Android.Graphics;

namespace Device
{
    public sealed class TouchScreen
    {
        private List<Item> items = new List<Item>();

        /// <summary>
        /// Lets the app settle, lays the screen out and prints it between [screen] and [end].
        /// </summary>
        public void Show()
        {
            if (!Phone.IsClosed)
            {
                MainThread.Settle();
                MainThread.Invoke(() => StandIn.Screen.Refresh(Phone.Navigation.Top));
                MainThread.Settle();
            }

            var lines = new List<string>();
            MainThread.Invoke(() => lines = Phone.IsClosed ? new List<string>() : Read());
            Console.WriteLine(string.Join(Environment.NewLine, new[] { "[screen]" }.Concat(lines).Concat(new[] { "[end]" })));
        }

        public void Run(string command)
        {
            var verb = command.Split(' ')[0];
            var rest = command.Substring(verb.Length).Trim();
            var blocked = Phone.PermissionRequest != null || Phone.Navigation.Alert != null || Phone.Navigation.Prompt != null;
            switch (verb)
            {
                case "allow":
                case "deny":
                    Phone.AnswerPermission(verb == "allow");
                    return;
                case "answer":
                    MainThread.Invoke(() => Report(Phone.Navigation.Answer(rest) ? null : "no dialog with " + rest));
                    return;
                case "back":
                    MainThread.Invoke(() =>
                    {
                        var flyout = Flyout();
                        if (flyout != null && flyout.IsPresented && !blocked)
                        {
                            flyout.IsPresented = false;
                        }
                        else
                        {
                            Phone.Back();
                        }
                    });
                    return;
                case "sleep":
                    Phone.Sleep();
                    return;
                case "resume":
                    Phone.Resume();
                    return;
                case "screen":
                    return;
            }

            if (blocked)
            {
                Report("a dialog is open: answer it first");
                return;
            }

            MainThread.Invoke(() =>
            {
                switch (verb)
                {
                    case "tap":
                        // A tap reaches only items collected by the last Show and matched by name,
                        // and it calls the element's handler directly instead of touching a point
                        // on the screen.
                        Find(rest, i => i.Tap != null)?.Tap();
                        break;
                    case "type":
                        var parts = rest.Split(new[] { '=' }, 2);
                        var entry = Find(parts[0].Trim(), i => i.Element is Entry)?.Element as Entry;
                        if (entry != null && parts.Length == 2)
                        {
                            Type(entry, parts[1].Trim());
                        }

                        break;
                    case "menu":
                        var flyout = Flyout();
                        if (flyout == null)
                        {
                            Report("no menu on this page");
                        }
                        else
                        {
                            flyout.IsPresented = true;
                        }

                        break;
                    case "swipe":
                        Swipe(rest == "left" ? 1 : -1);
                        break;
                    case "longtap":
                        Find(rest, i => i.LongTap != null)?.LongTap();
                        break;
                    case "scan":
                        CameraSensor.Capture(rest);
                        break;
                    default:
                        Report("unknown command: " + command);
                        break;
                }
            });
        }

        private static void Report(string text)
        {
            if (text != null)
            {
                Phone.Report(text);
            }
        }

        /// <summary>
        /// The item named exactly so, else the first whose name contains the text.
        /// </summary>
        private Item Find(string text, Func<Item, bool> kind)
        {
            var found = items.Where(kind).ToList();
            var item = found.FirstOrDefault(i => i.Names.Any(n => string.Equals(n.Trim(), text, StringComparison.OrdinalIgnoreCase)))
                ?? found.FirstOrDefault(i => i.Names.Any(n => n.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0));
            Report(item == null ? "nothing to touch named " + text : null);
            return item;
        }

        /// <summary>
        /// Focuses the entry, replaces its text (typed into its EditText when it has a renderer),
        /// completes it and leaves it.
        /// </summary>
        private static void Type(Entry entry, string text)
        {
            // Unlike typing on a phone, the whole text is replaced in one step, then Completed is
            // sent and focus is dropped straight away, as though the keyboard's done key were
            // pressed after every type command.
            var controller = (IElementController)entry;
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            var editText = (StandIn.Screen.RendererOf(entry) as EntryRenderer)?.Control;
            if (editText != null)
            {
                editText.Type(text);
            }
            else
            {
                entry.Text = text;
            }

            ((IEntryController)entry).SendCompleted();
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }

        private static FlyoutPage Flyout()
        {
            return Phone.Navigation.Top as FlyoutPage;
        }

        /// <summary>
        /// Moves the carousel on screen to its next (1) or previous (-1) page.
        /// </summary>
        private static void Swipe(int step)
        {
            var carousel = Pages(Phone.Navigation.Top).OfType<CarouselPage>().FirstOrDefault();
            var index = carousel == null ? -1 : carousel.Children.IndexOf(carousel.CurrentPage) + step;
            if (index >= 0 && index < carousel.Children.Count)
            {
                carousel.CurrentPage = carousel.Children[index];
            }
        }

        /// <summary>
        /// The page and the pages shown inside it, outermost first.
        /// </summary>
        private static IEnumerable<Page> Pages(Page page)
        {
            while (page != null)
            {
                yield return page;
                page = page is NavigationPage n ? n.CurrentPage
                    : page is CarouselPage c ? c.CurrentPage
                    : page is FlyoutPage f ? f.Detail
                    : null;
            }
        }

        private List<string> Read()
        {
            items = new List<Item>();
            var lines = new List<string>();
            var pages = Pages(Phone.Navigation.Top).ToList();
            var navigation = pages.OfType<NavigationPage>().LastOrDefault();
            if (navigation != null && NavigationPage.GetHasNavigationBar(navigation.CurrentPage))
            {
                var barPages = pages.SkipWhile(p => p != navigation).Skip(1).ToList();
                lines.Add("title: " + navigation.CurrentPage.Title);
                var toolbar = barPages.SelectMany(p => p.ToolbarItems).ToList();
                items.AddRange(toolbar.Select(t => new Item(t, ToolbarName(t), () => ((IMenuItemController)t).Activate(), ImageName(t.IconImageSource))));
                if (toolbar.Count > 0)
                {
                    lines.Add("toolbar: " + string.Join(" | ", toolbar.Select(ToolbarName)));
                }
            }

            var flyout = pages.OfType<FlyoutPage>().FirstOrDefault();
            if (flyout != null && flyout.IsPresented)
            {
                lines.Add("flyout:");
                Walk(flyout.Flyout, lines, "  ");
            }
            else
            {
                Walk(pages.Last(), lines, string.Empty);
            }

            var dialog = Phone.Navigation.Alert;
            if (dialog != null)
            {
                lines.Add($"dialog: {dialog.Title} | {dialog.Message} | {string.Join(" ", new[] { dialog.Accept, dialog.Cancel }.Where(b => b != null).Select(b => "[" + b + "]"))}");
            }

            var prompt = Phone.Navigation.Prompt;
            if (prompt != null)
            {
                lines.Add($"prompt: {prompt.Title}{prompt.Message?.TrimEnd()} = {prompt.InitialValue} | [{prompt.Accept}] [{prompt.Cancel}]");
            }

            var request = Phone.PermissionRequest;
            if (request != null)
            {
                lines.Add("permission: allow " + string.Join(", ", request.Permissions) + "? [allow] [deny]");
            }

            var loading = (UserDialogs.Instance as UserDialogs)?.LoadingText;
            if (loading != null)
            {
                lines.Add("loading: " + loading);
            }

            return lines;
        }

        private static string ToolbarName(ToolbarItem item)
        {
            var icon = ImageName(item.IconImageSource);
            return string.IsNullOrEmpty(item.Text) ? "(" + icon + ")" : icon == null ? item.Text : item.Text + " (" + icon + ")";
        }

        /// <summary>
        /// An image's file name, with "(missing)" when the app's drawables lack it.
        /// </summary>
        private static string ImageName(ImageSource source)
        {
            if (!(source is FileImageSource file) || string.IsNullOrEmpty(file.File))
            {
                return source == null ? null : "picture";
            }

            var name = Path.GetFileNameWithoutExtension(file.File);
            var drawables = Path.Combine(AppContext.BaseDirectory, "Resources", "drawable");
            var exists = Directory.Exists(drawables) && Directory.EnumerateFiles(drawables, name + ".*").Any();
            return exists ? name : name + " (missing)";
        }

        private void Walk(Element element, List<string> lines, string indent)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }

            switch (element)
            {
                case ListView list:
                    var cells = list.TemplatedItems.ToList();
                    for (var i = 0; i < cells.Count; i++)
                    {
                        var row = Row(cells[i]);
                        var index = i;
                        var cell = cells[i];
                        lines.Add(indent + "row: " + row);
                        items.Add(new Item(list, row, () => list.NotifyRowTapped(index, cell), RowTexts(cell).ToArray()) { LongTap = () => LongTap(list, index) });
                    }

                    return;
                case Label label:
                    var text = Text(label);
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        var underlined = (StandIn.Screen.RendererOf(label) as LabelRenderer)?.Control?.PaintFlags.HasFlag(AGraphics.PaintFlags.UnderlineText) == true;
                        lines.Add(indent + "label: " + (underlined ? "_" + text + "_" : text));
                        items.Add(new Item(label, text, Tapper(label)));
                    }

                    return;
                case Button button:
                    lines.Add(indent + "button: " + button.Text);
                    items.Add(new Item(button, button.Text, () => ((IButtonController)button).SendClicked()));
                    return;
                case Entry entry:
                    lines.Add($"{indent}entry: {entry.Placeholder} = {entry.Text}");
                    items.Add(new Item(entry, entry.Placeholder, null));
                    return;
                case CheckBox checkBox:
                    var labels = ((IElementController)checkBox.Parent).LogicalChildren.OfType<Label>().Select(Text).ToArray();
                    lines.Add($"{indent}checkbox: {Check(checkBox)} {string.Join(" ", labels)}".TrimEnd());
                    items.Add(new Item(checkBox, null, () => checkBox.IsChecked = !checkBox.IsChecked, labels));
                    return;
                case Image image:
                    var name = ImageName(image.Source);
                    if (name != null)
                    {
                        lines.Add(indent + "image: " + name);
                        items.Add(new Item(image, name, Tapper(image)));
                    }

                    return;
                case BoxView box when StandIn.Screen.RendererOf(box) == null:
                    return;
                case View view when !(view is Layout):
                    var renderer = StandIn.Screen.RendererOf(view);
                    lines.Add(indent + "view: " + view.GetType().Name + (renderer == null ? string.Empty : " [" + renderer.GetType().Name + "]") + Scanner(view));
                    return;
            }

            foreach (var child in StandIn.Screen.ChildrenOf(element).ToList())
            {
                Walk(child, lines, indent);
            }
        }

        /// <summary>
        /// Long-presses the row through the native list of the list view's renderer.
        /// </summary>
        private static void LongTap(ListView list, int index)
        {
            var native = (StandIn.Screen.RendererOf(list) as ListViewRenderer)?.Control;
            if (native == null || !native.LongClickRow(index + native.HeaderViewsCount))
            {
                Report("the long press did nothing");
            }
        }

        /// <summary>
        /// A scanner view's state: " analyzing" while IsAnalyzing and IsScanning, else " paused",
        /// then the camera's; empty for other views.
        /// </summary>
        private static string Scanner(View view)
        {
            var type = view.GetType();
            if (type.GetProperty("IsAnalyzing")?.GetValue(view) is bool analyzing)
            {
                var scanning = type.GetProperty("IsScanning")?.GetValue(view) as bool? ?? true;
                return (analyzing && scanning ? " analyzing, " : " paused, ") + CameraSensor.State;
            }

            return string.Empty;
        }

        private static string Text(Label label) => (label.Text ?? label.FormattedText?.ToString())?.Trim();

        private static string Check(CheckBox box) => box.IsChecked ? "[x]" : "[ ]";

        /// <summary>
        /// A row as "&gt; [x] text | text": highlighted when a view in it is selected (IsSelected),
        /// checked by its visible checkbox.
        /// </summary>
        private static string Row(Cell cell)
        {
            var views = Descendants(cell).ToList();
            var highlighted = views.Any(v => v.GetType().GetProperty("IsSelected")?.GetValue(v) is bool b && b);
            var box = views.OfType<CheckBox>().FirstOrDefault();
            var images = views.OfType<Image>().Select(i => ImageName(i.Source)).Where(n => n != null).Select(n => "(" + n + ")");
            var parts = new[] { highlighted ? ">" : null, box == null ? null : Check(box), string.Join(" | ", RowTexts(cell).Concat(images)) };
            return string.Join(" ", parts.Where(p => !string.IsNullOrEmpty(p)));
        }

        private static IEnumerable<string> RowTexts(Cell cell)
        {
            return Descendants(cell).OfType<Label>().Select(Text).Where(t => !string.IsNullOrWhiteSpace(t));
        }

        /// <summary>
        /// The visible elements under the cell.
        /// </summary>
        private static IEnumerable<Element> Descendants(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                if (child is VisualElement visual && !visual.IsVisible)
                {
                    continue;
                }

                yield return child;
                foreach (var descendant in Descendants(child))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// Raises the view's tap gestures, when it has any.
        /// </summary>
        private static Action Tapper(View view)
        {
            var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            return taps.Count == 0 ? (Action)null : () => taps.ForEach(t => t.SendTapped(view));
        }

        /// <summary>
        /// Something on screen to touch, by its names.
        /// </summary>
        private sealed class Item
        {
            public Item(Element element, string name, Action tap, params string[] names)
            {
                Element = element;
                Tap = tap;
                Names = new[] { name }.Concat(names).Where(n => n != null).ToArray();
            }

            public Element Element { get; }

            public string[] Names { get; }

            public Action Tap { get; }

            public Action LongTap { get; set; }
        }
    }
}
