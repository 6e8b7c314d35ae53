/*
 * Resolves type names met while loading a binary graph. The loaded assemblies in _AssemblyList are
 * searched first, so node types found there resolve whatever assembly name was recorded. Otherwise
 * the assembly-qualified name is used.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace XMasEditor
{
    // Resuelve los tipos de los nodos de los plugins al cargar un grafo binario
    public class XMasBinder : SerializationBinder
    {
        private List<Assembly> _AssemblyList;

        public XMasBinder(List<Assembly> AssemblyList)
        {
            _AssemblyList = AssemblyList;
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            foreach (Assembly vAssembly in _AssemblyList)
            {
                // The first assembly in list order that has the name wins; false makes a miss
                // return null instead of throwing.
                Type vType = vAssembly.GetType(typeName, false);
                if (vType != null)
                {
                    return vType;
                }
            }
            // Type.GetType returns null when this name is also unknown.
            return Type.GetType(typeName + ", " + assemblyName);
        }
    }
}
