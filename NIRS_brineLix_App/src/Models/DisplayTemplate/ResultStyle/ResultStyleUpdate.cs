/*
 * Partial style change in which every setting is nullable. The parameterless constructor leaves
 * all five settings unset, and ResultStyleUpdates.Default uses it for its value part.
 */
namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle
{
    public class ResultStyleUpdate
    {
        public ResultStyleUpdate()
        {
        }

        public ResultStyleUpdate(bool? show, BackgroundColor? backgroundColor, FontSize? fontSize, FontWeight? fontWeight, TextColor? textColor)
        {
            Show = show;
            BackgroundColor = backgroundColor;
            FontSize = fontSize;
            FontWeight = fontWeight;
            TextColor = textColor;
        }

        public bool? Show { get; }

        public BackgroundColor? BackgroundColor { get; }

        public FontSize? FontSize { get; }

        public FontWeight? FontWeight { get; }

        public TextColor? TextColor { get; }
    }
}
