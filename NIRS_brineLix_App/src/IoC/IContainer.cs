/*
 * Minimal resolver contract: a generic Resolve limited to reference types, plus a Type-based
 * overload.
 */
using System;

namespace NIRS_brineLix_App.IoC
{
    public interface IContainer
    {
        T Resolve<T>() where T : class;

        object Resolve(Type type);
    }
}
