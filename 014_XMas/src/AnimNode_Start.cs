using System;

namespace XMas
{
    /// <summary>
    /// Root of the graph. It always gets the full weight and passes it whole to its only child.
    /// </summary>
    [Serializable]
    public class AnimNode_Start : AnimationNode
    {
        protected override void Initialize(Guid ID)
        {
            base.Initialize(ID);
            _strName = "Start";

            AddChild("Start", 1.0f);
            _bFixedChildren = true;
            _CategoryName = "Start";
        }

        public override void HandleSliderMove(int iNewValue)
        {
        }

        public override void UpdateWeights(double DeltaSeconds)
        {
            _animNodeItemList[0]._fLocalWeigth = 1.0f;
        }

        public override void PostUpdateWeights(TimeSpan elapsedTime)
        {
        }
    }
}
