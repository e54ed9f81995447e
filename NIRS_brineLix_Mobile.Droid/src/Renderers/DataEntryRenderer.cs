/*
 * Limits what a DataEntry accepts on Android. The keyboard class follows its DataInputType, and a
 * DataInputFilter placed in the shared filter chain rejects any edit whose resulting text fails
 * DataInputType.Validate for the entry's culture. First setup and any change to CultureInfo or
 * DataInputType both run UpdateInputType and then UpdateDataTypeFilter, so the keyboard and the
 * filter follow the entry's current settings.
 */
using Android.Content;
using Android.Text;
using Java.Lang;
using NIRS_brineLix_Mobile.Controls;
using System;
using System.Globalization;
using static NIRS_brineLix_Mobile.Droid.Renderers.DataEntryRenderer;

[assembly: Xamarin.Forms.ExportRenderer(typeof(DataEntry), typeof(NIRS_brineLix_Mobile.Droid.Renderers.DataEntryRenderer))]


namespace NIRS_brineLix_Mobile.Droid.Renderers
{
    public class DataEntryRenderer : FilteredEntryRenderer<Controls.DataEntry>
    {
        /// <summary>
        /// Kept as a field so its culture and type can be swapped later without rebuilding the
        /// filter chain.
        /// </summary>
        private readonly DataInputFilter _dataInputFilter;
        public DataEntryRenderer(Context context) : base(context)
        {
            _dataInputFilter = new DataInputFilter();
            // Added in the constructor, before OnElementChanged installs the chain on the native
            // control.
            InputFilters.Filters.Add(_dataInputFilter);
        }

        protected override void InitializeEntry(Controls.DataEntry entry)
        {
            UpdateInputType(entry);
            UpdateDataTypeFilter(entry);
        }

        protected override void Entry_PropertyChanged(Controls.DataEntry entry, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Controls.DataEntry.CultureInfoProperty.PropertyName ||
                e.PropertyName == Controls.DataEntry.DataInputTypeProperty.PropertyName)
            {
                UpdateInputType(entry);
                UpdateDataTypeFilter(entry);
            }
        }

        private void UpdateInputType(Controls.DataEntry entry) 
        {
            var dataInputType = entry.DataInputType;
            // Float and integer types get the number keyboard, and only float adds the decimal and
            // sign flags. Any other type falls back to plain text.
            if (dataInputType is DataInputType.FloatInputType || dataInputType is DataInputType.IntegerInputType)
            {
                Control.InputType = global::Android.Text.InputTypes.ClassNumber;
                if (dataInputType is DataInputType.FloatInputType)
                    Control.InputType |= global::Android.Text.InputTypes.NumberFlagDecimal | global::Android.Text.InputTypes.NumberFlagSigned;
            }
            else
            {
                Control.InputType = global::Android.Text.InputTypes.ClassText;
            }
        }

        private void UpdateDataTypeFilter(Controls.DataEntry entry) 
        {
            _dataInputFilter.CultureInfo = entry.CultureInfo;
            _dataInputFilter.DataInputType = entry.DataInputType;
        }

        public class DataInputFilter : InputFilterBase
        {
            public CultureInfo CultureInfo { get; set; }

            public DataInputType DataInputType { get; set; }

            public override ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
            {
                // This is the whole text as it would read after the edit, so validation checks the
                // full value and not just the typed characters.
                string data = StringManipulator.Replace(source, start, end, dest, dstart, dend);
                // An empty result always passes, which lets the user clear the field.
                var dataInvalid = !string.IsNullOrEmpty(data) && 
                    !DataInputType.Validate(data, CultureInfo);
                if (!dataInvalid){
                    // Returning null tells Android to keep the edit exactly as typed.
                    return null;
                }
                else
                {
                    // An empty replacement drops the inserted text, so the field keeps its old
                    // content.
                    return new Java.Lang.String();
                }
            }
        }
    }
}
