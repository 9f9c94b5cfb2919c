/*
 * Finds a plug-in by scanning the application's assemblies in file-name order and creating the
 * first concrete class that implements the requested type.
 */
using System;
using System.IO;
using System.Reflection;
using System.Web;

namespace Galbenia.Web.Framework
{
    /// <summary>Finds the implementations of the framework's plug-in interfaces.</summary>
    public static class ObjectFactory
    {
        /// <summary>
        /// Creates the first class of the application's assemblies (its bin folder, by file
        /// name) that implements T.
        /// </summary>
        public static T LoadPlugin<T>() where T : class
        {
            // Under ASP.NET (AppDomainAppId set) the bin folder is searched; in any other host,
            // the AppDomain's base directory is searched.
            string bin = HttpRuntime.AppDomainAppId != null ? HttpRuntime.BinDirectory : AppDomain.CurrentDomain.BaseDirectory;
            string[] files = Directory.GetFiles(bin, "*.dll");
            // Sorting makes the choice repeatable: a.dll is searched before B.dll, whatever order
            // the file system lists them in.
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                Type[] types;
                try
                {
                    types = Assembly.Load(AssemblyName.GetAssemblyName(file)).GetTypes();
                }
                catch (BadImageFormatException)
                {
                    // A native DLL in bin is skipped, not fatal.
                    continue;
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // The types that did load are still searched; the ones that failed are null,
                    // hence the null check below.
                    types = ex.Types;
                }
                foreach (Type type in types)
                {
                    if (type != null && typeof(T).IsAssignableFrom(type) && type.IsClass && !type.IsAbstract)
                    {
                        // The first match wins and needs a public parameterless constructor.
                        return (T)Activator.CreateInstance(type);
                    }
                }
            }
            throw new InvalidOperationException("没有找到 " + typeof(T).FullName + " 的实现");
        }
    }
}
