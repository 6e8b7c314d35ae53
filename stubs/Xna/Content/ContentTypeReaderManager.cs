// Stand-in for the XNA Framework 3.1 ContentTypeReaderManager: finds readers by type name and by target type.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Microsoft.Xna.Framework.Content
{
    public sealed class ContentTypeReaderManager
    {
        readonly Dictionary<Type, ContentTypeReader> byTarget = new Dictionary<Type, ContentTypeReader>();

        internal ContentTypeReaderManager() { }

        /// <summary>
        /// Only a try-lookup is offered here. XNA's ContentTypeReaderManager has a public
        /// GetTypeReader instead, which throws when no reader exists for the type.
        /// </summary>
        internal bool TryGetTypeReader(Type targetType, out ContentTypeReader reader)
        {
            if (byTarget.TryGetValue(targetType, out reader)) return true;
            foreach (KeyValuePair<Type, ContentTypeReader> pair in byTarget)
                if (targetType.IsAssignableFrom(pair.Key)) { reader = pair.Value; return true; }
            return false;
        }

        internal ContentTypeReader Add(string readerTypeName)
        {
            Type type = ResolveType(readerTypeName);
            if (type == null) throw new ContentLoadException("Cannot find ContentTypeReader " + readerTypeName + ".");
            ContentTypeReader reader = (ContentTypeReader)Activator.CreateInstance(type, true);
            if (!byTarget.ContainsKey(reader.TargetType)) byTarget.Add(reader.TargetType, reader);
            return reader;
        }

        internal void InitializeAll(IEnumerable<ContentTypeReader> readers)
        {
            foreach (ContentTypeReader r in readers) r.Initialize(this);
        }

        /// <summary>Resolves a type name (assembly-qualified or full, generic arguments included) over the loaded assemblies.</summary>
        internal static Type ResolveType(string name)
        {
            name = name.Trim();
            Type t = null;
            try { t = Type.GetType(name, false); } catch (Exception) { }
            if (t != null) return t;

            string typeName = name, assemblyName = null;
            int depth = 0;
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (c == '[') depth++;
                else if (c == ']') depth--;
                else if (c == ',' && depth == 0)
                {
                    typeName = name.Substring(0, i).Trim();
                    assemblyName = name.Substring(i + 1).Trim();
                    break;
                }
            }

            if (typeName.EndsWith("[]", StringComparison.Ordinal))
            {
                Type element = ResolveType(typeName.Substring(0, typeName.Length - 2) + (assemblyName == null ? "" : ", " + assemblyName));
                return element == null ? null : element.MakeArrayType();
            }

            int open = typeName.IndexOf('[');
            if (open > 0)
            {
                Type definition = FindType(typeName.Substring(0, open), assemblyName);
                if (definition == null) return null;
                List<Type> args = new List<Type>();
                string inner = typeName.Substring(open + 1, typeName.LastIndexOf(']') - open - 1);
                depth = 0;
                int start = -1;
                for (int i = 0; i < inner.Length; i++)
                {
                    char c = inner[i];
                    if (c == '[')
                    {
                        if (depth == 0) start = i + 1;
                        depth++;
                    }
                    else if (c == ']')
                    {
                        depth--;
                        if (depth == 0)
                        {
                            Type arg = ResolveType(inner.Substring(start, i - start));
                            if (arg == null) return null;
                            args.Add(arg);
                        }
                    }
                }
                if (args.Count == 0)
                    foreach (string part in inner.Split(','))
                    {
                        Type arg = ResolveType(part);
                        if (arg == null) return null;
                        args.Add(arg);
                    }
                return definition.MakeGenericType(args.ToArray());
            }
            return FindType(typeName, assemblyName);
        }

        static Type FindType(string fullName, string assemblyName)
        {
            if (assemblyName != null)
            {
                string simple = assemblyName.Split(',')[0].Trim();
                try
                {
                    Assembly a = Assembly.Load(simple);
                    Type t = a.GetType(fullName, false);
                    if (t != null) return t;
                }
                catch (Exception) { }
            }
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = null;
                try { t = a.GetType(fullName, false); } catch (Exception) { }
                if (t != null) return t;
            }
            return null;
        }
    }
}
