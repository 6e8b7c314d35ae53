using System;
using AnimationControls;
using XMas;

namespace XMasEditor
{
    // Un nodo del grafo y el control que lo dibuja en el panel
    public class AnimControlData
    {
        public AnimationNode AnimNode;
        public AnimNodeControl AnimControl;
    }
}
