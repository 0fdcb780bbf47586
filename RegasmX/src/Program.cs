using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Runtime.InteropServices.ComTypes;


// ---------------------------------------------------------------------------
// regasmX - Similar to regasm.exe, but supports wildcards to allow multiple 
// assemblies to be loaded.
// ---------------------------------------------------------------------------

namespace RegasmX
{
    class Program
    {
        private static bool unregister = false;
        private static bool tlb = false;
        private static bool silent = false;
        private static bool help = false;
        private static AssemblyRegistrationFlags regflags = AssemblyRegistrationFlags.None;
        private static String pathAndFile = "";

        enum RegKind
        {
            RegKind_Default = 0,
            RegKind_Register = 1,
            RegKind_None = 2,
        }

        [DllImport("oleaut32.dll", CharSet = CharSet.Unicode, PreserveSig = false)]
        static extern uint LoadTypeLibEx(string strTypeLibName, Program.RegKind regKind, [MarshalAs(UnmanagedType.Interface)] out ITypeLib2 typeLib);
        [DllImport("oleaut32.dll", CharSet = CharSet.Unicode, PreserveSig = false)]
        static extern uint LoadTypeLib(string strTypeLibName, [MarshalAs(UnmanagedType.Interface)] out ITypeLib2 TPpTypeLib);

        [DllImport("oleaut32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern uint UnRegisterTypeLib(ref Guid libID, short wVerMajor, short wVerMinor, int lCID, System.Runtime.InteropServices.ComTypes.SYSKIND tSysKind);


        static void Main(string[] args)
        {

            foreach (String arg in args)
            {
                switch (arg.ToLower())
                {
                    // /unregister
                    case "/unregister":
                        unregister = true;
                        break;

                    // /silent
                    case "/silent":
                    case "silent":
                        silent = true;
                        break;

                    // /codebase
                    case "/codebase":
                        regflags = AssemblyRegistrationFlags.SetCodeBase;
                        break;

                    // /tlb - Type Library Only (don't register Assembly Classes)
                    case "/tlb":
                        tlb = true;
                        break;

                    // /help or /?
                    case "/help":
                    case "/?":
                    case "?":
                        help = true;
                        break;

                    default:
                        pathAndFile = arg;
                        break;

                }
            }

            if (!silent)
            {
                Console.WriteLine("RegAsmX.  Register multiple assemblies using wildcard.\r\nCopyright 2011 by Example Tools http://www.tools.example\r\n");
            }

            if (help || args.Length == 0)
            {
                showHelp();
            }

            // Split Path and File
            String path = Path.GetDirectoryName(pathAndFile);
            if (String.IsNullOrEmpty(path))
            {
                path = Directory.GetCurrentDirectory();
            }
            String[] files = (Directory.GetFiles(path, Path.GetFileName(pathAndFile)));
            if (files.Length == 0)
            {
                if (!silent)
                {
                    Console.WriteLine("File(s) not found: {0}", pathAndFile);
                }
                // No Files - Error Exit Code -1
                System.Environment.Exit(-1);
            }

            int count = 0;
            foreach (string file in files)
            {
                Assembly assembly = null;
                try
                {
                    // Load File
                    assembly = Assembly.LoadFrom(file);
                }
                catch 
                { }

                // Build TLB File Name
                String tlbFile = Path.GetDirectoryName(file) + "\\" + Path.GetFileNameWithoutExtension(file) + ".tlb";

                if (assembly == null)
                {
                    Console.WriteLine("Unable to load assembly {0}", file);
                }
                else
                {
                    RegistrationServices rs = new RegistrationServices();
                    if (unregister)
                    {
                        if (rs.UnregisterAssembly(assembly))
                        {
                            count++;
                            if (!silent)
                            {
                                Console.WriteLine("{0} unregistered successfully", file);
                            }
                            // Attempt to unregister TLB, however few errors if it does not exist
                            if (tlb && File.Exists(tlbFile))
                            {
                                System.Runtime.InteropServices.ComTypes.ITypeLib2 typeLib;
                                uint result = Program.LoadTypeLib(tlbFile, out typeLib);
                                if(result==0)
                                {
                                    IntPtr pTLibAttr;
                                    typeLib.GetLibAttr(out pTLibAttr);
                                    System.Runtime.InteropServices.ComTypes.TYPELIBATTR typelibAttr = (
                                     System.Runtime.InteropServices.ComTypes.TYPELIBATTR)Marshal.PtrToStructure(
                                     pTLibAttr, typeof(System.Runtime.InteropServices.ComTypes.TYPELIBATTR));
                                    result = Program.UnRegisterTypeLib(ref typelibAttr.guid,
                                        typelibAttr.wMajorVerNum, typelibAttr.wMinorVerNum, typelibAttr.lcid, typelibAttr.syskind);
                                    typeLib.ReleaseTLibAttr(pTLibAttr);

                                    if (!silent)
                                    {
                                        if (result == 0)
                                        {
                                            Console.WriteLine("{0} unregistered successfully", tlbFile);
                                        }
                                        else
                                        {
                                            Console.WriteLine("{0} unregistration failed. hResult={1:x}", tlbFile, unchecked((int)result));
                                        }
                                    }
                                }
                            }

                        }
                        else
                        {
                            if (!silent)
                            {
                                Console.WriteLine("{0} failed to unregister. Contains no eligible types", file);
                            }
                        }
                    }
                    else
                    {
                        if (rs.RegisterAssembly(assembly, regflags))
                        {
                            count++;
                            if (!silent)
                            {
                                Console.WriteLine("{0} registered successfully", file);
                            }
                            // Attempt to register TLB
                            if (tlb && File.Exists(tlbFile))
                            {
                                ITypeLib2 typeLib;
                                uint result = LoadTypeLibEx(tlbFile, RegKind.RegKind_Register, out typeLib);
                                if (!silent)
                                {
                                    if (result == 0)
                                    {
                                        Console.WriteLine("{0} registered successfully", tlbFile);
                                    }
                                    else
                                    {
                                        Console.WriteLine("{0} registration failed. hResult={1:x}", tlbFile, unchecked((int)result));
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (!silent)
                            {
                                Console.WriteLine("{0} failed to register. Contains no eligible types", file);
                            }
                        }
                    }
                }
            }

            // Display number of files
            if (!silent)
            {
                Console.WriteLine("\nExit code: {0} ", count == 0 ? -2 : count);
            }
            // No files registered  - Error Exit Code -2
            // Else Return total files registered
            System.Environment.Exit(count == 0 ? -2 : count);
        }   // Main



        static void showHelp()
        {
            Console.WriteLine("Syntax: RegAsm AssemblyFiles [Options]\r\n\r\n" +

                "AssemblyFiles           Path and Name of assembly file, wildcard OK\r\n\r\n" +

                "Options:\r\n" +
                "   /unregister          Unregister types\r\n" +
                "   /codebase            Set the code base in the registry\r\n" +
                "   /tlb                 Registers or unregisters Type Library (does not create).\r\n" +
                "   /silent              Silent mode. Prevents displaying of messages and copyright\r\n" +
                "   /? or /help          Display this usage message\r\n\r\n" +

                "Exit Codes (check with %ERRORLEVEL%):\r\n" +
                "   -1                   No files match wildcard specification\r\n" +
                "   -2                   Files match wildcard specification, but no files registered or unregistered.\r\n" +
                "                        (probably are not .NET DLLs)\r\n" +
                "    0                   Help displayed (no error)\r\n" +
                "    >= 1                Number of files registered or unregistered (no error)\r\n" +
                "  \r\n");

            System.Environment.Exit(0);
        }

        internal class ExporterNotifierSink : ITypeLibExporterNotifySink
        {
            #region ITypeLibExporterNotifySink Members

            public void ReportEvent(ExporterEventKind eventKind, int eventCode,
            string eventMsg)
            {

                if (eventKind != ExporterEventKind.NOTIF_TYPECONVERTED)
                {
                    if (!silent)
                    {
                        Console.WriteLine("Event reported: {0}", eventMsg);
                    }
                }
            }

            public Object ResolveRef(Assembly assembly)
            {
                Console.WriteLine("MyTypeLibExporter encountered an assembly");
                Console.WriteLine("which referenced another assembly...");
                Console.WriteLine("Please enter the location to {0}", assembly.FullName);
                return GenerateTLBFromAsm(Console.ReadLine());
            }
            #endregion
        }



        public static ITypeLib GenerateTLBFromAsm(string pathToAssembly)
        {
            ITypeLib typeLib = null; 

            ExporterNotifierSink sink = new ExporterNotifierSink();

            Assembly asm = Assembly.LoadFrom(pathToAssembly);
            if (asm != null)
            {
                // Build TLB File Name
                String tlbFile = Path.GetDirectoryName(pathToAssembly) + "\\" + Path.GetFileNameWithoutExtension(pathToAssembly) + ".tlb";

                TypeLibConverter tlbConverter = new TypeLibConverter();
                typeLib = (ITypeLib)(tlbConverter.ConvertAssemblyToTypeLib(asm,
                        tlbFile,
                        TypeLibExporterFlags.None, sink));
                ((UCOMICreateTypeLib)typeLib).SaveAllChanges();


            }
            return typeLib;
        }

    }   // Program

    [ComImport, ComVisible(false)]
    [Guid("00020406-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface UCOMICreateTypeLib
    {
        IntPtr CreateTypeInfo(
            String name,
            System.Runtime.InteropServices.ComTypes.TYPEKIND kind);

        void SetName(
            String name);

        void SetVersion(
            short major,
            short minor);

        void SetGuid(
            ref Guid theGuid);

        void SetDocString(
            String doc);

        void SetHelpFileName(
            String helpFile);

        void SetHelpContext(
            int helpCtx);

        void SetLcid(
            int lcid);

        void SetLibFlags(
            UInt32 flags);

        void SaveAllChanges();
    }
}   // Namespace
