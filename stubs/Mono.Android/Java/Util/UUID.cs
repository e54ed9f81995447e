// Stand-in for Java.Util.UUID (Mono.Android): a 128-bit id that prints in lower case, as Java's does.
using System;

namespace Java.Util
{
    public class UUID : Lang.Object
    {
        private readonly Guid _value;

        private UUID(Guid value)
        {
            _value = value;
        }

        public static UUID FromString(string name) => new UUID(Guid.Parse(name));

        public override string ToString() => _value.ToString("D");

        public override bool Equals(object obj) => obj is UUID other && other._value == _value;

        public override int GetHashCode() => _value.GetHashCode();
    }
}
