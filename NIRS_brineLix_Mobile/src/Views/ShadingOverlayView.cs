/*
 * Draws a vertical gradient over the whole view area, fading from fully transparent black at the
 * top to faintly tinted black at the bottom. The constructor hosts a transparent SkiaSharp canvas
 * as the view's content and hooks its paint event, which refills the surface on every redraw.
 * Exceptions in either step are swallowed, leaving the view blank.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SkiaSharp;
using SkiaSharp.Views.Forms;



namespace NIRS_brineLix_Mobile.Views
{
    public class ShadingOverlayView : ContentView
    {
        public ShadingOverlayView()
        {
            try
            {
                SKCanvasView view = new SKCanvasView();
                view.PaintSurface += CanvasView_PaintSurface;
                view.BackgroundColor = Color.Transparent;

                Content = view;
            }
            catch (Exception)
            {
            }
        }

        private void CanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            try
            {
                SKPoint gradientStart = new SKPoint(0, 0);
                // The gradient spans from y=0 to the surface's pixel height, so the shading
                // darkens downward across the full canvas whatever its size.
                SKPoint gradientEnd = new SKPoint(0, e.Info.Height);

                SKColor topColor = Color.Black.MultiplyAlpha(0).ToSKColor();
                SKColor bottomColor = Color.Black.MultiplyAlpha(0.1).ToSKColor();

                SKColor[] colors = { topColor, bottomColor };

                // Null positions spread the two colors evenly from start to end; Clamp holds the
                // end colors beyond those points.
                SKShader linearGradientShader = SKShader.CreateLinearGradient(gradientStart, gradientEnd, colors, null, SKShaderTileMode.Clamp);



                SKPaint fillPaint = new SKPaint()
                {
                    Style = SKPaintStyle.Fill,
                    Shader = linearGradientShader
                };



                e.Surface.Canvas.DrawRect(0, 0, e.Info.Width, e.Info.Height, fillPaint);
            }
            catch (Exception)
            {
            }
        }

    }
}
