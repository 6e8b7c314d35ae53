/*
 * Builds the panel control for one graph node and places it at the given point. The control's
 * slider starts from the node's own editor value. Both the slider and the node's property changes
 * are hooked to editor handlers. The pair is stored in _AnimControlMap under the node's ID, and
 * _CreateControlHandler is told about it.
 */
using System;
using System.Drawing;
using AnimationControls;
using XMas;

namespace XMasEditor
{
    public partial class AnimationSystemEditor
    {
        // Crea el control grafico de un nodo y lo registra en el mapa
        private AnimControlData AddAnimControl(Point vPosition, AnimationNode AnimNode, bool bSetParent)
        {
            AnimNodeControl vControl = new AnimNodeControl();
            // The control carries the node's ID, the same key used for _AnimControlMap.
            vControl.Tag = AnimNode.ID;

            AnimControlData vData = new AnimControlData();
            vData.AnimNode = AnimNode;
            vData.AnimControl = vControl;
            RecreateControl(vData);
            vControl.Scale(CalcScale(0, _XMAnimationSystem.ScaleFactor));
            vControl.Location = vPosition;
            // Starts the slider where the node is. For example, a clip that is half played reports
            // 50.
            vControl.SliderValue = AnimNode.GetEditorValue();

            // los clones se cuelgan del panel al final (CloneBranch)
            if (bSetParent)
            {
                vControl.Parent = _controlParent;
            }

            vControl.OnValueChanged += new AnimNodeControl.ChildActionDelegate(ControlChangeValue);
            AnimNode.onPropertiesChanges += new AnimationNode.PropertiesChangesDelegate(HandleControlPropertiesChanges);

            _AnimControlMap.Add(AnimNode.ID, vData);

            if (_CreateControlHandler != null)
            {
                _CreateControlHandler(vData);
            }
            return vData;
        }
    }
}
