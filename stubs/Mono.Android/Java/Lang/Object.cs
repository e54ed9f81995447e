// Stand-in for Java.Lang.Object (Mono.Android): the base of every Android peer. Here there is no Java object
// behind it, so disposing releases nothing.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
