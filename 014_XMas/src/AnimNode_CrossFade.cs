/*
 * Cross-fades between two children using one value in [0,1]: child 0 gets 1 minus the value and
 * child 1 gets the value. UpdateWeights takes the clamped target from GetValue.
 * CalcCurrentValueWithSpeed then moves _fCurrentValue toward it at UpSpeed or DownSpeed, or jumps
 * straight to it when the matching speed is 0. The speeds are written to XML after the base node
 * data.
 */
using System;
using System.Globalization;
using System.Xml;

namespace XMas
{
    /// <summary>
    /// CrossFade node
    /// </summary>
    [Serializable]
    public class AnimNode_CrossFade : AnimationNode
    {
        protected const float _SerializationVersionChild = 1.0f;

        #region XMLProperties
        /// <summary>
        /// Rate in value units per second while the value rises; for example 2 moves from 0 to 1 in
        /// half a second.
        /// </summary>
        protected float _UpSpeed;
        [System.ComponentModel.Category("CrossFade")]
        [System.ComponentModel.Description("Speed in percent per second when going up value (1), if set 0 it set to automatic, don't use speed")]
        public float UpSpeed
        {
            get
            {
                return _UpSpeed;
            }
            set
            {
                _UpSpeed = value;
            }
        }

        protected float _DownSpeed;
        [System.ComponentModel.Category("CrossFade")]
        [System.ComponentModel.Description("Speed in percent per second when going down value (0), if set 0 it set to automatic, don't use speed")]
        public float DownSpeed
        {
            get
            {
                return _DownSpeed;
            }
            set
            {
                _DownSpeed = value;
            }
        }
        #endregion

        /// <summary>
        /// Constructs, needless to say.
        /// </summary>
        public AnimNode_CrossFade()
        {
        }

        /// <summary>
        /// Initialize values
        /// </summary>
        protected override void Initialize(Guid ID)
        {
            base.Initialize(ID);
            _strName = "Cross Fade";

            AddChild("Element 0", 1.0f);
            AddChild("Element 1", 0.0f);

            _bFixedChildren = true;

            _UpSpeed = 0.0f;
            _DownSpeed = 0.0f;
            _CategoryName = "Control Nodes";
        }

        #region INodeBase members

        public override void HandleSliderMove(int iNewValue)
        {
            // Turns the 0 to 100 slider into a value from 0 to 1.
            _fEditorValue = iNewValue / 100.0f;
        }

        public override void UpdateWeights(double DeltaSeconds)
        {
            CalcCurrentValueWithSpeed(GetValue(), (float)DeltaSeconds);

            // Indexes children 0 and 1 directly, relying on the two children added in Initialize.
            _animNodeItemList[0]._fLocalWeigth = 1.0f - _fCurrentValue;
            _animNodeItemList[1]._fLocalWeigth = _fCurrentValue;
        }

        protected void CalcCurrentValueWithSpeed(float fDesiredValue, float DeltaSeconds)
        {
            // The sign of f chooses the speed. For example, current 0.2, desired 1, UpSpeed 2 and
            // a 0.1 s step give 0.4. A step that would pass the target lands on it. A speed of 0
            // or less, or no difference, sets the target at once.
            float f = fDesiredValue - _fCurrentValue;

            float fSpeed = _UpSpeed;
            if (f < 0)
                fSpeed = _DownSpeed;

            if ((fSpeed > 0) && (f != 0))
            {
                float fDelta = DeltaSeconds * fSpeed;
                if (Math.Abs(f) > fDelta)
                {
                    if (f < 0)
                        fDelta = -fDelta;
                    _fCurrentValue += fDelta;

                }
                else
                    _fCurrentValue = fDesiredValue;
            }
            else
                _fCurrentValue = fDesiredValue;
        }

        protected override float GetValue()
        {
            // Clamps the base value to [0,1].
            float fVal = base.GetValue();
            if (fVal < 0.0f)
                fVal = 0.0f;
            if (fVal > 1.0f)
                fVal = 1.0f;
            return fVal;
        }

        public override void PostUpdateWeights(TimeSpan elapsedTime)
        {
        }

        #region IXmlSerializable Members
        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);

            // ReadXml reads these back in the same order, each float in en-US format so the
            // decimal separator is a point.
            writer.WriteElementString("SerializationVersionChild", _SerializationVersionChild.ToString(new CultureInfo("en-US")));

            writer.WriteElementString("UpSpeed", _UpSpeed.ToString(new CultureInfo("en-US")));
            writer.WriteElementString("DownSpeed", _DownSpeed.ToString(new CultureInfo("en-US")));
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);

            float fChildSerializationVersion = reader.ReadElementContentAsFloat("SerializationVersionChild", reader.NamespaceURI);

            _UpSpeed = reader.ReadElementContentAsFloat("UpSpeed", reader.NamespaceURI);
            _DownSpeed = reader.ReadElementContentAsFloat("DownSpeed", reader.NamespaceURI);
        }
        #endregion

        #endregion
    }
}
