// Stand-in for the Android head and renderer: the dialogs Android would show. DisplayAlert and DisplayActionSheet
// (sent by Xamarin.Forms over MessagingCenter), a picker's choice list and the sign-in stand-in's account question
// wait here, first come first shown, until answered by number (or `back`).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Identity.Client;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NIRS_brineLix_Mobile.Host
{
    public sealed class Prompts
    {
        private readonly List<Prompt> _pending = new List<Prompt>();
        private readonly UiLoop _loop;

        public Prompts(UiLoop loop)
        {
            _loop = loop;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (_, a) =>
            {
                var choices = new List<(string, Action)>();
                if (a.Accept != null)
                    choices.Add((a.Accept, () => a.SetResult(true)));
                choices.Add((a.Cancel, () => a.SetResult(false)));
                Show(new Prompt(a.Title, a.Message, choices, () => a.SetResult(false)));
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (_, a) =>
            {
                var buttons = new[] { a.Destruction }.Concat(a.Buttons).Concat(new[] { a.Cancel }).Where(b => b != null);
                Show(new Prompt(a.Title, null, buttons.Select(b => (b, (Action)(() => a.SetResult(b)))).ToList(), () => a.SetResult(a.Cancel)));
            });
            PublicClientApplication.AccountPrompt = AskText;
        }

        public Prompt Current => _pending.FirstOrDefault();

        /// <summary>Shows a choice list (a picker's dialog); chosen gets the index, or -1 on `back`.</summary>
        public void Choose(string title, IEnumerable<string> items, Action<int> chosen)
        {
            var choices = items.Select((text, i) => (text, (Action)(() => chosen(i)))).ToList();
            Show(new Prompt(title, null, choices, () => chosen(-1)));
        }

        /// <summary>Asks for a line of text (answered as `1 text`); an empty answer or `back` gives "".</summary>
        public Task<string> AskText(string question)
        {
            var answer = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            var prompt = new Prompt(question, null, new List<(string, Action)> { ("(type: 1 <text>)", () => answer.TrySetResult("")) },
                () => answer.TrySetResult("")) { Typed = text => answer.TrySetResult(text) };
            _loop.Post(() => Show(prompt));
            return answer.Task;
        }

        /// <summary>Answers the shown prompt with its choice number (1-based), or typed text; false when there is no such choice.</summary>
        public bool Answer(int number, string text)
        {
            var prompt = Current;
            if (number < 1 || number > prompt.Choices.Count || (text != null && prompt.Typed == null))
                return false;
            _pending.Remove(prompt);
            if (text != null)
                prompt.Typed(text);
            else
                prompt.Choices[number - 1].Act();
            return true;
        }

        public void Dismiss()
        {
            var prompt = Current;
            _pending.Remove(prompt);
            prompt.Dismiss();
        }

        private void Show(Prompt prompt) => _pending.Add(prompt);

        public sealed class Prompt
        {
            public Prompt(string title, string message, List<(string Text, Action Act)> choices, Action dismiss)
            {
                Title = title;
                Message = message;
                Choices = choices;
                Dismiss = dismiss;
            }

            public string Title { get; }

            public string Message { get; }

            public List<(string Text, Action Act)> Choices { get; }

            public Action Dismiss { get; }

            public Action<string> Typed { get; set; }
        }
    }
}
