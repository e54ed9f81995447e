// Stand-in for the Android head and renderer: draws the current page as numbered text lines and turns a number
// into what a touch on that element does (a button's click, a gesture's tap, a cell's or item's tap, a switch's
// toggle, a picker's dialog) and typed text into what a keyboard does (an entry's text and its Completed, a
// scan for the barcode view). Lists and collections get their rows built from their templates, as a renderer would.
// An element shown gets the renderer the app registered for it; text typed into an entry that has one goes through
// its native EditText (over the whole text, as typing over a selection), whose filters decide what stays.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using OxyPlot.Series;
using OxyPlot.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using ZXing.Net.Mobile.Forms;

namespace NIRS_brineLix_Mobile.Host
{
    public sealed class Screen
    {
        private static readonly MethodInfo CellTapped = typeof(Cell).GetMethod("OnTapped", BindingFlags.Instance | BindingFlags.NonPublic);
        private readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> _rows = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();
        private readonly ConditionalWeakTable<Cell, object> _appeared = new ConditionalWeakTable<Cell, object>();
        private readonly ConditionalWeakTable<WebView, WebViewSource> _loaded = new ConditionalWeakTable<WebView, WebViewSource>();
        private readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> _renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        private readonly Prompts _prompts;
        private StringBuilder _text;

        public Screen(Prompts prompts) => _prompts = prompts;

        /// <summary>The numbered elements of the last reading: what a tap and what typed text do (null where they do nothing).</summary>
        public List<(Action Tap, Action<string> Type)> Targets { get; private set; } = new List<(Action, Action<string>)>();

        public string Read(Page page)
        {
            _text = new StringBuilder();
            Targets = new List<(Action, Action<string>)>();
            var prompt = _prompts.Current;
            if (page == null)
                Line("(no page)", 0);
            else
                Line($"== {(string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title)}{(page.IsBusy ? " (busy)" : "")} ==", 0);

            if (prompt != null)
            {
                Line($"-- {prompt.Title} --", 0);
                if (!string.IsNullOrEmpty(prompt.Message))
                    Line(prompt.Message, 0);
                for (var i = 0; i < prompt.Choices.Count; i++)
                    Numbered(i + 1, $"[{prompt.Choices[i].Text}]", 0);
                return _text.ToString();
            }

            if (page != null)
            {
                foreach (var item in page.ToolbarItems)
                    Add($"[{item.Text ?? Name(item.IconImageSource)}]", 0, item.IsEnabled ? () => ((IMenuItemController)item).Activate() : null);
                Walk(page, 0, false);
            }

            return _text.ToString();
        }

        private void Walk(Element element, int depth, bool summarized)
        {
            if (element is IVisualElementController controller)
                controller.IsPlatformEnabled = true;
            if (element is VisualElement shown && !_renderers.TryGetValue(shown, out _))
                _renderers.Add(shown, HostPlatform.CreateRenderer(shown));
            if (element is VisualElement visual && !visual.IsVisible)
                return;

            var enabled = !(element is VisualElement ve) || ve.IsEnabled;
            var tap = enabled && element is View view && !view.InputTransparent ? Tapper(view, view.GestureRecognizers) : null;
            switch (element)
            {
                case Label label:
                    var text = label.FormattedText?.ToString() ?? label.Text;
                    text = label.TextTransform == TextTransform.Uppercase ? text?.ToUpper() : label.TextTransform == TextTransform.Lowercase ? text?.ToLower() : text;
                    if (tap != null && !string.IsNullOrEmpty(text))
                        Add($"<{text}>", depth, tap);
                    else if (!summarized && !string.IsNullOrWhiteSpace(text))
                        Line(text, depth);
                    foreach (var span in label.FormattedText?.Spans.Where(s => s.GestureRecognizers.Count > 0) ?? Enumerable.Empty<Span>())
                        Add($"<{span.Text}>", depth, enabled ? Tapper(label, span.GestureRecognizers) : null);
                    return;
                case Button button:
                    Add($"[{(string.IsNullOrEmpty(button.Text) ? "icon " + (Name(button.ImageSource) is { Length: > 0 } icon ? icon : button.AutomationId) : button.Text)}]", depth, enabled ? () => ((IButtonController)button).SendClicked() : null);
                    return;
                case ImageButton imageButton:
                    Add($"[icon {Name(imageButton.Source)}]", depth, enabled ? () => imageButton.SendClicked() : null);
                    return;
                case Entry entry:
                    Add($"[{(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}{(string.IsNullOrEmpty(entry.Text) ? " (" + entry.Placeholder + ")" : "")}]",
                        depth, null, enabled ? text => Type(entry, text, ((IEntryController)entry).SendCompleted) : null);
                    return;
                case Editor editor:
                    Add($"[{editor.Text}{(string.IsNullOrEmpty(editor.Text) ? " (" + editor.Placeholder + ")" : "")}]",
                        depth, null, enabled ? text => Type(editor, text, ((IEditorController)editor).SendCompleted) : null);
                    return;
                case Switch toggle:
                    Add(toggle.IsToggled ? "(on)" : "(off)", depth, enabled ? () => toggle.IsToggled = !toggle.IsToggled : null);
                    return;
                case Picker picker:
                    Add($"{picker.Title}: <{(picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "")}>", depth, enabled ? () => Choose(picker) : null);
                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                        Line("(busy)", depth);
                    return;
                case ProgressBar bar:
                    Line($"(progress {bar.Progress:P0})", depth);
                    return;
                case PlotView plot:
                    Line("plot: " + string.Join("; ", plot.Model?.Series.Select(Series) ?? new[] { "(none)" }), depth);
                    return;
                case ZXingScannerView scanner:
                    Add($"(barcode scanner{(scanner.IsScanning ? ", scanning: type the code" : "")})", depth, null, text => scanner.DeliverScan(text));
                    return;
                case ListView list:
                    ReadList(list, depth, enabled);
                    return;
                case ItemsView items:
                    ReadItems(items, depth, enabled);
                    return;
                case TableView table:
                    ReadTable(table, depth, enabled);
                    return;
                case WebView web:
                    ReadWeb(web, depth);
                    return;
                case RefreshView refresh:
                    Add($"(pull to refresh{(refresh.IsRefreshing ? ": refreshing" : "")})", depth, enabled && !refresh.IsRefreshing ? () => refresh.IsRefreshing = true : null);
                    break;
                case SwipeView swipe:
                    foreach (var item in new[] { swipe.LeftItems, swipe.RightItems, swipe.TopItems, swipe.BottomItems }.Where(s => s != null).SelectMany(s => s).OfType<ISwipeItem>())
                        Add($"(swipe: {(item as MenuItem)?.Text})", depth, () => item.OnInvoked());
                    break;
            }

            if (tap != null)
            {
                Add($"<{Summary(element)}>", depth, tap);
                summarized = true;
                depth++;
            }

            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child, depth, summarized);
        }

        private void ReadList(ListView list, int depth, bool enabled)
        {
            Header(list.Header, depth);
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (var i = 0; i < cells.Count; i++)
            {
                var cell = cells[i];
                var index = i;
                Appear(cell);
                ReadCell(cell, depth, enabled && cell.IsEnabled ? () => list.NotifyRowTapped(index, cell) : (Action)null);
            }

            Header(list.Footer, depth);
        }

        private void ReadTable(TableView table, int depth, bool enabled)
        {
            var model = ((ITableViewController)table).Model;
            for (var section = 0; section < model.GetSectionCount(); section++)
            {
                if (!string.IsNullOrEmpty(model.GetSectionTitle(section)))
                    Line($"-- {model.GetSectionTitle(section)} --", depth);
                for (var row = 0; row < model.GetRowCount(section); row++)
                {
                    var cell = model.GetCell(section, row);
                    var (s, r) = (section, row);
                    Appear(cell);
                    ReadCell(cell, depth, enabled && cell.IsEnabled ? () => model.RowSelected(s, r) : (Action)null);
                }
            }
        }

        private void ReadCell(Cell cell, int depth, Action tap)
        {
            switch (cell)
            {
                case ViewCell viewCell when viewCell.View != null && viewCell.View.IsVisible:
                    Add($"<{Summary(viewCell.View)}>", depth, tap);
                    Walk(viewCell.View, depth + 1, true);
                    return;
                case SwitchCell switchCell:
                    Add($"{switchCell.Text} {(switchCell.On ? "(on)" : "(off)")}", depth, tap == null ? null : () => switchCell.On = !switchCell.On);
                    return;
                case EntryCell entryCell:
                    Add($"{entryCell.Label} [{entryCell.Text}]", depth, null, tap == null ? null : text => { entryCell.Text = text; entryCell.SendCompleted(); });
                    return;
                case TextCell textCell:
                    Add($"<{textCell.Text}{(string.IsNullOrEmpty(textCell.Detail) ? "" : " | " + textCell.Detail)}>", depth, tap);
                    return;
            }
        }

        private void ReadItems(ItemsView items, int depth, bool enabled)
        {
            var source = items.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var structured = items as StructuredItemsView;
            Header(structured?.Header, depth);
            if (source.Count == 0 && items.EmptyView != null)
                Header(items.EmptyView, depth);

            var rows = _rows.GetOrCreateValue(items);
            foreach (var gone in rows.Keys.Except(source).ToList())
            {
                items.RemoveLogicalChild(rows[gone]);
                rows.Remove(gone);
            }

            var carousel = items as CarouselView;
            if (carousel != null && carousel.CurrentItem == null && source.Count > 0)
                carousel.CurrentItem = source[Math.Min(Math.Max(carousel.Position, 0), source.Count - 1)];
            var selectable = items as SelectableItemsView;
            foreach (var item in source)
            {
                if (!rows.TryGetValue(item, out var row))
                {
                    var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
                    row = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                    row.BindingContext = item;
                    items.AddLogicalChild(row);
                    rows[item] = row;
                }

                Action tap = null;
                var mark = "";
                if (carousel != null)
                {
                    mark = Equals(carousel.CurrentItem, item) ? "(shown) " : "";
                    tap = () => { carousel.Position = source.IndexOf(item); carousel.CurrentItem = item; };
                }
                else if (selectable != null && selectable.SelectionMode == SelectionMode.Single)
                {
                    mark = Equals(selectable.SelectedItem, item) ? "(selected) " : "";
                    tap = () => selectable.SelectedItem = item;
                }
                else if (selectable != null && selectable.SelectionMode == SelectionMode.Multiple)
                {
                    var selected = selectable.SelectedItems.Contains(item);
                    mark = selected ? "(selected) " : "";
                    tap = () =>
                    {
                        var now = selectable.SelectedItems.ToList();
                        if (selected) now.Remove(item); else now.Add(item);
                        selectable.UpdateSelectedItems(now);
                    };
                }

                if (!row.IsVisible)
                    continue;
                if (tap != null && enabled)
                {
                    Add($"{mark}<{Summary(row)}>", depth, tap);
                    Walk(row, depth + 1, true);
                }
                else
                    Walk(row, depth, false);
            }

            Header(structured?.Footer, depth);
        }

        private void ReadWeb(WebView web, int depth)
        {
            var source = web.Source;
            if (source == null)
                return;
            if (!_loaded.TryGetValue(web, out var loaded) || loaded != source)
            {
                _loaded.AddOrUpdate(web, source);
                WebPage.Load(web, source);
            }

            Line($"(web page: {WebPage.Describe(source)})", depth);
            foreach (var line in WebPage.TextOf(web))
                Line(line, depth);
        }

        private void Header(object header, int depth)
        {
            if (header is View view)
                Walk(view, depth, false);
            else if (header != null)
                Line(header.ToString(), depth);
        }

        private void Appear(Cell cell)
        {
            if (_appeared.TryGetValue(cell, out _))
                return;
            _appeared.Add(cell, null);
            cell.SendAppearing();
        }

        private void Choose(Picker picker)
        {
            Focus(picker, true);
            _prompts.Choose(picker.Title, picker.Items.ToList(), i =>
            {
                if (i >= 0)
                    picker.SelectedIndex = i;
                Focus(picker, false);
            });
        }

        private void Type(InputView input, string text, Action completed)
        {
            Focus(input, true);
            text = input.MaxLength >= 0 && text.Length > input.MaxLength ? text.Substring(0, input.MaxLength) : text;
            if (_renderers.TryGetValue(input, out var renderer) && renderer?.View is Android.Widget.EditText native)
                native.EditableText.Replace(0, native.EditableText.Length(), new Java.Lang.String(text));
            else
                input.Text = text;
            completed();
            Focus(input, false);
        }

        private static void Focus(VisualElement element, bool focused) =>
            ((IElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);

        private static Action Tapper(View view, IEnumerable<IGestureRecognizer> gestures)
        {
            var taps = gestures.OfType<TapGestureRecognizer>().ToList();
            return taps.Count == 0 ? null : () => taps.ForEach(t => t.SendTapped(view));
        }

        /// <summary>The visible texts inside an element, joined (else its images' names), to name a row or a tappable view.</summary>
        private static string Summary(Element element)
        {
            var texts = new List<string>();
            var images = new List<string>();
            void Collect(Element e)
            {
                if (e is VisualElement v && !v.IsVisible)
                    return;
                var text = e is Label l ? l.FormattedText?.ToString() ?? l.Text : e is Button b ? b.Text : null;
                if (!string.IsNullOrWhiteSpace(text))
                    texts.Add(text.Replace('\n', ' ').Trim());
                else if (e is Image image && Name(image.Source).Length > 0)
                    images.Add("image " + Name(image.Source));
                foreach (var child in ((IElementController)e).LogicalChildren)
                    Collect(child);
            }

            Collect(element);
            return string.Join(" | ", texts.Count > 0 ? texts : images.Count > 0 ? images : new List<string> { element.GetType().Name });
        }

        private static string Name(ImageSource source) => Path.GetFileName((source as FileImageSource)?.File ?? "") is { Length: > 0 } file ? file : source?.ToString() ?? "";

        private static string Series(Series series)
        {
            var points = (series as DataPointSeries)?.Points ?? new List<OxyPlot.DataPoint>();
            var line = $"{series.Title ?? series.GetType().Name} ({points.Count} points";
            if (points.Count > 0)
                line += $", x {points.Min(p => p.X):G4}..{points.Max(p => p.X):G4}, y {points.Min(p => p.Y):G4}..{points.Max(p => p.Y):G4}";
            return line + ")";
        }

        private void Line(string text, int depth)
        {
            var indent = new string(' ', 5 + depth * 2);
            _text.Append(indent).AppendLine(text.Replace("\n", "\n" + indent));
        }

        private void Add(string text, int depth, Action tap, Action<string> type = null)
        {
            if (tap == null && type == null)
            {
                Line(text + " (disabled)", depth);
                return;
            }

            Targets.Add((tap, type));
            Numbered(Targets.Count, text, depth);
        }

        private void Numbered(int number, string text, int depth) =>
            _text.Append($"{number,3}  ").Append(new string(' ', depth * 2)).AppendLine(text.Replace("\n", " "));
    }
}
