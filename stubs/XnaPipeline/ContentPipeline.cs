// Stand-in for the XNA Game Studio 3.1 content pipeline (Microsoft.Xna.Framework.Content.Pipeline):
// importer and processor bases, their contexts and the build logger.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Content.Pipeline
{
    public interface IContentImporter
    {
        object Import(string filename, ContentImporterContext context);
    }

    public abstract class ContentImporter<T> : IContentImporter
    {
        public abstract T Import(string filename, ContentImporterContext context);

        object IContentImporter.Import(string filename, ContentImporterContext context)
        {
            return Import(filename, context);
        }
    }

    public interface IContentProcessor
    {
        Type InputType { get; }
        object Process(object input, ContentProcessorContext context);
    }

    public abstract class ContentProcessor<TInput, TOutput> : IContentProcessor
    {
        public abstract TOutput Process(TInput input, ContentProcessorContext context);

        Type IContentProcessor.InputType { get { return typeof(TInput); } }

        object IContentProcessor.Process(object input, ContentProcessorContext context)
        {
            return Process((TInput)input, context);
        }
    }

    /// <summary>
    /// Messages of a build. The stand-in keeps them in Messages, warnings prefixed "warning: ".
    /// </summary>
    public class ContentBuildLogger
    {
        private readonly List<string> messages = new List<string>();

        public virtual void LogMessage(string message, params object[] messageArgs)
        {
            messages.Add(Format(message, messageArgs));
        }

        public virtual void LogWarning(string helpLink, ContentIdentity contentIdentity, string message, params object[] messageArgs)
        {
            messages.Add("warning: " + Format(message, messageArgs));
        }

        private static string Format(string message, object[] messageArgs)
        {
            if (messageArgs == null || messageArgs.Length == 0)
                return message;
            return string.Format(message, messageArgs);
        }
    }

    public abstract class ContentImporterContext
    {
        public abstract ContentBuildLogger Logger { get; }
        public abstract void AddDependency(string filename);
    }

    public abstract class ContentProcessorContext
    {
        public abstract ContentBuildLogger Logger { get; }

        public TOutput Convert<TInput, TOutput>(TInput input, string processorName)
        {
            return Convert<TInput, TOutput>(input, processorName, new OpaqueDataDictionary());
        }

        public abstract TOutput Convert<TInput, TOutput>(TInput input, string processorName, OpaqueDataDictionary processorParameters);

        public ExternalReference<TOutput> BuildAsset<TInput, TOutput>(ExternalReference<TInput> sourceAsset, string processorName)
        {
            return BuildAsset<TInput, TOutput>(sourceAsset, processorName, null, null, null);
        }

        public abstract ExternalReference<TOutput> BuildAsset<TInput, TOutput>(ExternalReference<TInput> sourceAsset, string processorName,
            OpaqueDataDictionary processorParameters, string importerName, string assetName);

        public abstract TOutput BuildAndLoadAsset<TInput, TOutput>(ExternalReference<TInput> sourceAsset, string processorName,
            OpaqueDataDictionary processorParameters, string importerName);
    }
}
