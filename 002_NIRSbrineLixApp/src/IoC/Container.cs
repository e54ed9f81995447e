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
        // The scope is disposed on return, along with any disposable transient it created.
        // Singletons belong to the root container and stay alive.
        using var scope = _container.BeginLifetimeScope();
        return scope.Resolve<T>();
    }

    public object Resolve(Type type) {
        Preconditions.ThrowIfNull(type, nameof(type));
        using var scope = _container.BeginLifetimeScope();
        return scope.Resolve(type);
    }
}
}
