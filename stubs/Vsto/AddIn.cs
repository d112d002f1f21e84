// Stands in for the VSTO runtime: the add-in base class, its factory and the runtime's entry steps.
using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    /// <summary>Marks the class a host instantiates as the add-in.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
        public StartupObjectAttribute(int index) { Index = index; }
        public int Index { get; }
    }

    /// <summary>
    /// The steps a host runs on a constructed add-in, in this order: Initialize,
    /// InitializeDataBindings, CreateRibbonObjects, FinishInitialization (raises Startup); then
    /// the ribbons' OnLoad. OnShutdown (raises Shutdown) unloads it.
    /// </summary>
    public interface IEntryPoint
    {
        void Initialize();
        void InitializeDataBindings();
        IRibbonExtension[] CreateRibbonObjects();
        void FinishInitialization();
        void OnShutdown();
    }
}

namespace Microsoft.Office.Tools
{
    using Microsoft.VisualStudio.Tools.Applications.Runtime;

    public interface ICachedDataProvider
    {
        bool IsCacheInitialized { get; }
        void FillCachedData(object hostItem);
        void StartCaching(object hostItem, string memberName);
        void StopCaching(object hostItem, string memberName);
        bool IsCached(object hostItem, string memberName);
        bool NeedsFill(object hostItem, string memberName);
    }

    /// <summary>No task pane is ever added; the add-in only initialises and disposes it.</summary>
    public sealed class CustomTaskPaneCollection : ISupportInitialize, IDisposable
    {
        public void BeginInit() { }
        public void EndInit() { }
        public void Dispose() { }
    }

    /// <summary>No smart tag is ever added; the add-in only initialises and disposes it.</summary>
    public sealed class SmartTagCollection : ISupportInitialize, IDisposable
    {
        public void BeginInit() { }
        public void EndInit() { }
        public void Dispose() { }
    }

    /// <summary>One per host: hands out the single ribbon factory and the add-in's collections.</summary>
    public class Factory
    {
        private readonly RibbonFactory ribbonFactory = new RibbonFactory();

        public RibbonFactory GetRibbonFactory() { return ribbonFactory; }

        public CustomTaskPaneCollection CreateCustomTaskPaneCollection(IServiceProvider serviceProvider, object hostItemProvider, string primaryCookie, string identifier, object containerComponent)
        {
            return new CustomTaskPaneCollection();
        }

        public SmartTagCollection CreateSmartTagCollection(IServiceProvider serviceProvider, object hostItemProvider, string primaryCookie, string identifier, object containerComponent)
        {
            return new SmartTagCollection();
        }
    }

    /// <summary>
    /// Base of an add-in. The host's service provider supplies the host items by type
    /// (GetHostItem) and, optionally, an ICachedDataProvider (DataHost).
    /// </summary>
    public abstract class AddInBase : IEntryPoint, ISupportInitialize
    {
        private readonly IServiceProvider serviceProvider;

        protected AddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            this.serviceProvider = serviceProvider;
        }

        public event EventHandler Startup;
        public event EventHandler Shutdown;

        public ICachedDataProvider DataHost
        {
            get { return serviceProvider.GetService(typeof(ICachedDataProvider)) as ICachedDataProvider; }
        }

        protected T GetHostItem<T>(Type type, string primaryCookie)
        {
            return (T)serviceProvider.GetService(type);
        }

        public virtual void BeginInit() { }
        public virtual void EndInit() { }
        protected virtual void Initialize() { }
        protected virtual void InitializeDataBindings() { }
        protected virtual void FinishInitialization() { OnStartup(); }
        protected virtual void OnStartup() { Startup?.Invoke(this, EventArgs.Empty); }
        protected virtual void OnShutdown() { Shutdown?.Invoke(this, EventArgs.Empty); }

        /// <summary>Builds every concrete RibbonBase of the add-in's assembly with a parameterless constructor.</summary>
        protected virtual IRibbonExtension[] CreateRibbonObjects()
        {
            return GetType().Assembly.GetTypes()
                .Where(t => typeof(RibbonBase).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => (IRibbonExtension)Activator.CreateInstance(t)).ToArray();
        }

        void IEntryPoint.Initialize() { Initialize(); }
        void IEntryPoint.InitializeDataBindings() { InitializeDataBindings(); }
        IRibbonExtension[] IEntryPoint.CreateRibbonObjects() { return CreateRibbonObjects(); }
        void IEntryPoint.FinishInitialization() { FinishInitialization(); }
        void IEntryPoint.OnShutdown() { OnShutdown(); }
    }
}

namespace Microsoft.Office.Tools.Excel
{
    public class ApplicationFactory : Factory
    {
    }
}
