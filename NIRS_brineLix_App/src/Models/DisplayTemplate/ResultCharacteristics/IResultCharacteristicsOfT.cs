/*
 * Adds typed setters that each take a validation value and report success as a bool.
 */
namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultCharacteristics
{
    public interface IResultCharacteristics<T> : IResultCharacteristics
    {
        bool SetValueFormat(string valueFormat, T validationValue);

        bool SetUnit(string unit, T validationValue);
    }
}
