/*
 * Maps each processor's class name to its type and to the type of its Config property, so
 * ProcessorJsonInstantiator can turn a name and a JSON string into a processor. One shared
 * Instance is built once and fills both tables in its constructor through Register. Keys come from
 * Type.Name, which carries no namespace. Two registered types with the same class name would
 * therefore share a key, and the later Register call would replace the earlier entry.
 */
using DataScience_DotNet.Helper;
using DataScience_DotNet.IO.Json;
using DataScience_DotNet.Processors.Interfaces;

using DataScience_DotNet.Processors.Aggregation;
using DataScience_DotNet.Processors.Baseline;
using DataScience_DotNet.Processors.Basic;
using DataScience_DotNet.Processors.CrossDecomposition;
using DataScience_DotNet.Processors.Derivatives;
using DataScience_DotNet.Processors.DimensionReduction;
using DataScience_DotNet.Processors.Ensemble;
using DataScience_DotNet.Processors.Kernels;
using DataScience_DotNet.Processors.LinearModel;
using DataScience_DotNet.Processors.Median;
using DataScience_DotNet.Processors.Normalize;
using DataScience_DotNet.Processors.Postprocessing;
using DataScience_DotNet.Processors.Scaling;
using DataScience_DotNet.Processors.ScatterCorrection;
using DataScience_DotNet.Processors.ScorerSpecific.USC_P0_PLA_CRP_0;
using DataScience_DotNet.Processors.Spectral;
using DataScience_DotNet.Processors.Spectral.Outliers;
using DataScience_DotNet.Processors.Svm;
using DataScience_DotNet.Processors.Tree;
using DataScience_DotNet.Scorers.Response.Aggregation;
using DataScience_DotNet.Scorers.Response.Matching;
using DataScience_DotNet.Scorers.Response.Transformation;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Reflection;

namespace DataScience_DotNet.Processors.IO
{
    public class ProcessorRegistry
    {
        /// <summary>
        /// Created when the type is first initialized, so every Register call below runs at that
        /// point.
        /// </summary>
        public static ProcessorRegistry Instance { get; } = new ProcessorRegistry();

        /// <summary>
        /// Keyed by class name only, e.g. "PCA"; lookups are case-sensitive because the dictionary
        /// uses the default string comparer.
        /// </summary>
        public Dictionary<string, System.Type> Processors { get; }
        /// <summary>
        /// Same keys as Processors; each value is the declared type of that processor's Config
        /// property, the target type when deserializing JSON configs.
        /// </summary>
        public Dictionary<string, System.Type> Configs { get; }

        public ProcessorRegistry()
        {
            Processors = new Dictionary<string, System.Type>();
            Configs = new Dictionary<string, System.Type>();

            // Register all IProcessors to allow non static creation
            // Can be done with reflection but the goal is to keep this code explicit and auditable
            Register<MedianPredictions>();

            // A processor missing from this list cannot be created by name; the order only matters
            // when two types share a class name.
            Register<ALS>();
            Register<IRLS>();
            Register<Modpolyfit>();
            Register<SPMV>();
            Register<Rfbaseline>();
            Register<MatrixMultiplication>();
            Register<PLSRegression>();
            Register<Norris>();
            Register<SavitzkyGolay>();
            Register<PCA>();
            Register<RandomForestClassifier>();
            Register<RandomForestRegressor>();
            Register<SklearnRandomForestClassifier>();
            Register<LinearKernel>();
            Register<PolynomialKernel>();
            Register<RbfKernel>();
            Register<SigmoidKernel>();
            Register<BinaryLogisticRegression>();
            Register<LinearRegression>();
            Register<MulticlassLogisticRegression>();
            Register<L1Median>();
            // Qualified because inside this namespace a bare Median binds to the
            // DataScience_DotNet.Processors.Median namespace before the using directives are
            // consulted; the registered key is still "Median".
            Register<Median.Median>();
            Register<PQN>();
            Register<TotalIntensity>();
            Register<Zero2One>();
            Register<DefaultPostprocessor>();
            Register<EnrichScoringResponseByInterval>();
            Register<DefaultAggregator>();
            Register<SelectionAggregator>();
            Register<KeyValueResultMatcher>();
            Register<MatchesAnyResultResponseMatcher>();
            Register<ResponseKeyResponseMapMatcher>();
            Register<LogicResultMatcher>();
            Register<AppendResponseMapTransformer>();
            Register<ConditionalResponseMapTransformer>();
            Register<SubstitutionResponseMapTransformer>();
            Register<RemoveResponseMapTransformer>();
            Register<RemoveAllResponseMapTransformer>();
            Register<ResponseMapTransformerChain>();
            Register<Scaler>();
            Register<UnitScaling>();
            Register<UnScaler>();
            Register<MultipleScatterCorrection>();
            Register<RobustNormalVariate>();
            Register<StandardNormalVariate>();
            Register<MultipleStepProcessor>();
            Register<AbsorbanceToReflectance>();
            Register<CleanOutlierByAbsorbance>();
            Register<CleanOutlierByVariance>();
            Register<CleanOutlierByFeatureRanges>();
            Register<Crop>();
            Register<Interpolate>();
            Register<Rebin>();
            Register<ToAbsorbance>();
            Register<ToReflectance>();
            Register<ToWavelength>();
            Register<ToWavenumber>();
            Register<WavenumberToWavelength>();
            Register<FeatureSelectByIndex>();
            Register<SupportVectorClassifier>();
            Register<DecisionTreeClassifier>();
        }

        /// <summary>
        /// The constraint makes the compiler reject any T that does not implement
        /// IProcessor&lt;IProcessorConfig&gt;.
        /// </summary>
        public void Register<T>()
            where T: IProcessor<IProcessorConfig>
        {
            var processorType = typeof(T);
            // GetProperty returns null when T has no public Config property, and it throws
            // AmbiguousMatchException when several properties carry that name.
            var config = processorType.GetProperty("Config");
            // Indexer assignment overwrites a repeated name instead of throwing; this entry is
            // stored even if the next line then throws on a null config property.
            Processors[processorType.Name] = processorType;
            Configs[processorType.Name] = config.PropertyType;
        }
    }
}
