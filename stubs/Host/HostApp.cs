// Stand-in for the Android head and renderer: the activity that runs the app. It starts the Application on the
// UI loop, shows the current page (sending Appearing/Disappearing and laying it out at the screen size, as the
// renderer does), prints it again after each change, and turns typed lines into touches, keys and lifecycle events.
using System;
using System.IO;
using System.Linq;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Host
{
    public sealed class HostApp
    {
        public const string Help = "Type a number to tap that element, `<number> <text>` to type into it, `back`, `sleep`, `resume`, `quit`; an empty line shows the page again.";

        private readonly TextWriter _output;
        private readonly Prompts _prompts;
        private readonly Screen _screen;
        private string _shown;
        private Page _root;
        private Page _appeared;
        private Page _appearedRoot;

        public HostApp(TextWriter output)
        {
            _output = output;
            Loop = HostPlatform.Init().Loop;
            _prompts = new Prompts(Loop);
            _screen = new Screen(_prompts);
            Loop.Idle = () => Refresh(true);
        }

        public UiLoop Loop { get; }

        /// <summary>The page on screen at the last refresh (the innermost page of the root or of the top modal page).</summary>
        public Page Page { get; private set; }

        /// <summary>Creates the application on the UI loop, makes it current and starts it, as LoadApplication and OnStart do.</summary>
        public void Start(Func<Application> create) => Loop.Post(() =>
        {
            var app = create();
            Application.Current = app;
            app.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Refresh(false);
            };
            app.SendStart();
        });

        /// <summary>Takes a typed line; false for `quit`.</summary>
        public bool Input(string line)
        {
            line = line.Trim();
            if (line == "quit")
                return false;
            Loop.Post(() => Handle(line));
            return true;
        }

        private void Handle(string line)
        {
            var app = Application.Current;
            var parts = line.Split(new[] { ' ' }, 2);
            var text = parts.Length > 1 ? parts[1] : null;
            if (line == "")
                _shown = null;
            else if (line == "back")
            {
                if (_prompts.Current != null)
                    _prompts.Dismiss();
                else if (!(_root?.SendBackButtonPressed() ?? false))
                    _output.WriteLine("(back not handled: Android would close the app)");
            }
            else if (line == "sleep")
                app?.SendSleep();
            else if (line == "resume")
                app?.SendResume();
            else if (!int.TryParse(parts[0], out var number))
                _output.WriteLine(Help);
            else if (_prompts.Current != null)
            {
                if (!_prompts.Answer(number, text))
                    _output.WriteLine("(no such answer)");
            }
            else if (number < 1 || number > _screen.Targets.Count)
                _output.WriteLine("(no such element)");
            else if (text == null && _screen.Targets[number - 1].Tap != null)
                _screen.Targets[number - 1].Tap();
            else if (text != null && _screen.Targets[number - 1].Type != null)
                _screen.Targets[number - 1].Type(text);
            else
                _output.WriteLine(text == null ? "(type into it: <number> <text>)" : "(nothing to type into)");
        }

        /// <summary>Shows the current page if it changed; appear also sends Appearing/Disappearing, which Android sends after drawing.</summary>
        private void Refresh(bool appear)
        {
            var main = Application.Current?.MainPage;
            var root = main?.Navigation.ModalStack.LastOrDefault() ?? main;
            var page = root;
            while (page is IPageContainer<Page> container && container.CurrentPage != null)
                page = container.CurrentPage;
            if (appear && root != _appearedRoot)
            {
                _appearedRoot?.SendDisappearing();
                root?.SendAppearing();
                _appearedRoot = root;
            }
            else if (appear && page != _appeared)
            {
                _appeared?.SendDisappearing();
                page?.SendAppearing();
            }

            if (appear)
                _appeared = page;
            (_root, Page) = (root, page);
            for (Element e = page; e != null; e = e.Parent)
                if (e is IVisualElementController controller)
                    controller.IsPlatformEnabled = true;
            if (root != null && root.Bounds.Size != HostPlatform.Screen)
                root.Layout(new Rectangle(Point.Zero, HostPlatform.Screen));
            if (page != null && page.Width <= 0)
                page.Layout(new Rectangle(Point.Zero, HostPlatform.Screen));

            var text = _screen.Read(page);
            if (text == _shown)
                return;
            _shown = text;
            _output.WriteLine();
            _output.Write(text);
        }
    }
}
