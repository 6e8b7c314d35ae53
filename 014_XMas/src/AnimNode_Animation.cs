using System;
using System.Globalization;
using System.Xml;

namespace XMas
{
    /// <summary>
    /// Plays one clip of the skeleton data, chosen by name. The clip advances by its frame rate
    /// (seconds per frame) while the node has weight. At the end it starts again when Loop is set,
    /// or stays on its last frame; either way OnAnimEndEvent is raised and the parents are told
    /// through OnChildAnimEnd.
    /// </summary>
    [Serializable]
    public class AnimNode_Animation : AnimationNode
    {
        protected const float _SerializationVersionAnimation = 1.0f;

        public event XMAnimationSystem.OnAnimEndDelegate OnAnimEndEvent;

        protected string _AnimationName;
        protected bool _bLoop;

        /// <summary>
        /// Time played in the clip, in seconds.
        /// </summary>
        protected double _CurrentTime;

        /// <summary>
        /// Set when a clip without Loop has reached its end, so the end is told only once.
        /// </summary>
        protected bool _bEnded;

        [NonSerialized]
        protected CSkeletonData _SkeletonData;

        [NonSerialized]
        protected CSkeletonData.CAnimationData _AnimationClip;

        [System.ComponentModel.Category("Animation")]
        [System.ComponentModel.Description("Name of the clip in the skeleton data")]
        public string AnimationName
        {
            get { return _AnimationName; }
            set
            {
                _AnimationName = value;
                FindClip();
                ResetTime();
            }
        }

        [System.ComponentModel.Category("Animation")]
        [System.ComponentModel.Description("Start again at the end of the clip")]
        public bool Loop
        {
            get { return _bLoop; }
            set { _bLoop = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public CSkeletonData SkeletonData
        {
            get { return _SkeletonData; }
            set
            {
                _SkeletonData = value;
                FindClip();
            }
        }

        [System.ComponentModel.Browsable(false)]
        public CSkeletonData.CAnimationData AnimationClip
        {
            get { return _AnimationClip; }
        }

        /// <summary>
        /// Index of the frame to show, within the clip's frames.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int CurrentKeyframe
        {
            get
            {
                if (_AnimationClip == null || _AnimationClip.list_frames.Count == 0)
                    return 0;
                int iFrame = 0;
                if (_AnimationClip.frame_rate > 0)
                    iFrame = (int)(_CurrentTime / _AnimationClip.frame_rate);
                if (iFrame >= _AnimationClip.list_frames.Count)
                    iFrame = _AnimationClip.list_frames.Count - 1;
                return iFrame;
            }
        }

        protected override void Initialize(Guid ID)
        {
            base.Initialize(ID);
            _strName = "Animation";
            _AnimationName = "";
            _bLoop = true;
            _CurrentTime = 0.0;
            _bEnded = false;
            _SkeletonData = null;
            _AnimationClip = null;
            // A clip is a leaf of the graph.
            _bFixedChildren = true;
            _CategoryName = "Animation Nodes";
        }

        protected void FindClip()
        {
            _AnimationClip = null;
            if (_SkeletonData != null && _AnimationName != null &&
                _SkeletonData.list_animations.ContainsKey(_AnimationName))
                _AnimationClip = _SkeletonData.list_animations[_AnimationName];
        }

        /// <summary>
        /// Length of the clip in seconds.
        /// </summary>
        protected double Duration()
        {
            if (_AnimationClip == null)
                return 0.0;
            return _AnimationClip.frame_rate * _AnimationClip.list_frames.Count;
        }

        public void ResetTime()
        {
            _CurrentTime = 0.0;
            _bEnded = false;
        }

        /// <summary>
        /// The slider of a clip shows how much of it has been played, 0..100.
        /// </summary>
        public override int GetEditorValue()
        {
            double dDuration = Duration();
            if (dDuration <= 0.0)
                return 0;
            return (int)(_CurrentTime / dDuration * 100.0);
        }

        /// <summary>
        /// The slider only shows the time; the editor sets it from GetEditorValue every frame.
        /// </summary>
        public override void HandleSliderMove(int iNewValue)
        {
        }

        public override void UpdateWeights(double DeltaSeconds)
        {
        }

        /// <summary>
        /// Runs after the weights are known: only a clip with weight is played.
        /// </summary>
        public override void PostUpdateWeights(TimeSpan elapsedTime)
        {
            if (_fIncomeWeigth > 0.0f && !_bEnded)
            {
                double dDuration = Duration();
                if (dDuration <= 0.0)
                    return;

                _CurrentTime += elapsedTime.TotalSeconds;
                if (_CurrentTime >= dDuration)
                {
                    if (_bLoop)
                        _CurrentTime %= dDuration;
                    else
                    {
                        _CurrentTime = dDuration;
                        _bEnded = true;
                    }
                    OnAnimEnd();
                }
            }
        }

        protected void OnAnimEnd()
        {
            if (OnAnimEndEvent != null)
                OnAnimEndEvent(_strName, _AnimationName, _bLoop);

            // A copy, as a parent may relink its children while handling the end.
            foreach (AnimationNode parent in _parentNodes.ToArray())
                parent.OnChildAnimEnd(this);
        }

        #region IXmlSerializable Members
        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);

            writer.WriteElementString("SerializationVersionAnimation", _SerializationVersionAnimation.ToString(new CultureInfo("en-US")));
            writer.WriteElementString("AnimationName", _AnimationName);
            writer.WriteElementString("Loop", (_bLoop ? "1" : "0"));
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);

            float fSerializationVersion = reader.ReadElementContentAsFloat("SerializationVersionAnimation", reader.NamespaceURI);
            _AnimationName = reader.ReadElementContentAsString("AnimationName", reader.NamespaceURI);
            _bLoop = reader.ReadElementContentAsBoolean("Loop", reader.NamespaceURI);
            FindClip();
            ResetTime();
        }
        #endregion
    }
}
