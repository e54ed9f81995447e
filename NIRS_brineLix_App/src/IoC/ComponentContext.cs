using Autofac;
using Autofac.Core;

namespace NIRS_brineLix_App.IoC {
// Used internally in Dependencies to map Autofac's context

public class ComponentContext : IComponentContext, global::Autofac.IComponentContext {

    private readonly global::Autofac.IComponentContext _context;

    public ComponentContext(global::Autofac.IComponentContext context) {
        Preconditions.ThrowIfNull(context, nameof(context));
        _context = context;
    }

    /// <summary>
    /// These two forward to the wrapped context, which lets Autofac's Resolve extension methods
    /// work on this wrapper.
    /// </summary>
    public IComponentRegistry ComponentRegistry => _context.ComponentRegistry;

    public object ResolveComponent(ResolveRequest request) => _context.ResolveComponent(request);

    /// <summary>
    /// Resolves straight from the wrapped context. Unlike Container, it opens no new lifetime
    /// scope.
    /// </summary>
    public TService Resolve<TService>() => _context.Resolve<TService>();
}
}
