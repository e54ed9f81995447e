/*
 * Configuration for processors that take no settings: any two non-null NoConfig instances compare
 * equal and share one hash code.
 */
using DataScience_DotNet.Processors.Interfaces;
using MessagePack;

namespace DataScience_DotNet.Processors
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class NoConfig : ProcessorConfig
    {
        public bool Equals(NoConfig other)
        {
            if (other == null) 
                return false;
            return true;
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
                return false;

            var config = other as NoConfig;
            if (config == null)
                return false;

            return Equals(config);
        }

        public override int GetHashCode()
        {
            // A constant hash matches Equals treating every NoConfig as equal.
            return 0;
        }
    }
}
