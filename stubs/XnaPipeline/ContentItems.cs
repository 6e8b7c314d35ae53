// Stand-in for the XNA Game Studio 3.1 content pipeline (Microsoft.Xna.Framework.Content.Pipeline):
// the content items, identities, references and dictionaries the importers and processors use.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Only Windows exists here; XNA 3.1 also targets Xbox360 and Zune.
    /// </summary>
    public enum TargetPlatform
    {
        Windows,
    }
}

namespace Microsoft.Xna.Framework.Content.Pipeline
{
    public class ContentIdentity
    {
        public ContentIdentity() { }

        public ContentIdentity(string sourceFilename)
        {
            SourceFilename = sourceFilename;
        }

        public ContentIdentity(string sourceFilename, string sourceTool)
        {
            SourceFilename = sourceFilename;
            SourceTool = sourceTool;
        }

        public string SourceFilename { get; set; }
        public string SourceTool { get; set; }
    }

    public class ContentItem
    {
        public string Name { get; set; }
        public ContentIdentity Identity { get; set; }
    }

    /// <summary>
    /// A reference to another file, built separately (an effect, a texture). A relative name is
    /// resolved against the folder of the content it is relative to.
    /// </summary>
    public sealed class ExternalReference<T> : ContentItem
    {
        public ExternalReference() { }

        public ExternalReference(string filename)
        {
            Filename = filename == null ? null : System.IO.Path.GetFullPath(filename);
        }

        public ExternalReference(string filename, ContentIdentity relativeToContent)
        {
            if (filename != null && relativeToContent != null && relativeToContent.SourceFilename != null
                && !System.IO.Path.IsPathRooted(filename))
                filename = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(relativeToContent.SourceFilename), filename);
            Filename = filename == null ? null : System.IO.Path.GetFullPath(filename);
        }

        public string Filename { get; set; }
    }

    public class InvalidContentException : Exception
    {
        public InvalidContentException() { }
        public InvalidContentException(string message) : base(message) { }
        public InvalidContentException(string message, ContentIdentity contentIdentity) : base(message)
        {
            ContentIdentity = contentIdentity;
        }

        public ContentIdentity ContentIdentity { get; set; }
    }

    public class NamedValueDictionary<T> : Dictionary<string, T>
    {
    }

    public sealed class OpaqueDataDictionary : NamedValueDictionary<object>
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentImporterAttribute : Attribute
    {
        private readonly string[] fileExtensions;

        public ContentImporterAttribute(params string[] fileExtensions)
        {
            this.fileExtensions = fileExtensions;
        }

        public IEnumerable<string> FileExtensions { get { return fileExtensions; } }
        public string DisplayName { get; set; }
        public string DefaultProcessor { get; set; }
        public bool CacheImportedData { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentProcessorAttribute : Attribute
    {
        public string DisplayName { get; set; }
    }
}
