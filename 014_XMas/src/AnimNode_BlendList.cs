/*
 * Makes one child of the node active and cross-fades into it over a blend time set for each child.
 * GetValue clamps the base value to a child index. UpdateWeights compares that index with the one
 * stored in _fCurrentValue. A change calls SetActiveChild, which records the previous child in
 * _BlendNodeIdx and restarts the timer; later frames advance the timer and split the weight
 * between the two children. The AddChild and RemoveChild overrides keep _BlendInTimesList at the
 * same indices as the children.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace XMas
{
    /// <summary>
    /// BlendList node
    /// </summary>
    [Serializable]
    public class AnimNode_BlendList : AnimationNode
    {
        protected const float _SerializationVersionChild = 1.0f;

        /// <summary>
        /// Blend-in time in seconds for each child, at the child's index; AddChild pads it with 0.2
        /// and RemoveChild removes the matching entry.
        /// </summary>
        protected List<float> _BlendInTimesList;
        [System.ComponentModel.Category("BlendList")]
        [System.ComponentModel.Description("Items blending time in seconds")]
        public List<float> BlendInTimesList
        {
            get { return _BlendInTimesList; }
            set
            {
                _BlendInTimesList = value;
            }
        }

        protected double _BlendTotalTime;
        protected double _BlendCurrentTime;
        /// <summary>
        /// Index of the child being faded out, or -1 when no blend is running; _BlendTotalTime and
        /// _BlendCurrentTime hold that blend's length and elapsed seconds.
        /// </summary>
        protected int _BlendNodeIdx;

        /// <summary>
        /// Initialize values
        /// </summary>
        protected override void Initialize(Guid ID)
        {
            // Created before AddChild runs below, because the AddChild override appends to this
            // list.
            _BlendInTimesList = new List<float>();
            
            base.Initialize(ID);
            _strName = "Blend List";

            AddChild("Element 0", 1.0f);

            _fCurrentValue = 0.0f;
            _fEditorValue = 0.0f;

            _BlendTotalTime = 0.0;
            _BlendCurrentTime = 0.0;
            _BlendNodeIdx = -1;
            _CategoryName = "Control Nodes";
        }

        /// <summary>
        /// Starts a blend toward idxChild. It does nothing for an index out of range or for the
        /// child already active. Otherwise it takes that child's blend time (0 if the list has no
        /// entry), resets elapsed time, marks the old child as fading and stores the new index.
        /// </summary>
        protected void SetActiveChild(int idxChild)
        {
            if ((idxChild < 0) || (idxChild >= _animNodeItemList.Count))
                return;

            int idxOldChild = (int)_fCurrentValue;
            if (idxOldChild == idxChild)
                return;

            _BlendTotalTime = 0.0;
            if (idxChild < _BlendInTimesList.Count)
                _BlendTotalTime = _BlendInTimesList[idxChild];
            _BlendCurrentTime = 0.0;

            _BlendNodeIdx = idxOldChild;

            _fCurrentValue = idxChild;
        }

        #region INodeBase members
        public override AnimationNodeItem AddChild(string ItemText, float fInitialWeigth)
        {
            AnimationNodeItem item = base.AddChild(ItemText, fInitialWeigth);
            if ((item != null) && (_BlendInTimesList.Count < _animNodeItemList.Count))
                _BlendInTimesList.Add(0.2f);
            return item;
        }

        public override bool RemoveChild(int iIdxNode)
        {
            bool bRemoved = base.RemoveChild(iIdxNode);
            if ((bRemoved) && (iIdxNode < _BlendInTimesList.Count))
                _BlendInTimesList.RemoveAt(iIdxNode);

            return bRemoved;
        }

        public override void HandleSliderMove(int iNewValue)
        {
            _fEditorValue = -1.0f;
            if (_animNodeItemList.Count > 0)
            {
                // Maps the 0 to 100 slider to a child index. Dividing 101 by the count keeps 100
                // inside the last slot: 3 children give 33.67 per slot, so 33 maps to 0, 34 to 1
                // and 100 to 2. With no children the editor value stays -1.
                float interval = 101.0f / _animNodeItemList.Count;
                int iNewIdx = (int)((float)iNewValue / interval);

                _fEditorValue = iNewIdx;
            }
        }

        protected override float GetValue()
        {
            // With no children the second check turns 0 into -1.
            int idxActiveNode = (int)base.GetValue();
            if (idxActiveNode < 0)
                idxActiveNode = 0;
            if (idxActiveNode >= _animNodeItemList.Count)
                idxActiveNode = _animNodeItemList.Count - 1;
            return idxActiveNode;
        }

        public override int GetEditorValue()
        {
            int idxActiveNode = (int)_fEditorValue;
            if (_animNodeItemList.Count > 1)
            {
                // Reverses HandleSliderMove with integer division: with 3 children each index step
                // is 100/2+1 = 51, so index 1 gives 51 and index 2 gives 102, capped to 100.
                idxActiveNode *= 100 / (_animNodeItemList.Count - 1) + 1;

                if (idxActiveNode > 100)
                    idxActiveNode = 100;
            }
            return idxActiveNode;
        }

        public override void UpdateWeights(double DeltaSeconds)
        {
            int idxActiveNode = (int)GetValue();
            int idxOldNode = (int)_fCurrentValue;

            // On the frame of a switch the timer is only reset, so the new child starts at weight
            // 0 and the old one at 1.
            if (idxActiveNode != idxOldNode)
                SetActiveChild(idxActiveNode);
            else
            {
                if (_BlendNodeIdx != -1)
                {
                    _BlendCurrentTime += DeltaSeconds;
                    if (_BlendCurrentTime > _BlendTotalTime)
                        _BlendNodeIdx = -1;
                }
            }

            float fWeigth = 1.0f;
            float fOldWeigth = 0.0f;
            if ((_BlendNodeIdx != -1) && (_BlendTotalTime > 0.0))
            {
                // The fade is linear: 0.05 s into a 0.2 s blend gives the new child 0.25 and the
                // old one 0.75. A zero blend time skips this, so the new child gets 1 at once.
                fWeigth = (float)(_BlendCurrentTime / _BlendTotalTime);
                fOldWeigth = 1.0f - fWeigth;
            }

            // Read again because SetActiveChild may have rejected the index.
            idxActiveNode = (int)_fCurrentValue;

            // Children other than the active and the fading one get 0, so a switch made mid-blend
            // drops the earlier fading child at once.
            for (int i = 0; i < _animNodeItemList.Count; ++i)
            {
                if (i == idxActiveNode)
                    _animNodeItemList[i]._fLocalWeigth = fWeigth;
                else
                {
                    if (i == _BlendNodeIdx)
                        _animNodeItemList[i]._fLocalWeigth = fOldWeigth;
                    else
                        _animNodeItemList[i]._fLocalWeigth = 0.0f;
                }
            }
        }

        public override void PostUpdateWeights(TimeSpan elapsedTime)
        {
        }

        #region IXmlSerializable Members
        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);

            writer.WriteElementString("SerializationVersionChild", _SerializationVersionChild.ToString(new CultureInfo("en-US")));

            writer.WriteStartElement("BlendList");
            foreach (float fButtonTime in _BlendInTimesList)
            {
                writer.WriteStartElement("Blend");

                writer.WriteElementString("Time", fButtonTime.ToString(new CultureInfo("en-US")));

                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);

            float fChildSerializationVersion = reader.ReadElementContentAsFloat("SerializationVersionChild", reader.NamespaceURI);

            _BlendInTimesList = new List<float>();

            reader.ReadStartElement("BlendList");
            bool bHasItems = false;
            while (reader.IsStartElement("Blend", reader.NamespaceURI))
            {
                reader.ReadStartElement();

                float fNewValue = reader.ReadElementContentAsFloat("Time", reader.NamespaceURI);

                reader.ReadEndElement();

                _BlendInTimesList.Add(fNewValue);

                bHasItems = true;
            }
            // An empty list is written as a self-closing element, which ReadStartElement consumes
            // whole, so the end tag is read only when items were present.
            if (bHasItems)
                reader.ReadEndElement();
        }
        #endregion

        #endregion
    }
}
