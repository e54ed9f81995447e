using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NIRS_brineLix_App.Exceptions.Metadata;
using NIRS_brineLix_App.Factories.DisplayTemplate.Comparison;
using NIRS_brineLix_App.Factories.DisplayTemplate.ResultCharacteristics;
using NIRS_brineLix_App.Models.DisplayTemplate.Raw;
using NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle;
using NIRS_brineLix_App.Models.Metadata.Predefined;
using NIRS_brineLix_App.Models.Metadata.Predefined.Raw;
using NIRS_brineLix_App.Models.Scoring;
using NIRS_brineLix_App.Parsers.DisplayTemplate;
using NIRS_brineLix_App.Parsers.EnumMember;
using NIRS_brineLix_App.Parsers.Metadata;
using NIRS_brineLix_App.Services.Serialization;
using Xunit;

namespace NIRSbrineLix.Tests.App
{
    public class TemplateParsingTests
    {
        private readonly SerializationService _serialization = new SerializationService();
        private readonly EnumMemberParser _enumParser = new EnumMemberParser();

        [Fact]
        public void Display_template_formats_listed_results_and_applies_matching_style_conditions()
        {
            var raw = _serialization.Deserialize<RawDisplayTemplate>(@"{""Id"":{""Name"":""carpets""},""Template"":{
                ""ResultCharacteristics"":[
                    {""Key"":""Moisture"",""DisplayName"":""Moisture"",""Type"":""float"",""Format"":""{0:F1}"",""Unit"":""%""},
                    {""Key"":""Grade"",""DisplayName"":""Grade"",""Type"":""string""}],
                ""ListViewDefinition"":{
                    ""Style"":{""Color"":""normal""},
                    ""Results"":[{""Key"":""Grade""},{""Key"":""Moisture""},{""Key"":""Undefined""}],
                    ""StyleConditions"":[
                        {""Key"":""Moisture"",""Comparator"":""gt"",""Value"":12.5,""Style"":{""Color"":""warn""}},
                        {""Key"":""Moisture"",""Comparator"":""bogus"",""Value"":1,""Style"":{""Color"":""accent""}},
                        {""Key"":""Grade"",""Comparator"":""eq"",""Value"":""A"",""Style"":{""Color"":""primary""}}]}}}");
            var parser = new DisplayTemplateParser(new ComparisonFactory(), _enumParser, new CircuitBreakerTests.NoLogging(), new ResultCharacteristicsFactory(_enumParser));
            var template = parser.Parse(raw.Template);
            Scoring Scoring(string moisture, string grade) => new Scoring(1, DateTimeOffset.Now, "carpets", new List<ScoringResult>
            {
                new ScoringResult(1, "Moisture", "float", moisture, "%"), new ScoringResult(2, "Grade", "string", grade, null),
            });

            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var wet = template.ListContentProvider.CreateResultDisplayContent(Scoring("13.26", "B"));
            var dry = template.ListContentProvider.CreateResultDisplayContent(Scoring("9", "A"));

            Assert.Equal(new[] { "Grade", "Moisture" }, wet.ResultDisplayItems.Select(item => item.KeyText));
            Assert.Equal("13.3 %", wet.ResultDisplayItems[1].ValueText);
            Assert.Equal(BackgroundColor.Warn, wet.BackgroundColor);
            Assert.Equal(BackgroundColor.Primary, dry.BackgroundColor);
            Assert.Empty(template.DetailsContentProvider.CreateResultDisplayContent(Scoring("1", "A")).ResultDisplayItems);
        }

        [Fact]
        public void Predefined_metadata_template_builds_typed_fields_that_validate_input()
        {
            var raw = _serialization.Deserialize<RawPredefinedMetadataTemplate>(@"{""Identity"":""wood"",""Parameters"":[
                {""Key"":""Temperature"",""Type"":""float"",""Unit"":""°C"",""DisplayName"":""Temperature"",""Validation"":{""Range"":{""Minimum"":-10,""Maximum"":40}}},
                {""Key"":""Species"",""Type"":""string"",""DisplayName"":""Species"",""Validation"":{""Options"":[{""Value"":""oak"",""Description"":""Oak""},{""Value"":""pine""}]}},
                {""Key"":""Batch"",""Type"":""integer"",""DisplayName"":""Batch"",""Value"":7},
                {""Key"":""Note"",""Type"":""string"",""DisplayName"":""Note"",""IsOptional"":true}]}");
            var parser = new PredefinedMetadataTemplateParser(_enumParser);

            var fields = parser.Parse(raw).ToDictionary(field => field.Key);

            Assert.Equal(MetadataValidity.Valid, fields["Temperature"].ValidateLocalized("21,5", CultureInfo.GetCultureInfo("de-DE"), out var invariant));
            Assert.Equal("21.5", invariant);
            Assert.Equal(MetadataValidity.Invalid, fields["Temperature"].ValidateInvariant("41"));
            Assert.Equal(MetadataValidity.Valid, fields["Species"].ValidateInvariant("pine"));
            Assert.Equal(MetadataValidity.Invalid, fields["Species"].ValidateInvariant("birch"));
            Assert.Equal("7", fields["Batch"].Value);
            Assert.True(fields["Batch"].IsReadOnly);
            Assert.Equal("integer", fields["Batch"].Type);
            Assert.Equal(MetadataValidity.Valid, fields["Note"].ValidateInvariant(null));
            Assert.Equal(MetadataValidity.Missing, fields["Temperature"].ValidateInvariant(null));

            var wrongType = _serialization.Deserialize<RawPredefinedMetadataTemplate>(@"{""Identity"":""x"",""Parameters"":[{""Key"":""DeviceIntegrationTime"",""Type"":""string""}]}");
            Assert.Throws<RawPredefinedMetadataTemplateParsingException>(() => parser.Parse(wrongType));
        }
    }
}
