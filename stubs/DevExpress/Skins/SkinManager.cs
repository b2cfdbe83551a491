// Stand-in for DevExpress.Skins.SkinManager: keeps the assemblies that hold the program's skins.
using System.Collections.Generic;
using System.Reflection;

namespace DevExpress.Skins
{
    public class SkinManager
    {
        private static readonly SkinManager _default = new SkinManager();
        private readonly List<Assembly> _assemblies = new List<Assembly>();

        public static SkinManager Default
        {
            get { return _default; }
        }

        public void RegisterAssembly(Assembly assembly)
        {
            // This only records the assembly, while DevExpress also loads the skins it holds.
            if (!_assemblies.Contains(assembly))
                _assemblies.Add(assembly);
        }
    }
}
