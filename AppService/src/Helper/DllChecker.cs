/*
 * Walks the reference graph from the entry assembly, loading every referenced assembly so that a
 * missing or unloadable file surfaces as an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AppService.Component;

namespace AppService.Helper
{
    public class DllChecker
    {
        static List<Assembly> assemblys = new List<Assembly>();

        static void FindDllReferenced(Assembly assembly)
        {            
            AssemblyName[] arrAssemblyNames = assembly.GetReferencedAssemblies();
            foreach (AssemblyName assemblyName in arrAssemblyNames)
            {
                Assembly m_assembly = Assembly.Load(assemblyName);
                // The static list stops cycles and repeats, and it survives between calls, so a
                // second CheckedDlls call reloads only the direct references and recurses no
                // further.
                if (!assemblys.Contains(m_assembly))
                {
                    assemblys.Add(m_assembly);
                    FindDllReferenced(m_assembly);
                }
            }
        }

        /// <summary>
        /// 校验文件完整性
        /// </summary>
        /// <returns></returns>
        public static bool CheckedDlls()
        {
            try
            {

                FindDllReferenced(Assembly.GetEntryAssembly());
                // true only means every load succeeded; a load failure propagates to the caller
                // instead of returning false.
                return true;
            }
            catch (Exception)
            {
                throw;
            }
        }

    }
}
