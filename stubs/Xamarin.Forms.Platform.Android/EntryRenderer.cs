// Stand-in for Xamarin.Forms.Platform.Android.EntryRenderer: renders an Entry as a native EditText and keeps their
// texts alike: the element's text is set on the control, and what the control's edits leave becomes the element's.
using System.ComponentModel;
using Android.Content;
using Android.Widget;

namespace Xamarin.Forms.Platform.Android
{
    public class EntryRenderer : ViewRenderer<Entry, EditText>
    {
        public EntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (Control == null)
            {
                SetNativeControl(new EditText(Context));
                Control.TextChanged += (_, __) =>
                {
                    if ((Element.Text ?? "") != Control.Text)
                        ((IElementController)Element).SetValueFromRenderer(Entry.TextProperty, Control.Text);
                };
            }

            if (e.OldElement != null)
                e.OldElement.PropertyChanged -= Element_PropertyChanged;
            if (e.NewElement != null)
            {
                e.NewElement.PropertyChanged += Element_PropertyChanged;
                Control.Text = e.NewElement.Text;
            }
        }

        private void Element_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Entry.TextProperty.PropertyName && (Element.Text ?? "") != Control.Text)
                Control.Text = Element.Text;
        }
    }
}
