/*
 * Turns a raw display template into a DisplayTemplate with content providers for the list, popup
 * and details views. Result characteristics are parsed first into one lookup by key. Each view's
 * style conditions and result placeholders are then resolved against that lookup, so an entry
 * whose key has no characteristics is dropped. Unknown or invalid parts are skipped or left unset
 * instead of failing the parse. Each such problem is logged as a warning under one shared message,
 * with a property naming the problem and the offending value.
 */
using System;
using System.Collections.Generic;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Factories.DisplayTemplate.Comparison;
using NIRS_brineLix_App.Factories.DisplayTemplate.ResultCharacteristics;
using NIRS_brineLix_App.Models.DisplayTemplate;
using NIRS_brineLix_App.Models.DisplayTemplate.Comparators;
using NIRS_brineLix_App.Models.DisplayTemplate.Comparison;
using NIRS_brineLix_App.Models.DisplayTemplate.DataTypes;
using NIRS_brineLix_App.Models.DisplayTemplate.Raw;
using NIRS_brineLix_App.Models.DisplayTemplate.ResultCharacteristics;
using NIRS_brineLix_App.Models.DisplayTemplate.ResultDisplay;
using NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle;
using NIRS_brineLix_App.Models.Logging;
using NIRS_brineLix_App.Parsers.EnumMember;
using NIRS_brineLix_App.Services.Logging;

namespace NIRS_brineLix_App.Parsers.DisplayTemplate
{
	public class DisplayTemplateParser : IDisplayTemplateParser
	{
		private readonly IComparisonFactory _comparisonFactory;
		private readonly IEnumMemberParser _enumMemberParser;
		private readonly ILoggingService _loggingService;
		private readonly IResultCharacteristicsFactory _resultCharacteristicsFactory;

		/// <summary>
		/// Every warning uses this message, and the constants after it serve as the property key
		/// that tells which problem occurred.
		/// </summary>
		private const string logMessage = "Display template parsing error";
		private const string unknownColor = "Unknown color";
		private const string unknownComparator = "Unknown comparator";
		private const string unknownFontSize = "Unknown font size";
		private const string unknownFontWeight = "Unknown font weight";
		private const string unknownTextColor = "Unknown text color";
		private const string unknownType = "Unknown type";
		private const string invalidFormat = "Invalid format";
		private const string invalidUnit = "Invalid unit";
		private const string invalidValue = "Invalid value";
		private const string undefinedKey = "Undefined key";
		private const string unspecifiedKey = "Unspecified key";

		/// <summary>
		/// When an entry has no key to report, one of these section names is logged as the value
		/// instead.
		/// </summary>
		private const string results = "Results";
		private const string viewStyleConditions = "View - Style conditions";
		private const string viewResults = "View - Results";

		public DisplayTemplateParser(IComparisonFactory comparisonFactory, IEnumMemberParser enumParser, ILoggingService loggingService, IResultCharacteristicsFactory resultCharacteristicsFactory)
		{
			Preconditions.ThrowIfNull(comparisonFactory, nameof(comparisonFactory));
			Preconditions.ThrowIfNull(enumParser, nameof(enumParser));
			Preconditions.ThrowIfNull(loggingService, nameof(loggingService));
			Preconditions.ThrowIfNull(resultCharacteristicsFactory, nameof(resultCharacteristicsFactory));

			_comparisonFactory = comparisonFactory;
			_enumMemberParser = enumParser;
			_loggingService = loggingService;
			_resultCharacteristicsFactory = resultCharacteristicsFactory;
		}

		public Models.DisplayTemplate.DisplayTemplate Parse(RawTemplate rawTemplate)
		{
			Preconditions.ThrowIfNull(rawTemplate, nameof(rawTemplate));

			// The characteristics must be built first, because all three views look up their keys
			// in this same map.
			ResultCharacteristicsByKey resultCharacteristicsByKey = CreateResultCharacteristicsByKey(rawTemplate.ResultCharacteristicsCollection);
			ResultDisplayContentProvider listViewContentProvider = CreateResultDisplayContentProvider(rawTemplate.ListViewDefinition, resultCharacteristicsByKey);
			ResultDisplayContentProvider popupViewContentProvider = CreateResultDisplayContentProvider(rawTemplate.PopupViewDefinition, resultCharacteristicsByKey);
			ResultDisplayContentProvider detailsViewContentProvider = CreateResultDisplayContentProvider(rawTemplate.DetailsViewDefinition, resultCharacteristicsByKey);

			return new Models.DisplayTemplate.DisplayTemplate(listViewContentProvider, popupViewContentProvider, detailsViewContentProvider);
		}

		private ResultCharacteristicsByKey CreateResultCharacteristicsByKey(List<RawResultCharacteristics> rawResultCharacteristicsCollection)
		{
			// "ResultCharacteristics" object can be optional in the Json.
			if (rawResultCharacteristicsCollection == null)
			{
				return ResultCharacteristicsByKey.Empty;
			}

			var resultCharacteristicsByKeyBuilder = new ResultCharacteristicsByKey.Builder();

			foreach (RawResultCharacteristics rawResultCharacteristics in rawResultCharacteristicsCollection)
			{
				// Raw object should not be null, defensive programming.
				if (rawResultCharacteristics == null)
				{
					continue;
				}

				// "Key" should not be null or empty, defensive programming.
				if (string.IsNullOrWhiteSpace(rawResultCharacteristics.Key))
				{
					// With no key available, the warning names the Results section instead.
					Log(unspecifiedKey, results);
					continue;
				}

				// The outcome's flags only trigger warnings. The characteristics are added
				// whatever the flags say, so only null entries and blank keys are left out.
				ResultCharacteristicsFactoryOutcome outcome = _resultCharacteristicsFactory.Get(rawResultCharacteristics, DataTypeIdentifier.String);
				if (!outcome.IsValidDataType)
				{
					Log(unknownType, rawResultCharacteristics.Type);
				}
				if (!outcome.IsValueFormatSet)
				{
					Log(invalidFormat, rawResultCharacteristics.Format);
				}
				if (!outcome.IsValueFormatSet)
				{
					Log(invalidUnit, rawResultCharacteristics.Unit);
				}

				// Keys reaching this point are non-blank, and each passes to the builder in input
				// order.
				resultCharacteristicsByKeyBuilder.Add(rawResultCharacteristics.Key, outcome.ResultCharacteristics);
			}

			return resultCharacteristicsByKeyBuilder.Build();
		}

		private ResultDisplayContentProvider CreateResultDisplayContentProvider(RawResultsViewDefinition rawResultsViewDefinition, ResultCharacteristicsByKey resultCharacteristicsByKey)
		{
			// Raw results view definition object can be optional in the Json.
			if (rawResultsViewDefinition == null)
			{
				// A view absent from the JSON gets the shared Default provider instead of one
				// built from empty parts.
				return ResultDisplayContentProvider.Default;
			}

			// The key style stays null when absent. The value style always ends up as an object,
			// because a missing one is replaced by a new ResultStyle.
			ResultStyle keyStyle = CreateResultStyle(rawResultsViewDefinition.KeyStyle);
			ResultStyle valueStyle = CreateResultStyle(rawResultsViewDefinition.Style) ?? new ResultStyle();
			ResultStyleConditionsByKey resultStyleConditionsByKey = CreateResultStyleConditionsByKey(rawResultsViewDefinition.StyleConditions, resultCharacteristicsByKey);
			// Placeholders are resolved against the same characteristics map as the style
			// conditions, so both drop keys that have no characteristics.
			ResultDisplayItemProvidersByKey resultDisplayItemProvidersByKey = CreateResultDisplayItemProvidersByKey(rawResultsViewDefinition.ResultPlaceholders, resultCharacteristicsByKey);

			return new ResultDisplayContentProvider(new ResultStyles(keyStyle, valueStyle), resultStyleConditionsByKey, resultDisplayItemProvidersByKey);
		}

		private ResultStyle CreateResultStyle(RawResultStyle rawResultStyle)
		{
			if (rawResultStyle == null)
			{
				return null;
			}

			// For a non-null raw style, CreateResultStyleUpdate returns an update, and that update
			// becomes the base style.
			return new ResultStyle(CreateResultStyleUpdate(rawResultStyle) ?? new ResultStyleUpdate());
		}

		private ResultStyleUpdate CreateResultStyleUpdate(RawResultStyle rawResultStyle)
		{
			if (rawResultStyle == null)
			{
				return null;
			}

			// Show is copied as given. Each enum field is parsed on its own, so one unknown value
			// leaves only that field null and logs a warning for it.
			return new ResultStyleUpdate(
				show: rawResultStyle.Show,
				backgroundColor: Parse<BackgroundColor>(rawResultStyle.BackgroundColor, unknownColor),
				fontSize: Parse<FontSize>(rawResultStyle.FontSize, unknownFontSize),
				fontWeight: Parse<FontWeight>(rawResultStyle.FontWeight, unknownFontWeight),
				textColor: Parse<TextColor>(rawResultStyle.TextColor, unknownTextColor));
		}

		/// <summary>
		/// Separates an absent value, returned as null without logging, from text the enum parser
		/// rejects, which is also returned as null but logged with that text.
		/// </summary>
		private TEnum? Parse<TEnum>(string value, string logKey)
			where TEnum : struct
		{
			if (value == null)
			{
				return null;
			}

			TEnum? parsedValue = _enumMemberParser.ParseOrdinalIgnoreCaseOrNull<TEnum>(value);
			if (parsedValue == null)
			{
				Log(logKey, value);
			}
			return parsedValue;
		}

		private ResultStyleConditionsByKey CreateResultStyleConditionsByKey(List<RawStyleCondition> rawStyleConditions, ResultCharacteristicsByKey resultCharacteristicsByKey)
		{
			// "StyleConditions" object can be optional in the Json.
			if (rawStyleConditions == null)
			{
				// Missing view-level conditions give an empty collection, so later code does not
				// need to handle null.
				return ResultStyleConditionsByKey.Empty;
			}

			var resultStyleConditionsByKeyBuilder = new ResultStyleConditionsByKey.Builder();

			foreach (RawStyleCondition rawStyleCondition in rawStyleConditions)
			{
				// Raw object should not be null, defensive programming.
				if (rawStyleCondition == null)
				{
					continue;
				}

				// "Key" should not be null or empty, defensive programming.
				if (string.IsNullOrEmpty(rawStyleCondition.Key))
				{
					// This check uses IsNullOrEmpty, so a key of only spaces is not caught here
					// and goes on to the characteristics lookup.
					Log(unspecifiedKey, viewStyleConditions);
					continue;
				}

				// The comparison depends on the key's data type, so a condition whose key has no
				// characteristics cannot be built and is dropped.
				if (!resultCharacteristicsByKey.TryGetCharacteristics(rawStyleCondition.Key, out IResultCharacteristics resultCharacteristics))
				{
					Log(undefinedKey, rawStyleCondition.Key);
					continue;
				}

				// The comparator text must parse to a ComparatorIdentifier, or the whole condition
				// is dropped.
				if (!_enumMemberParser.TryParseOrdinalIgnoreCase(rawStyleCondition.Comparator, out ComparatorIdentifier comparatorIdentifier))
				{
					Log(unknownComparator, rawStyleCondition.Comparator);
					continue;
				}

				// The factory receives the key's data type, the comparator and the raw value. A
				// null result drops the condition, and the raw value is logged through ToString.
				IComparison comparison = _comparisonFactory.Get(resultCharacteristics.DataTypeIdentifier, comparatorIdentifier, rawStyleCondition.Value);
				if (comparison == null)
				{
					Log(invalidValue, rawStyleCondition?.Value?.ToString());
					continue;
				}

				// NextIndex is read before Add, so the condition is created with the builder's
				// index as it stands just before it is added.
				ResultStyleCondition resultStyleCondition = CreateResultStyleCondition(resultStyleConditionsByKeyBuilder.NextIndex, rawStyleCondition, comparison);
				resultStyleConditionsByKeyBuilder.Add(rawStyleCondition.Key, resultStyleCondition);
			}

			return resultStyleConditionsByKeyBuilder.Build();
		}

		private ResultStyleCondition CreateResultStyleCondition(int position, RawStyleCondition rawStyleCondition, IComparison comparison)
		{
			// The key style update may stay null, while a missing value style becomes an empty
			// update, matching how view-level styles are built.
			ResultStyleUpdate keyStyleUpdate = CreateResultStyleUpdate(rawStyleCondition?.KeyStyle);
			ResultStyleUpdate styleUpdate = CreateResultStyleUpdate(rawStyleCondition?.Style) ?? new ResultStyleUpdate();
			return new ResultStyleCondition(position, comparison, new ResultStyleUpdates(keyStyleUpdate, styleUpdate));
		}

		private ResultDisplayItemProvidersByKey CreateResultDisplayItemProvidersByKey(List<RawResultPlaceholder> rawResultPlaceholders, ResultCharacteristicsByKey resultCharacteristicsByKey)
		{
			if (rawResultPlaceholders == null)
			{
				// Without a placeholder list, the display items come from the characteristics map
				// itself. With a list, only listed placeholders whose key has characteristics are
				// added.
				return resultCharacteristicsByKey.ToResultDisplayItemProvidersByKey();
			}

			var resultDisplayItemProvidersByKeyBuilder = new ResultDisplayItemProvidersByKey.Builder();

			foreach (RawResultPlaceholder rawResultPlaceholder in rawResultPlaceholders)
			{
				// Raw object should not be null, defensive programming.
				if (rawResultPlaceholder == null)
				{
					continue;
				}

				// "Key" should not be null or empty, defensive programming.
				if (string.IsNullOrEmpty(rawResultPlaceholder.Key))
				{
					// With no key available, the warning names the view results section instead.
					Log(unspecifiedKey, viewResults);
					continue;
				}

				if (!resultCharacteristicsByKey.TryGetCharacteristics(rawResultPlaceholder.Key, out IResultCharacteristics resultCharacteristics))
				{
					Log(undefinedKey, rawResultPlaceholder.Key);
					continue;
				}

				// Position is read from the builder before Add, just as NextIndex is for
				// conditions.
				ResultDisplayItemProvider resultDisplayItemProvider = CreateResultDisplayItemProvider(resultDisplayItemProvidersByKeyBuilder.Position, rawResultPlaceholder, resultCharacteristics);
				resultDisplayItemProvidersByKeyBuilder.Add(rawResultPlaceholder.Key, resultDisplayItemProvider);
			}

			return resultDisplayItemProvidersByKeyBuilder.Build();
		}

		private ResultDisplayItemProvider CreateResultDisplayItemProvider(int position, RawResultPlaceholder rawResultPlaceholder, IResultCharacteristics resultCharacteristics)
		{
			ResultStyleUpdate keyStyleUpdate = CreateResultStyleUpdate(rawResultPlaceholder.KeyStyle);
			ResultStyleUpdate styleUpdate = CreateResultStyleUpdate(rawResultPlaceholder.Style) ?? new ResultStyleUpdate();
			// Placeholder-level conditions already belong to this one key, so they use its
			// characteristics directly and need no key lookup.
			ResultStyleConditions resultStyleConditions = CreateResultStyleConditions(rawResultPlaceholder.StyleConditions, resultCharacteristics);
			var resultStyleProvider = new ResultStyleProvider(new ResultStyleUpdates(keyStyleUpdate, styleUpdate), resultStyleConditions);

			return new ResultDisplayItemProvider(position, resultCharacteristics, resultStyleProvider);
		}

		private ResultStyleConditions CreateResultStyleConditions(List<RawStyleCondition> rawStyleConditions, IResultCharacteristics resultCharacteristics)
		{
			// "StyleConditions" object can be optional in the Json.
			if (rawStyleConditions == null)
			{
				// An absent condition list gives the shared empty set of conditions.
				return ResultStyleConditions.Empty;
			}

			var resultStyleConditionsBuilder = new ResultStyleConditions.Builder();

			foreach (RawStyleCondition rawStyleCondition in rawStyleConditions)
			{
				// For a null entry, the null-conditional access passes a null comparator to the
				// parser, so there is no separate null check in this loop.
				if (!_enumMemberParser.TryParseOrdinalIgnoreCase(rawStyleCondition?.Comparator, out ComparatorIdentifier comparatorIdentifier))
				{
					Log(unknownComparator, rawStyleCondition?.Comparator);
					continue;
				}

				// As at view level, the key's data type decides which comparison the factory
				// builds, and a null result skips the condition.
				IComparison comparison = _comparisonFactory.Get(resultCharacteristics.DataTypeIdentifier, comparatorIdentifier, rawStyleCondition?.Value);
				if (comparison == null)
				{
					Log(invalidValue, rawStyleCondition?.Value?.ToString());
					continue;
				}

				ResultStyleCondition resultStyleCondition = CreateResultStyleCondition(resultStyleConditionsBuilder.NextIndex, rawStyleCondition, comparison);
				resultStyleConditionsBuilder.Add(resultStyleCondition);
			}

			return resultStyleConditionsBuilder.Build();
		}

		private void Log(string logKey, string logValue)
		{
			// A null value is logged as the text NULL, so the problem property always carries some
			// text.
			_loggingService.LogWarning(logMessage, LogUtils.AppProperties.Add(logKey, logValue ?? "NULL"));
		}
	}
}
