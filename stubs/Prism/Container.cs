// Stand-in for Prism.Ioc (Prism is not served here): the navigation registrations and a container
// that builds an object through its widest public constructor, handing the one shared
// IRegionManager to every constructor that asks for it.
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Regions;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        void RegisterForNavigation<TView, TViewModel>();
    }

    public interface IContainerProvider
    {
        T Resolve<T>();

        object Resolve(Type type);
    }

    public class PrismContainer : IContainerRegistry, IContainerProvider
    {
        /// <summary>The container of the running application.</summary>
        public static PrismContainer Current { get; private set; }

        public PrismContainer()
        {
            Current = this;
        }

        /// <summary>The region manager shared by the whole application.</summary>
        public IRegionManager RegionManager { get; } = new RegionManager();

        /// <summary>View and view model types by navigation name, the view's type name.</summary>
        internal Dictionary<string, (Type View, Type ViewModel)> Navigations { get; } = new();

        public void RegisterForNavigation<TView, TViewModel>()
        {
            Navigations[typeof(TView).Name] = (typeof(TView), typeof(TViewModel));
        }

        public T Resolve<T>() => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            if (type == typeof(IRegionManager)) return RegionManager;
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }
    }
}
