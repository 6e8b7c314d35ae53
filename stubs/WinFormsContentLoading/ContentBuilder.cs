// Stand-in for the ContentBuilder of the XNA "WinForms Content Loading" sample (see README.md, "The stand-ins (stubs/)"):
// instead of an MSBuild project of the content pipeline it runs the named importer and processor of
// the pipeline stand-in in this process and writes <name>.xnb to OutputDirectory, for ContentManager
// to read back.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Content.Pipeline;

namespace WinFormsContentLoading
{
    public class ContentBuilder
    {
        private class Item
        {
            public string File, Name, Importer, Processor;
        }

        private readonly List<Item> items = new List<Item>();
        private readonly string buildDirectory;

        /// <summary>
        /// A temporary folder of its own (BuildDirectory), as the sample makes one per builder.
        /// </summary>
        public ContentBuilder()
        {
            // The importers and processors of the XMas content pipeline, as the sample's project
            // referenced its pipeline assemblies.
            PipelineBuilder.AddAssembly(typeof(XMasContent.CCald3DImporter).Assembly);
            buildDirectory = Path.Combine(Path.Combine(Path.GetTempPath(), "WinFormsContentBuilder"), Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// Made when first asked for, so a builder that never builds leaves no folder behind.
        /// </summary>
        public string BuildDirectory
        {
            get
            {
                Directory.CreateDirectory(buildDirectory);
                return buildDirectory;
            }
        }

        public string OutputDirectory { get { return Path.Combine(Path.Combine(buildDirectory, "bin"), "Content"); } }

        public void Add(string filename, string name, string importer, string processor)
        {
            items.Add(new Item { File = filename, Name = name, Importer = importer, Processor = processor });
        }

        public void Clear()
        {
            items.Clear();
        }

        /// <summary>
        /// Builds every item added; returns null when all built, else the errors, one a line.
        /// </summary>
        public string Build()
        {
            Directory.CreateDirectory(OutputDirectory);
            List<string> errors = new List<string>();
            foreach (Item item in items)
            {
                try
                {
                    PipelineBuilder.Build(item.File, item.Name, item.Importer, item.Processor, OutputDirectory, null, new ContentBuildLogger());
                }
                catch (Exception e)
                {
                    errors.Add(item.File + ": error: " + e.Message);
                }
            }
            return errors.Count == 0 ? null : string.Join(Environment.NewLine, errors.ToArray());
        }
    }
}
