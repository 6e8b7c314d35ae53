/*
 * Extends the two-child cross-fade to any number of children, each placed at a threshold value in
 * _RangeValueList. UpdateWeights moves the value at the inherited speeds and finds the first pair
 * of neighbouring thresholds that encloses it. It splits the weight linearly between those two
 * children and gives 0 to the rest. UpdateRangeList keeps the thresholds sorted and equal in
 * number to the children. The property setter, AddChild, RemoveChild and ReadXml call it after
 * changing the list or the children.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace XMas
{
    /// <summary>
    /// RangeCrossFade node
    /// </summary>
    [Serializable]
    public class AnimNode_RangeCrossFade : AnimNode_CrossFade
    {
        protected const float _SerializationVersionRangeCrossFade = 1.0f;

        /// <summary>
        /// Sorted thresholds, one per child; child i gets full weight when the value equals entry
        /// i.
        /// </summary>
        protected List<float> _RangeValueList;
        [System.ComponentModel.Category("Ranged CrossFade")]
        [System.ComponentModel.Description("Range value list")]
        public List<float> RangeValueList
        {
            get { return _RangeValueList; }
            set
            {
                _RangeValueList = value;
                UpdateRangeList();
            }
        }

        /// <summary>
        /// Set by slider moves; from then on GetValue reads the value as a fraction of the whole
        /// range, not as a value in range units.
        /// </summary>
        protected bool _bIsInEditor = false;

        public AnimNode_RangeCrossFade()
        {
        }

        /// <summary>
        /// Initialize values
        /// </summary>
        protected override void Initialize(Guid ID)
        {
            // Must exist before base.Initialize, since the inherited Initialize calls AddChild,
            // whose override here runs UpdateRangeList on this list.
            _RangeValueList = new List<float>();

            base.Initialize(ID);
            _strName = "Ranged Cross Fade";

            // Clears the flag that the base Initialize set to true.
            _bFixedChildren = false;
            _bIsInEditor = false;
        }

        protected void UpdateRangeList()
        {
            // Example: [0.5, 0.2] with 3 children sorts to [0.2, 0.5] and pads with the last value
            // to [0.2, 0.5, 0.5]. An empty list pads with 0, and extra entries are cut from the
            // end.
            _RangeValueList.Sort();

            int iDiff = _animNodeItemList.Count - _RangeValueList.Count;
            if (iDiff < 0)
                _RangeValueList.RemoveRange(_RangeValueList.Count + iDiff, -iDiff);
            if (iDiff > 0)
            {
                float fOldValue = 0;
                if (_RangeValueList.Count > 0)
                    fOldValue = _RangeValueList[_RangeValueList.Count - 1];

                for (int i = 0; i < iDiff; ++i)
                    _RangeValueList.Add(fOldValue);
            }
        }

        #region INodeBase members

        public override AnimationNodeItem AddChild(string ItemText, float fInitialWeigth)
        {
            AnimationNodeItem item = base.AddChild(ItemText, fInitialWeigth);
            UpdateRangeList();
            return item;
        }

        public override bool RemoveChild(int iIdxNode)
        {
            bool bRemoved = base.RemoveChild(iIdxNode);
            // Drops the removed child's threshold first, so the remaining children keep their own
            // values.
            if ((bRemoved) && (iIdxNode < _RangeValueList.Count))
                _RangeValueList.RemoveAt(iIdxNode);

            UpdateRangeList();
            return bRemoved;
        }

        public override void HandleSliderMove(int iNewValue)
        {
            _fEditorValue = iNewValue / 100.0f;
            _bIsInEditor = true;
        }

        public override void UpdateWeights(double DeltaSeconds)
        {
            CalcCurrentValueWithSpeed(GetValue(), (float)DeltaSeconds);

            //Set weights
            int i = 0;
            // Example: thresholds [0, 0.5, 1] and value 0.75 skip segment 0 (child 0 set to 0) and
            // match segment 1 with local weight 0.5, so children 1 and 2 get 0.5 each. Equal
            // thresholds give the first of the pair full weight.
            for (i = 0; i < _RangeValueList.Count - 1; i++)
            {
                if ((_fCurrentValue >= _RangeValueList[i]) && (_fCurrentValue <= _RangeValueList[i + 1]))
                {
                    float fRange = _RangeValueList[i + 1] - _RangeValueList[i];
                    float fLocalWeigth = 0.0f;
                    if (fRange != 0.0f)
                        fLocalWeigth = (_fCurrentValue - _RangeValueList[i]) / fRange;

                    _animNodeItemList[i]._fLocalWeigth = 1.0f - fLocalWeigth;
                    _animNodeItemList[i + 1]._fLocalWeigth = fLocalWeigth;
                    // Break skips the loop increment, so i now points past both weighted children
                    // and the loop below zeros the rest. With no match, i ends at the last child,
                    // which gets 0.
                    i += 2;
                    break;// found
                }
                else
                    _animNodeItemList[i]._fLocalWeigth = 0.0f;
            }

            for (int j = i; j < _animNodeItemList.Count; ++j)
                _animNodeItemList[j]._fLocalWeigth = 0.0f;
        }

        protected override float GetValue()
        {
            float fVal = base.GetValue();

            // The base value is already in [0,1]. In editor mode it maps linearly from the first
            // to the last threshold: [10, 20, 40] and 0.25 give 10 + 0.25 × 30 = 17.5. Otherwise
            // it is clamped to the threshold range.
            if (_RangeValueList.Count > 0)
            {
                if (_bIsInEditor)
                {
                    fVal = _RangeValueList[0] + fVal * (_RangeValueList[_RangeValueList.Count - 1] - _RangeValueList[0]);
                }
                else
                {
                    if (fVal < _RangeValueList[0])
                        fVal = _RangeValueList[0];
                    if (fVal > _RangeValueList[_RangeValueList.Count - 1])
                        fVal = _RangeValueList[_RangeValueList.Count - 1];
                }
            }

            return fVal;
        }

        public override void PostUpdateWeights(TimeSpan elapsedTime)
        {
        }

        #region IXmlSerializable Members
        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);

            writer.WriteElementString("SerializationVersionRangeCrossFade", _SerializationVersionRangeCrossFade.ToString(new CultureInfo("en-US")));

            writer.WriteStartElement("RangeList");
            foreach (float fRangeValue in _RangeValueList)
            {
                writer.WriteStartElement("Range");

                writer.WriteElementString("Value", fRangeValue.ToString(new CultureInfo("en-US")));

                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);

            float fSerializationRangeCrossFadeVersion = reader.ReadElementContentAsFloat("SerializationVersionRangeCrossFade", reader.NamespaceURI);

            _RangeValueList = new List<float>();

            reader.ReadStartElement("RangeList");
            bool bHasItems = false;
            while (reader.IsStartElement("Range", reader.NamespaceURI))
            {
                reader.ReadStartElement();

                float fNewValue = reader.ReadElementContentAsFloat("Value", reader.NamespaceURI);

                reader.ReadEndElement();

                _RangeValueList.Add(fNewValue);

                bHasItems = true;
            }

            // Sorts the loaded list and resizes it to the current child count.
            UpdateRangeList();
            if (bHasItems)
                reader.ReadEndElement();
        }
        #endregion

        #endregion
    }
}
