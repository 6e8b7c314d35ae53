using System;
using System.Globalization;
using System.Xml;

namespace XMas
{
    /// <summary>
    /// Link from a node to one of its children: the text shown in the editor, the local weight set
    /// by the owner node and the weight accumulated down the graph. The destination is saved as its
    /// Guid and reconnected after loading.
    /// </summary>
    [Serializable]
    public class AnimationNodeItem
    {
        /// <summary>
        /// Weight given by the owner node (0..1).
        /// </summary>
        public float _fLocalWeigth;

        /// <summary>
        /// Owner's income weight times the local weight, computed every update.
        /// </summary>
        public float _fAcumWeigth;

        protected string _strText;

        protected AnimationNode _animNodeDestination;

        protected Guid _destinationGuid;

        public AnimationNodeItem()
        {
            _fLocalWeigth = 0.0f;
            _fAcumWeigth = 0.0f;
            _strText = "";
            _animNodeDestination = null;
            _destinationGuid = Guid.Empty;
        }

        public string Text
        {
            get { return _strText; }
            set { _strText = value; }
        }

        public float AcumWeigth
        {
            get { return _fAcumWeigth; }
        }

        public AnimationNode AnimNodeDestination
        {
            get { return _animNodeDestination; }
        }

        public Guid DestinationGuid
        {
            get { return _destinationGuid; }
        }

        /// <summary>
        /// Connects the item to a node, or disconnects it with null.
        /// </summary>
        public void SetConnection(AnimationNode destination)
        {
            _animNodeDestination = destination;
            if (destination != null)
                _destinationGuid = destination.ID;
            else
                _destinationGuid = Guid.Empty;
        }

        public void WriteXml(XmlWriter writer)
        {
            CultureInfo ci = new CultureInfo("en-US");
            writer.WriteElementString("Text", _strText);
            writer.WriteElementString("LocalWeigth", _fLocalWeigth.ToString(ci));
            writer.WriteElementString("DestinationGuid", _destinationGuid.ToString());
        }

        public void ReadXml(XmlReader reader)
        {
            _strText = reader.ReadElementContentAsString("Text", reader.NamespaceURI);
            _fLocalWeigth = reader.ReadElementContentAsFloat("LocalWeigth", reader.NamespaceURI);
            _destinationGuid = new Guid(reader.ReadElementContentAsString("DestinationGuid", reader.NamespaceURI));
            _animNodeDestination = null;
        }
    }
}
