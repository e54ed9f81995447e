// Stand-in for SkiaSharp.Views.Forms.SKCanvasView (package not served): when the view gets a size or is
// invalidated, it creates a SkiaSharp raster surface of its size and raises PaintSurface to draw on it.
// The last drawing is kept as Snapshot for the host to show or save.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKCanvasView : View
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        public SKCanvasView() => SizeChanged += (sender, e) => InvalidateSurface();

        public SKSize CanvasSize { get; private set; }

        /// <summary>The image drawn by the last paint, or null before the view had a size.</summary>
        public SKImage Snapshot { get; private set; }

        public void InvalidateSurface()
        {
            int width = (int)Math.Ceiling(Width > 0 ? Width : WidthRequest);
            int height = (int)Math.Ceiling(Height > 0 ? Height : HeightRequest);
            if (width <= 0 || height <= 0)
                return;

            var info = new SKImageInfo(width, height);
            using (SKSurface surface = SKSurface.Create(info))
            {
                CanvasSize = new SKSize(width, height);
                surface.Canvas.Clear(BackgroundColor.ToSKColor());
                OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
                surface.Canvas.Flush();
                Snapshot?.Dispose();
                Snapshot = surface.Snapshot();
            }
        }

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e) => PaintSurface?.Invoke(this, e);
    }
}
