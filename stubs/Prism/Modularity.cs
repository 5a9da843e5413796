// Stand-in for Prism's Modularity namespace: modules found in the assemblies of a folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Prism.Ioc;

namespace Prism.Modularity
{
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
        void OnInitialized(IContainerProvider containerProvider);
    }

    public interface IModuleCatalog
    {
        IEnumerable<Type> ModuleTypes { get; }
    }

    public class DirectoryModuleCatalog : IModuleCatalog
    {
        public string ModulePath { get; set; }

        public IEnumerable<Type> ModuleTypes
        {
            get
            {
                foreach (var file in Directory.GetFiles(ModulePath, "*.dll"))
                {
                    var assembly = Load(file);
                    if (assembly == null) continue;
                    Type[] types;
                    try { types = assembly.GetExportedTypes(); }
                    catch (Exception) { continue; }
                    // Types come back in file order, with no dependency sorting or on-demand
                    // loading, unlike Prism's catalog, which reads these from module attributes.
                    foreach (var type in types.Where(t => t.IsClass && !t.IsAbstract && typeof(IModule).IsAssignableFrom(t)))
                        yield return type;
                }
            }
        }

        private static Assembly Load(string file)
        {
            AssemblyName name;
            try { name = AssemblyName.GetAssemblyName(file); }
            catch (BadImageFormatException) { return null; }
            var loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name.Name);
            if (loaded != null) return loaded;
            try { return Assembly.Load(name); }
            catch (Exception) { return Assembly.LoadFrom(file); }
        }
    }
}
