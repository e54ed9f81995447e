// Stand-in for OxyPlot.Xamarin.Forms.PlotView (package not served): a view that holds an OxyPlot PlotModel,
// attaches itself to it and updates the model whenever the model asks to be redrawn. There is no screen to
// render on, so the pointer, tracker and zoom calls of IPlotView do nothing.
using System;
using OxyPlot;
using Xamarin.Forms;

namespace OxyPlot.Xamarin.Forms
{
    public class PlotView : View, IPlotView
    {
        public static readonly BindableProperty ModelProperty = BindableProperty.Create(
            nameof(Model), typeof(PlotModel), typeof(PlotView), propertyChanged: OnModelChanged);

        public PlotModel Model
        {
            get => (PlotModel)GetValue(ModelProperty);
            set => SetValue(ModelProperty, value);
        }

        public PlotModel ActualModel => Model;

        Model IView.ActualModel => Model;

        public IPlotController ActualController => null;

        IController IView.ActualController => null;

        public OxyRect ClientArea => new OxyRect(0, 0, Math.Max(0, Width), Math.Max(0, Height));

        /// <summary>Updates the model (its data too when updateData is set), as a redraw would.</summary>
        public void InvalidatePlot(bool updateData = true) => ((IPlotModel)Model)?.Update(updateData);

        private static void OnModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (PlotView)bindable;
            ((IPlotModel)oldValue)?.AttachPlotView(null);
            ((IPlotModel)newValue)?.AttachPlotView(view);
            view.InvalidatePlot();
        }

        public void HideTracker() { }

        public void ShowTracker(TrackerHitResult trackerHitResult) { }

        public void HideZoomRectangle() { }

        public void ShowZoomRectangle(OxyRect rectangle) { }

        public void SetCursorType(CursorType cursorType) { }

        public void SetClipboardText(string text) { }
    }
}
