// Part of the XNA Framework stand-in (see README.md, "The stand-ins (stubs/)"): a blank placeholder texture whose size a
// part ships as data, name.xml = <Texture2D Width="400" Height="550" />, for code whose layout rests on
// the size of art that is missing.
using System.Xml;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    internal static class BlankTextureAsset
    {
        internal static Texture2D Read(string path, GraphicsDevice device, string name)
        {
            XmlDocument document = new XmlDocument();
            document.Load(path);
            XmlElement root = document.DocumentElement;
            int width = int.Parse(root.GetAttribute("Width"));
            int height = int.Parse(root.GetAttribute("Height"));
            return new Texture2D(device, width, height) { Name = name };
        }
    }
}
