// Stand-in for System.Runtime.InteropServices.RegistrationServices, whose RegisterAssembly and
// UnregisterAssembly Mono does not implement. Compiled into RegasmX outside Windows (see its
// .csproj), where it takes the place of the framework's class; it does the same work in Mono's
// registry (~/.mono/registry): the CLSID and ProgId entries of each COM-visible class, then the
// class's [ComRegisterFunction]; unregistering calls the [ComUnregisterFunction] first and then
// removes the entries.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace RegasmX
{
    class RegistrationServices
    {
        /// <summary>
        /// Returns whether the assembly had a class to register.
        /// </summary>
        public bool RegisterAssembly(Assembly assembly, AssemblyRegistrationFlags flags)
        {
            Type[] types = ComClasses(assembly);
            foreach (Type type in types)
            {
                string clsid = ClassId(type);
                string progId = Marshal.GenerateProgIdForType(type);
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + clsid))
                {
                    key.SetValue("", type.FullName);
                    using (RegistryKey server = key.CreateSubKey("InprocServer32"))
                    {
                        server.SetValue("", "mscoree.dll");
                        server.SetValue("ThreadingModel", "Both");
                        server.SetValue("Class", type.FullName);
                        server.SetValue("Assembly", assembly.FullName);
                        server.SetValue("RuntimeVersion", assembly.ImageRuntimeVersion);
                        if ((flags & AssemblyRegistrationFlags.SetCodeBase) != 0)
                            server.SetValue("CodeBase", assembly.CodeBase);
                    }
                    using (RegistryKey progIdKey = key.CreateSubKey("ProgId"))
                        progIdKey.SetValue("", progId);
                }
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(progId))
                {
                    key.SetValue("", type.FullName);
                    using (RegistryKey clsidKey = key.CreateSubKey("CLSID"))
                        clsidKey.SetValue("", clsid);
                }
                CallFunction(type, typeof(ComRegisterFunctionAttribute));
            }
            return types.Length > 0;
        }

        /// <summary>
        /// Returns whether the assembly had a class to unregister.
        /// </summary>
        public bool UnregisterAssembly(Assembly assembly)
        {
            Type[] types = ComClasses(assembly);
            foreach (Type type in types)
            {
                CallFunction(type, typeof(ComUnregisterFunctionAttribute));
                Registry.ClassesRoot.DeleteSubKeyTree(Marshal.GenerateProgIdForType(type), false);
                Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\" + ClassId(type), false);
            }
            return types.Length > 0;
        }

        /// <summary>
        /// The public, concrete, non-generic classes with a public parameterless constructor that
        /// COM sees: [ComVisible] on the class, else on the assembly, else visible.
        /// </summary>
        static Type[] ComClasses(Assembly assembly)
        {
            bool assemblyVisible = assembly.GetCustomAttribute<ComVisibleAttribute>()?.Value ?? true;
            return assembly.GetExportedTypes().Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters &&
                t.GetConstructor(Type.EmptyTypes) != null && (t.GetCustomAttribute<ComVisibleAttribute>()?.Value ?? assemblyVisible)).ToArray();
        }

        /// <summary>
        /// The class's [Guid]; without one (Mono's Type.GUID is then empty), a GUID made from an
        /// MD5 hash of its full name and assembly name.
        /// </summary>
        static string ClassId(Type type)
        {
            Guid guid = type.GUID;
            if (guid == Guid.Empty)
            {
                using (MD5 md5 = MD5.Create())
                {
                    byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(type.FullName + ", " + type.Assembly.GetName().Name));
                    hash[7] = (byte)((hash[7] & 0x0F) | 0x30);
                    hash[8] = (byte)((hash[8] & 0x3F) | 0x80);
                    guid = new Guid(hash);
                }
            }
            return guid.ToString("B").ToUpperInvariant();
        }

        /// <summary>
        /// Calls the static method of the class (or of its nearest base class that has one) that
        /// carries the attribute, with the class's Type.
        /// </summary>
        static void CallFunction(Type type, Type attribute)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo function = t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.IsDefined(attribute, false));
                if (function != null)
                {
                    function.Invoke(null, new object[] { type });
                    return;
                }
            }
        }
    }
}
