// Stand-in for Xamarin.Forms.ExportRendererAttribute (Xamarin.Forms.Platform.Android): names the renderer of a view
// type; the platform's start hands it to Xamarin.Forms' Registrar with the other such attributes of the app.
using System;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}
