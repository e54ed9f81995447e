// Stand-in for Microcharts.RadialGaugeChart (package not served): each entry is a ring, the first outermost,
// LineSize wide, its full circle filled in the entry colour at LineAreaAlpha and an arc from the top, clockwise,
// for Value out of MaxValue. Labels are not drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;

namespace Microcharts
{
    public class RadialGaugeChart
    {
        public IEnumerable<ChartEntry> Entries { get; set; } = Enumerable.Empty<ChartEntry>();

        /// <summary>The value of a full circle; without it the largest entry.</summary>
        public float? MaxValue { get; set; }

        public float LabelTextSize { get; set; } = 16;

        public float LineSize { get; set; } = 10;

        public byte LineAreaAlpha { get; set; } = 52;

        public SKColor BackgroundColor { get; set; } = SKColors.White;

        public void Draw(SKCanvas canvas, int width, int height)
        {
            canvas.Clear(BackgroundColor);
            ChartEntry[] entries = (Entries ?? Enumerable.Empty<ChartEntry>()).ToArray();
            float max = MaxValue ?? (entries.Length > 0 ? entries.Max(e => e.Value) : 0);
            var center = new SKPoint(width / 2f, height / 2f);
            float radius = Math.Min(width, height) / 2f - LineSize / 2;

            using (var paint = new SKPaint { Style = SKPaintStyle.Stroke, StrokeWidth = LineSize, IsAntialias = true })
            {
                foreach (ChartEntry entry in entries)
                {
                    if (radius <= 0)
                        break;
                    var rect = new SKRect(center.X - radius, center.Y - radius, center.X + radius, center.Y + radius);
                    paint.Color = entry.Color.WithAlpha((byte)(entry.Color.Alpha * LineAreaAlpha / 255));
                    canvas.DrawOval(rect, paint);
                    paint.Color = entry.Color;
                    using (var arc = new SKPath())
                    {
                        arc.AddArc(rect, -90, max > 0 ? 360 * Math.Min(entry.Value / max, 1) : 0);
                        canvas.DrawPath(arc, paint);
                    }
                    radius -= LineSize;
                }
            }
        }
    }
}
