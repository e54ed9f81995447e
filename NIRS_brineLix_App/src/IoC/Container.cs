using System;
using Autofac;

namespace NIRS_brineLix_App.IoC {
public class Container : IContainer {

    private readonly global::Autofac.IContainer _container;

    public Container(global::Autofac.IContainer container) {
        Preconditions.ThrowIfNull(container, nameof(container));
        _container = container;
    }

    public T Resolve<T>() where T : class {
        // Instances are resolved from the root container, which owns any disposable it creates.
        // Singletons belong to the root container and stay alive.
        return _container.Resolve<T>();
    }

    public object Resolve(Type type) {
        Preconditions.ThrowIfNull(type, nameof(type));
        return _container.Resolve(type);
    }
}
}
