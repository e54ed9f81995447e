/*
 * Holds how one result is shown: visibility, background color, font size, font weight and text
 * color. A style is built from explicit values, copied from another style, or built from a
 * ResultStyleUpdate. Apply later overlays an update in place and changes only the fields the
 * update sets. Setters are private, so after construction Apply is the only way to change a style.
 */
namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle
{
    public class ResultStyle
    {
        /// <summary>
        /// Starts as true so that a style built by the parameterless or update constructor stays
        /// visible unless an update sets Show.
        /// </summary>
        public bool Show { get; private set; } = true;

        public ResultStyle() { }

        public ResultStyle(
            bool show = true,
            BackgroundColor backgroundColor = BackgroundColor.Normal,
            FontSize fontSize = FontSize.Normal,
            FontWeight fontWeight = FontWeight.Normal,
            TextColor textColor = TextColor.Normal
        )
        {
            Show = show;
            BackgroundColor = backgroundColor;
            FontSize = fontSize;
            FontWeight = fontWeight;
            TextColor = textColor;
        }

        public ResultStyle(ResultStyle resultStyle)
        {
            Preconditions.ThrowIfNull(resultStyle, nameof(resultStyle));

            Show = resultStyle.Show;
            BackgroundColor = resultStyle.BackgroundColor;
            TextColor = resultStyle.TextColor;
            FontWeight = resultStyle.FontWeight;
            FontSize = resultStyle.FontSize;
        }

        public ResultStyle(ResultStyleUpdate resultStyleUpdate)
        {
            Preconditions.ThrowIfNull(resultStyleUpdate, nameof(resultStyleUpdate));
            // Starts from the initial values and overlays the update. Fields the update leaves
            // unset keep Show true and the enums' default values, e.g. an update setting only
            // FontSize yields a visible style with that size.
            Apply(resultStyleUpdate);
        }

        public BackgroundColor BackgroundColor { get; private set; }

        public FontSize FontSize { get; private set; }

        public FontWeight FontWeight { get; private set; }

        public TextColor TextColor { get; private set; }

        public void Apply(ResultStyleUpdate resultStyleUpdate)
        {
            Preconditions.ThrowIfNull(resultStyleUpdate, nameof(resultStyleUpdate));

            // Each field is copied only when the update carries a value; null means keep the
            // current one.
            if (resultStyleUpdate.Show.HasValue)
            {
                Show = resultStyleUpdate.Show.Value;
            }
            if (resultStyleUpdate.BackgroundColor.HasValue)
            {
                BackgroundColor = resultStyleUpdate.BackgroundColor.Value;
            }
            if (resultStyleUpdate.FontSize.HasValue)
            {
                FontSize = resultStyleUpdate.FontSize.Value;
            }
            if (resultStyleUpdate.FontWeight.HasValue)
            {
                FontWeight = resultStyleUpdate.FontWeight.Value;
            }
            if (resultStyleUpdate.TextColor.HasValue)
            {
                TextColor = resultStyleUpdate.TextColor.Value;
            }
        }
    }
}
