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
                // A transparent background lets the content beneath show through the shading.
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
                SKPoint low_really_pt = new SKPoint(0, 0);
                // The gradient runs down the full pixel height, so a 400-pixel surface shades from
                // row 0 to row 400.
                SKPoint high_really_pt = new SKPoint(0, e.Info.Height);

                SKColor green = Color.Black.MultiplyAlpha(0).ToSKColor();
                SKColor red = Color.Black.MultiplyAlpha(0.1).ToSKColor();

                SKColor[] colors = { green, red };

                // With null positions the two colours are spread evenly, fully clear at the top
                // and 10% black at the bottom; Clamp holds the end colours past either point.
                SKShader linearGradientShader = SKShader.CreateLinearGradient(low_really_pt, high_really_pt, colors, null, SKShaderTileMode.Clamp);



                SKPaint strokePaint = new SKPaint()
                {
                    Style = SKPaintStyle.Fill,
                    Shader = linearGradientShader
                };



                // The rectangle fills the whole surface so the shading covers all the content
                // beneath it.
                e.Surface.Canvas.DrawRect(0, 0, e.Info.Width, e.Info.Height, strokePaint);
            }
            catch (Exception)
            {
            }
        }

    }
}
