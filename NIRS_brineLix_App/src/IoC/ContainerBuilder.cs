using System;
using Autofac;

namespace NIRS_brineLix_App.IoC {
public class ContainerBuilder {

    private readonly global::Autofac.ContainerBuilder _builder = new global::Autofac.ContainerBuilder();

    public IContainer Build() => new Container(_builder.Build());

    public ContainerBuilder Apply(Action<ContainerBuilder> action) {
        Preconditions.ThrowIfNull(action, nameof(action));
        action.Invoke(this);
        return this;
    }

    /// <summary>
    /// Lets an IDependencies set register its services into this builder. It needs a public
    /// parameterless constructor.
    /// </summary>
    public ContainerBuilder Register<T>() where T : IDependencies, new() {
        new T().RegisterTo(this);
        return this;
    }

    public ContainerBuilder RegisterInstance<TImplementation, TInterface>(TImplementation instance)
        where TImplementation : class, TInterface where TInterface : class {
        Preconditions.ThrowIfNull(instance, nameof(instance));
        // The instance is exposed only as TInterface, not as its own type.
        _builder.RegisterInstance(instance).As<TInterface>();
        return this;
    }

    public ContainerBuilder RegisterSingleton(Type type) {
        Preconditions.ThrowIfNull(type, nameof(type));
        // Resolvable only by its concrete type. One instance is shared for the container's life.
        _builder.RegisterType(type).AsSelf().SingleInstance();
        return this;
    }

    /// <summary>
    /// If a service type is registered again, Autofac resolves the later registration by default.
    /// </summary>
    public ContainerBuilder RegisterSingleton<TImplementation>() where TImplementation : class {
        _builder.RegisterType<TImplementation>().AsSelf().SingleInstance();
        return this;
    }

    public ContainerBuilder RegisterSingleton<TImplementation, TInterface>() where TImplementation : class, TInterface where TInterface : class {
        // Only TInterface resolves. Asking for TImplementation directly fails.
        _builder.RegisterType<TImplementation>().As<TInterface>().SingleInstance();
        return this;
    }

    public ContainerBuilder RegisterSingleton<TImplementation, TInterface1, TInterface2>()
        where TImplementation : class, TInterface1, TInterface2 where TInterface1 : class where TInterface2 : class {
        // Both interfaces resolve to the same single instance.
        _builder.RegisterType<TImplementation>().As<TInterface1>().As<TInterface2>().SingleInstance();
        return this;
    }

    public ContainerBuilder RegisterTransient<TImplementation>() where TImplementation : class {
        // Every resolve creates a new instance.
        _builder.RegisterType<TImplementation>().AsSelf().InstancePerDependency();
        return this;
    }
}
}
