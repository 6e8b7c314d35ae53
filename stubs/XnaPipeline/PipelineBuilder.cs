// Stand-in for the XNA Game Studio 3.1 content build (the MSBuild content pipeline host): runs a
// named importer and processor in this process and writes the result as <asset>.xnb with the
// ContentTypeWriters, for ContentManager to read back. Used by the tests, by tools/XMasBuild and by
// the WinFormsContentLoading.ContentBuilder stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;

namespace Microsoft.Xna.Framework.Content.Pipeline
{
    /// <summary>
    /// Runs the content build in this process, finding importers, processors and content type
    /// writers by reflection over the loaded assemblies plus those passed to AddAssembly. Build
    /// imports a file and hands the result to Process, while BuildContent starts from content the
    /// caller made. Process sets processor properties from the parameter dictionary, converting
    /// strings by type, then checks the input type before processing. The processor context passed
    /// in lets a processor convert content or build further assets through the same path. Writers
    /// that are found are cached per type for later writes.
    /// </summary>
    public static class PipelineBuilder
    {
        private static readonly List<Assembly> extraAssemblies = new List<Assembly>();
        private static readonly Dictionary<Type, ContentTypeWriter> writers = new Dictionary<Type, ContentTypeWriter>();

        /// <summary>
        /// Adds an assembly of importers, processors or writers that may not be loaded yet.
        /// </summary>
        public static void AddAssembly(Assembly assembly)
        {
            lock (extraAssemblies)
            {
                if (!extraAssemblies.Contains(assembly))
                    extraAssemblies.Add(assembly);
            }
        }

        /// <summary>
        /// Imports sourceFile with the named importer (by class name), processes it with the named
        /// processor (the importer's DefaultProcessor when null), and writes
        /// outputDirectory/assetName.xnb. Processor parameters set the processor's properties by
        /// name. Returns the .xnb path; a failing import or process throws.
        /// </summary>
        public static string Build(string sourceFile, string assetName, string importerName, string processorName,
            string outputDirectory, OpaqueDataDictionary processorParameters, ContentBuildLogger logger)
        {
            if (logger == null)
                logger = new ContentBuildLogger();
            sourceFile = Path.GetFullPath(sourceFile);
            if (!File.Exists(sourceFile))
                throw new InvalidContentException("Source file '" + sourceFile + "' not found.", new ContentIdentity(sourceFile));
            outputDirectory = Path.GetFullPath(outputDirectory);
            Directory.CreateDirectory(outputDirectory);
            string outputFile = Path.Combine(outputDirectory, assetName + ".xnb");

            Type importerType = importerName != null ? FindImporter(importerName) : FindImporterByExtension(Path.GetExtension(sourceFile));
            ContentImporterAttribute attribute = importerType.GetCustomAttributes(typeof(ContentImporterAttribute), false)
                .Cast<ContentImporterAttribute>().FirstOrDefault();
            if (processorName == null)
                processorName = attribute != null ? attribute.DefaultProcessor : null;

            IContentImporter importer = (IContentImporter)Activator.CreateInstance(importerType);
            object content = importer.Import(sourceFile, new ImporterContext(logger));

            object result = content;
            if (!string.IsNullOrEmpty(processorName))
                result = Process(content, processorName, processorParameters,
                    new ProcessorContext(logger, outputDirectory));

            // The target platform is always Windows here, whereas the real content build writes
            // for the platform the project targets.
            ContentWriter.WriteAsset(result, outputFile, TargetPlatform.Windows);
            return outputFile;
        }

        /// <summary>
        /// Runs the named processor on content made by the caller (e.g. a NodeContent a test
        /// built) and writes outputDirectory/assetName.xnb. Returns the processed object.
        /// </summary>
        public static object BuildContent(object content, string assetName, string processorName, string outputDirectory,
            OpaqueDataDictionary processorParameters, ContentBuildLogger logger)
        {
            if (logger == null)
                logger = new ContentBuildLogger();
            outputDirectory = Path.GetFullPath(outputDirectory);
            Directory.CreateDirectory(outputDirectory);
            string outputFile = Path.Combine(outputDirectory, assetName + ".xnb");
            object result = Process(content, processorName, processorParameters,
                new ProcessorContext(logger, outputDirectory));
            ContentWriter.WriteAsset(result, outputFile, TargetPlatform.Windows);
            return result;
        }

        internal static object Process(object content, string processorName, OpaqueDataDictionary parameters, ContentProcessorContext context)
        {
            Type processorType = FindProcessor(processorName);
            IContentProcessor processor = (IContentProcessor)Activator.CreateInstance(processorType);
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> parameter in parameters)
                {
                    PropertyInfo property = processorType.GetProperty(parameter.Key);
                    if (property == null || !property.CanWrite)
                        throw new InvalidContentException("Processor " + processorName + " has no parameter " + parameter.Key + ".");
                    object value = parameter.Value;
                    if (value is string && property.PropertyType != typeof(string))
                        value = System.ComponentModel.TypeDescriptor.GetConverter(property.PropertyType)
                            .ConvertFromInvariantString((string)value);
                    property.SetValue(processor, value, null);
                }
            }
            if (content != null && !processor.InputType.IsInstanceOfType(content))
                throw new InvalidContentException("Processor " + processorName + " takes " + processor.InputType.Name +
                    ", not " + content.GetType().Name + ".");
            return processor.Process(content, context);
        }

        private static IEnumerable<Type> AllTypes()
        {
            List<Assembly> assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            lock (extraAssemblies)
            {
                foreach (Assembly assembly in extraAssemblies)
                    if (!assemblies.Contains(assembly))
                        assemblies.Add(assembly);
            }
            foreach (Assembly assembly in assemblies)
            {
                if (assembly.IsDynamic)
                    continue;
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type type in types)
                    yield return type;
            }
        }

        public static Type FindImporter(string name)
        {
            Type type = AllTypes().FirstOrDefault(t => !t.IsAbstract && typeof(IContentImporter).IsAssignableFrom(t)
                && (t.Name == name || t.FullName == name));
            if (type == null)
                throw new InvalidContentException("Cannot find importer \"" + name + "\".");
            return type;
        }

        public static Type FindImporterByExtension(string extension)
        {
            foreach (Type type in AllTypes())
            {
                if (type.IsAbstract || !typeof(IContentImporter).IsAssignableFrom(type))
                    continue;
                foreach (ContentImporterAttribute attribute in type.GetCustomAttributes(typeof(ContentImporterAttribute), false))
                    if (attribute.FileExtensions.Any(e => string.Equals(e, extension, StringComparison.OrdinalIgnoreCase)))
                        return type;
            }
            throw new InvalidContentException("Cannot find an importer for \"" + extension + "\" files.");
        }

        public static Type FindProcessor(string name)
        {
            Type type = AllTypes().FirstOrDefault(t => !t.IsAbstract && typeof(IContentProcessor).IsAssignableFrom(t)
                && (t.Name == name || t.FullName == name));
            if (type == null)
                throw new InvalidContentException("Cannot find content processor \"" + name + "\".");
            return type;
        }

        /// <summary>
        /// The writer of a type: a [ContentTypeWriter] class whose target is the type or its nearest
        /// base type, or a built-in writer of lists, arrays and dictionaries.
        /// </summary>
        internal static ContentTypeWriter GetTypeWriter(Type type)
        {
            lock (writers)
            {
                ContentTypeWriter writer;
                if (writers.TryGetValue(type, out writer))
                    return writer;

                Type writerType = null;
                if (type.IsArray)
                    writerType = typeof(ArrayWriter<>).MakeGenericType(type.GetElementType());
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                    writerType = typeof(ListWriter<>).MakeGenericType(type.GetGenericArguments());
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                    writerType = typeof(DictionaryWriter<,>).MakeGenericType(type.GetGenericArguments());
                else
                {
                    List<Type> candidates = AllTypes().Where(t => !t.IsAbstract && !t.ContainsGenericParameters
                        && typeof(ContentTypeWriter).IsAssignableFrom(t)
                        && t.GetCustomAttributes(typeof(ContentTypeWriterAttribute), false).Length > 0).ToList();
                    for (Type target = type; target != null && writerType == null; target = target.BaseType)
                        writerType = candidates.FirstOrDefault(t => WriterTarget(t) == target);
                }
                if (writerType == null)
                    throw new InvalidContentException("Cannot find a ContentTypeWriter for " + type.FullName + ".");

                writer = (ContentTypeWriter)Activator.CreateInstance(writerType, true);
                writers[type] = writer;
                return writer;
            }
        }

        private static Type WriterTarget(Type writerType)
        {
            for (Type t = writerType; t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(ContentTypeWriter<>))
                    return t.GetGenericArguments()[0];
            return null;
        }

        internal static string RelativePath(string fromDirectory, string path)
        {
            Uri from = new Uri(fromDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            Uri to = new Uri(path);
            return Uri.UnescapeDataString(from.MakeRelativeUri(to).ToString());
        }

        private sealed class ImporterContext : ContentImporterContext
        {
            private readonly ContentBuildLogger logger;

            public ImporterContext(ContentBuildLogger logger)
            {
                this.logger = logger;
            }

            public override ContentBuildLogger Logger { get { return logger; } }
            /// <summary>
            /// Dependencies are dropped here, whereas the real build records them so that a change
            /// to such a file causes the asset to be rebuilt.
            /// </summary>
            public override void AddDependency(string filename) { }
        }

        private sealed class ProcessorContext : ContentProcessorContext
        {
            private readonly ContentBuildLogger logger;
            private readonly string outputDirectory;

            public ProcessorContext(ContentBuildLogger logger, string outputDirectory)
            {
                this.logger = logger;
                this.outputDirectory = outputDirectory;
            }

            public override ContentBuildLogger Logger { get { return logger; } }

            public override TOutput Convert<TInput, TOutput>(TInput input, string processorName, OpaqueDataDictionary processorParameters)
            {
                return (TOutput)Process(input, processorName, processorParameters,
                    new ProcessorContext(logger, outputDirectory));
            }

            /// <summary>
            /// Builds the referenced file into outputDirectory/name.xnb (the importer found by the
            /// file's extension when not named) and refers to that.
            /// </summary>
            public override ExternalReference<TOutput> BuildAsset<TInput, TOutput>(ExternalReference<TInput> sourceAsset, string processorName,
                OpaqueDataDictionary processorParameters, string importerName, string assetName)
            {
                if (assetName == null)
                    assetName = Path.GetFileNameWithoutExtension(sourceAsset.Filename);
                string built = Build(sourceAsset.Filename, assetName, importerName, processorName, outputDirectory, processorParameters, logger);
                return new ExternalReference<TOutput>(built);
            }

            public override TOutput BuildAndLoadAsset<TInput, TOutput>(ExternalReference<TInput> sourceAsset, string processorName,
                OpaqueDataDictionary processorParameters, string importerName)
            {
                Type importerType = importerName != null ? FindImporter(importerName) : FindImporterByExtension(Path.GetExtension(sourceAsset.Filename));
                IContentImporter importer = (IContentImporter)Activator.CreateInstance(importerType);
                object content = importer.Import(sourceAsset.Filename, new ImporterContext(logger));
                return (TOutput)Process(content, processorName, processorParameters,
                    new ProcessorContext(logger, outputDirectory));
            }
        }
    }
}
