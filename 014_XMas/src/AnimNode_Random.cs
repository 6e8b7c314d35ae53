/*
 * Picks a new child at random each time a child animation ends, then lets the blend-list logic
 * fade to it. OnChildAnimEnd finds which child sent the event and draws a weighted random index
 * from _RandomDataList. It restarts that animation when it does not loop and stores the index in
 * _fEditorValue. GetValue returns that index clamped to the child range, so the inherited
 * UpdateWeights blends to it using the child's blend-in time. _RandomDataList stays at the same
 * indices as the children.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace XMas
{
    /// <summary>
    /// Random node
    /// </summary>
    [Serializable]
    public class AnimNode_Random : AnimNode_BlendList
    {
        protected const float _SerializationVersionRandom = 1.0f;

        protected List<Random_Data> _RandomDataList;
        [System.ComponentModel.Description("List with all item random data")]
        [System.ComponentModel.Category("Random")]
        public List<Random_Data> RandomDataList
        {
            get { return _RandomDataList; }
            set
            {
                _RandomDataList = value;
            }
        }
        

        /// <summary>
        /// Settings for each child: its relative chance of being picked (default 1) and whether it
        /// may be picked again right after it finished (default false).
        /// </summary>
        public class Random_Data
        {
            private float _fRandomWeigth;
            public float RandomWeigth
            {
                get { return _fRandomWeigth;}
                set { _fRandomWeigth = value; }
            }

            private bool _bCanRepeat;
            public bool CanRepeat
            {
                get { return _bCanRepeat;}
                set { _bCanRepeat = value; }
            }

            public Random_Data()
            {
                _fRandomWeigth = 1.0f;
                _bCanRepeat = false;
            }
        }

        /// <summary>
        /// Initialize values
        /// </summary>
        protected override void Initialize(Guid ID)
        {
            // Must exist before base.Initialize, because the inherited Initialize calls AddChild,
            // which runs this class's override and appends to this list.
            _RandomDataList = new List<Random_Data>();

            base.Initialize(ID);
            _strName = "Random";

            // Adds a second child next to the "Element 0" child the base Initialize created.
            AddChild("Element 1", 0.0f);
        }

        #region INodeBase members
        protected override float GetValue()
        {
            // Reads _fEditorValue, set by OnChildAnimEnd or the inherited slider handler, instead
            // of the base value.
            int idxActiveNode = (int)_fEditorValue;
            if (idxActiveNode < 0)
                idxActiveNode = 0;
            if (idxActiveNode >= _animNodeItemList.Count)
                idxActiveNode = _animNodeItemList.Count - 1;
            return idxActiveNode;
        }

        public override AnimationNodeItem AddChild(string ItemText, float fInitialWeigth)
        {
            AnimationNodeItem item = base.AddChild(ItemText, fInitialWeigth);
            if ((item != null) && (_RandomDataList.Count < _animNodeItemList.Count))
                _RandomDataList.Add(new Random_Data());
            return item;
        }

        public override bool RemoveChild(int iIdxNode)
        {
            bool bRemoved = base.RemoveChild(iIdxNode);
            if ((bRemoved) && (iIdxNode < _RandomDataList.Count))
                _RandomDataList.RemoveAt(iIdxNode);

            return bRemoved;
        }

        public override void OnChildAnimEnd(AnimNode_Animation sender)
        {
            // Finds the child whose destination is the finished animation; events from anything
            // else are ignored.
            int idxChild = -1;
            for(int i=0;i<_animNodeItemList.Count;++i)
            {
                if (_animNodeItemList[i].AnimNodeDestination == sender)
                {
                    idxChild = i;
                    break;
                }
            }

            if(idxChild == -1)
                return;

            //compute total weigth
            float fTotalWeigth = 0.0f;
            // Sums the weights of eligible entries: all except the finished child, unless it has
            // CanRepeat.
            for (int i = 0; i < _RandomDataList.Count; ++i)
            {
                if ((i != idxChild) || (_RandomDataList[i].CanRepeat))
                    fTotalWeigth += _RandomDataList[i].RandomWeigth;
            }

            Random rand = new Random();
            float fRandWeigth = (float)rand.NextDouble() * fTotalWeigth;

            int idxDest = -1;
            // Walks the eligible entries, subtracting weights until the remainder reaches 0.
            // Example: weights 1, 2, 1, with child 1 just finished and not repeatable, give a
            // total of 2. A draw of 1.5 leaves 0.5 after child 0, skips child 1, and reaches -0.5
            // at child 2, which is chosen.
            for (int i = 0; i < _RandomDataList.Count; ++i)
            {
                if ((i != idxChild) || (_RandomDataList[i].CanRepeat))
                    fRandWeigth -= _RandomDataList[i].RandomWeigth;

                if (fRandWeigth <= 0.0f)
                {
                    idxDest = i;
                    break;
                }
            }

            if(idxDest != -1)
            {
                //Set up anim
                AnimNode_Animation animDest = (AnimNode_Animation)_animNodeItemList[idxDest].AnimNodeDestination;
                if (animDest != null)
                {
                    // A non-looping animation is rewound so it plays from its start when it
                    // becomes active.
                    if (!animDest.Loop)
                        animDest.ResetTime();
                }

                _fEditorValue = idxDest;
            }
        }

        #region IXmlSerializable Members
        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);

            writer.WriteElementString("SerializationVersionRandom", _SerializationVersionRandom.ToString(new CultureInfo("en-US")));

            writer.WriteStartElement("RandomList");
            foreach (Random_Data randomData in _RandomDataList)
            {
                writer.WriteStartElement("RandomItem");

                writer.WriteElementString("RandomWeigth", randomData.RandomWeigth.ToString(new CultureInfo("en-US")));
                // Written as "1" or "0", which ReadElementContentAsBoolean reads back as an
                // xs:boolean.
                writer.WriteElementString("CanRepeat", (randomData.CanRepeat ? "1" : "0"));

                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);

            float fSerializationRandomVersion = reader.ReadElementContentAsFloat("SerializationVersionRandom", reader.NamespaceURI);

            _RandomDataList = new List<Random_Data>();

            reader.ReadStartElement("RandomList");
            bool bHasItems = false;
            while (reader.IsStartElement("RandomItem", reader.NamespaceURI))
            {
                Random_Data randomData = new Random_Data();
                reader.ReadStartElement();

                randomData.RandomWeigth = reader.ReadElementContentAsFloat("RandomWeigth", reader.NamespaceURI);
                randomData.CanRepeat = reader.ReadElementContentAsBoolean("CanRepeat", reader.NamespaceURI);

                reader.ReadEndElement();

                _RandomDataList.Add(randomData);

                bHasItems = true;
            }

            // As in the blend list, the end tag is read only when items were present, since an
            // empty list is self-closing.
            if (bHasItems)
                reader.ReadEndElement();
           
        }
        #endregion

        #endregion
    }
}
