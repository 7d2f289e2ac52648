/*
 * Stand-in for the platform SDK's workspace (not served): the client workspace that loads a
 * module, holds the SDK engine, the registered components (tile view builders, content builders)
 * and the registered page types.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Genetec.Sdk.Workspace.Pages;

namespace Genetec.Sdk.Workspace
{
    public sealed class Workspace
    {
        public Workspace(IEngine sdk)
        {
            Sdk = sdk;
            Components = new ComponentManager();
            Pages = new PageManager(this);
        }

        public IEngine Sdk { get; }

        public ComponentManager Components { get; }

        public PageManager Pages { get; }
    }

    /// <summary>Something the workspace hosts once registered: a tile view builder, a content builder.</summary>
    public abstract class Component
    {
        protected Workspace Workspace { get; private set; }

        public void Initialize(Workspace workspace)
        {
            Workspace = workspace;
            Initialize();
        }

        protected virtual void Initialize()
        {
        }
    }

    public sealed class ComponentManager
    {
        private readonly List<Component> _components = new List<Component>();

        public void Register(Component component)
        {
            _components.Add(component);
        }

        public void Unregister(Component component) => _components.Remove(component);
    }

    public sealed class PageManager
    {
        private readonly Workspace _workspace;
        private readonly Dictionary<Type, PageDescriptor> _descriptors = new Dictionary<Type, PageDescriptor>();

        internal PageManager(Workspace workspace)
        {
            _workspace = workspace;
        }

        /// <summary>Registers a page type with the descriptor that its <see cref="PageAttribute"/> names.</summary>
        public void Register<TPage>()
            where TPage : Page, new()
        {
            var descriptor = (PageDescriptor)Activator.CreateInstance(typeof(TPage).GetCustomAttribute<PageAttribute>().DescriptorType);
            descriptor.Initialize(_workspace.Sdk);
            _descriptors[typeof(TPage)] = descriptor;
        }

        public void Unregister<TPage>()
            where TPage : Page, new()
        {
            _descriptors.Remove(typeof(TPage));
        }
    }
}

namespace Genetec.Sdk.Workspace.Modules
{
    /// <summary>The entry point of a client plug-in: loaded and unloaded by the workspace.</summary>
    public abstract class Module
    {
        protected Workspace Workspace { get; private set; }

        public void Initialize(Workspace workspace) => Workspace = workspace;

        public abstract void Load();

        public abstract void Unload();
    }
}
