/*
 * Blends skeletal animation clips through a graph of weighted nodes into per-bone skin matrices,
 * and saves and loads that graph as XML. Adding, linking or deleting nodes rebuilds an order in
 * which each node comes after its parents. Each Update first pushes weights down from the start
 * node through each node's items, then poses bones from every clip node with weight above zero,
 * blending them in list order, and builds skin matrices from the inverse bind pose. Nothing
 * updates until skeleton data is assigned. Loading resolves node types by name from loaded
 * assemblies or a static plugin list, then rebuilds links and caches from stored GUIDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;


namespace XMas
{
   [Serializable]
   public class XMAnimationSystem : IXmlSerializable
   {
        /// <summary>
        /// Written into saved files; ReadXml reads ModelPath only when a file's version is at least
        /// this value, so older files without that element still load.
        /// </summary>
        protected const float _SerializationVersion = 1.1f;

        /// <summary>
        /// Holds every node in insertion or file order; it is the list that gets saved, and the
        /// other two lists are rebuilt from it.
        /// </summary>
        protected List<AnimationNode> _animNodeList;
        /// <summary>
        /// The same nodes, with the start node first and each other node after all of its
        /// ParentNodes; UpdateWeights walks it in this order.
        /// </summary>
        protected List<AnimationNode> _sortedNodeList;
        /// <summary>
        /// Clip nodes whose poses UpdateBoneTransforms blends, in the order they were added or
        /// loaded; that order decides which clip is blended onto which.
        /// </summary>
        protected List<AnimNode_Animation> _animationNodesList;

        protected AnimationNode _startNode;

        protected CSkeletonData _skinningDataValue;

        public delegate void OnAnimEndDelegate(string NodeName, string AnimName, bool bLoop);
        public event OnAnimEndDelegate OnAnimEndEvent;

        protected Object _reflexionObject;

        /// <summary>
        /// Per-bone local pose for the current frame, reset to identity each update; an identity
        /// entry also marks a bone that no clip has written yet.
        /// </summary>
        protected Matrix[] _boneTransforms;
        /// <summary>
        /// Model-space bone matrices, each built from its local pose times its parent's entry.
        /// </summary>
        protected Matrix[] _worldTransforms;
        protected Matrix[] _skinTransforms;

        /// <summary>
        /// Stored and saved with the graph; nothing here reads it otherwise.
        /// </summary>
        private int _iScaleFactor;

        private string _sModelPath;
        
        /// <summary>
        /// Static, so shared by all instances: extra assemblies searched for node types while
        /// loading.
        /// </summary>
        private static List<Assembly> m_AssemblyList;

        public XMAnimationSystem()
        {
            _animNodeList = new List<AnimationNode>();
            _sortedNodeList = new List<AnimationNode>();
            _animationNodesList = new List<AnimNode_Animation>();

            _startNode = null;
            _iScaleFactor = 0;
        }

        public List<AnimationNode> AnimNodeList
        {
            get { return _animNodeList; }
        }

        /// <summary>
        /// Assigning this passes the skeleton data to every clip node. It also sizes the three
        /// matrix arrays from the bind pose, then from the first animation only.
        /// </summary>
        public CSkeletonData SkiningData
        {
            get
            {
                return _skinningDataValue;
            }
            set
            {
                _skinningDataValue = value;
                UpdateSkiningDataInAnimationNodes();

                if (_skinningDataValue == null)
                    return;

                _skinningDataValue = value;

                // Sized from the bind pose first, so skeleton data without clips still updates.
                int iBindBones = _skinningDataValue.bind_skeleton.Count;
                _boneTransforms = new Matrix[iBindBones];
                _worldTransforms = new Matrix[iBindBones];
                _skinTransforms = new Matrix[iBindBones];

                foreach (CSkeletonData.CAnimationData thisAnimation in _skinningDataValue.list_animations.Values)
                {
                    // Only the first frame of the first animation enumerated is looked at, and
                    // that frame must exist; its bone count replaces the bind-pose size.
                    int iBones = thisAnimation.list_frames[0].list_skeleton.Count;
                    _boneTransforms = new Matrix[iBones];
                    _worldTransforms = new Matrix[iBones];
                    _skinTransforms = new Matrix[iBones];
                    break;
                }
            }
        }

        public AnimationNode StartNode
        {
            get { return _startNode; }
        }

        public object ReflexionObject
        {
            get { return _reflexionObject; }
            // Reaches only the nodes already in the list; nodes added later keep whatever object
            // they had.
            set
            {
                _reflexionObject = value;

                foreach (AnimationNode thisNode in _animNodeList)
                {
                    thisNode.ReflexionObject = _reflexionObject;
                }
            }
        }

        public int ScaleFactor
        {
            get { return _iScaleFactor; }
            set { _iScaleFactor = value; }
        }

        public string ModelPath
        {
            get { return _sModelPath; }
            set { _sModelPath = value; }
        }

        /// <summary>
        /// The reachability check runs first; only when it passes does destNode build the
        /// connection, after which the sort order is rebuilt whether or not CreateNodeConnection
        /// succeeded.
        /// </summary>
        public bool LinkTwoNodes(AnimationNode srcNode, int iItemSrc, AnimationNode destNode)
        {
            bool success = CanLinkTwoNodes(srcNode, destNode);

            if (success)
            {
                success = destNode.CreateNodeConnection(srcNode, iItemSrc);
                CreateSortedAnimList();
            }

            return success; 
        }

        /// <summary>
        /// Returns false for null nodes, for a node linked to itself, and when srcNode can already
        /// be reached from destNode by following item destinations depth first. Example: if
        /// destNode has an item aimed at X and X has one aimed at srcNode, the recursion into X
        /// finds srcNode and returns false.
        /// </summary>
        public bool CanLinkTwoNodes(AnimationNode srcNode, AnimationNode destNode)
        {
            bool success = false;
            if ((srcNode != null) && (destNode != null))
            {
                success = (srcNode != destNode);

                for (int i = 0; (i < destNode.ItemList.Count) && success; ++i)
                {
                    AnimationNodeItem thisItem = destNode.ItemList[i];

                    if (thisItem.AnimNodeDestination == srcNode)
                    {
                        success = false;
                        // Setting success to false also ends the loop, because its condition tests
                        // success.
                        continue;
                    }

                    if (thisItem.AnimNodeDestination != null)
                        success = CanLinkTwoNodes(srcNode, thisItem.AnimNodeDestination);
                }

            }
            return success;
        }

        public bool AddNode(AnimationNode Node)
        {
            // Only one start node is accepted; a second AnimNode_Start is rejected and nothing is
            // added.
            bool isStart = ((Node as AnimNode_Start) != null);
            bool success = !isStart || _startNode == null;
            if (success)
            {
                _animNodeList.Add(Node);

                if (isStart)
                    _startNode = Node;

                AnimNode_Animation AnimNode = Node as AnimNode_Animation;

                if (AnimNode != null)
                {
                    // Clip nodes forward their end events through this system and receive the
                    // current skeleton data, which may still be null.
                    AnimNode.OnAnimEndEvent += OnAnimEnd;
                    AnimNode.SkeletonData = _skinningDataValue;
                    _animationNodesList.Add(AnimNode);
                }

                CreateSortedAnimList();
            }

            return success;
        }

        /// <summary>
        /// Incoming and then each outgoing connection is destroyed before the node is removed;
        /// deleting the start node leaves the graph without one until another is added.
        /// </summary>
        public bool DeleteNode(AnimationNode Node)
        {
            bool success = _animNodeList.Contains(Node);

            if (success)
            {
                Node.DestroyIncomeNodeConnections();
                for (int i = 0; i < Node.ItemList.Count; ++i)
                {
                    Node.DestroyOutcomeNodeConnection(i);
                }

                AnimNode_Animation AnimNode = Node as AnimNode_Animation;
                if (_animationNodesList.Contains(AnimNode))
                    _animationNodesList.Remove(AnimNode);

                if (_startNode == Node)
                    _startNode = null;

                _animNodeList.Remove(Node);
                CreateSortedAnimList();
            }

            return success;
        }

        public void Update(TimeSpan elapsedTime)
        {
            if (_skinningDataValue == null)
               return;

            // Weights must come first: the bone pass blends only clip nodes whose IncomeWeigth is
            // above zero for this frame.
            UpdateWeights(elapsedTime);
            UpdateBoneTransforms(elapsedTime);
        }

        public Matrix[] GetSkinTransforms()
        {
            return _skinTransforms;
        }

        private void OnAnimEnd(string NodeName, string AnimName, bool bLoop)
        {
            if (OnAnimEndEvent != null)
                OnAnimEndEvent(NodeName, AnimName, bLoop);
        }

        /// <summary>
        /// With links Start→A→B and list order B, A, visiting B first recurses up to A and then to
        /// Start, which is already present, giving Start, A, B.
        /// </summary>
        private void CreateSortedAnimList()
        {
            _sortedNodeList.Clear();

            if (_startNode != null)
                _sortedNodeList.Add(_startNode);

            foreach (AnimationNode thisNode in _animNodeList)
            {
                if (!_sortedNodeList.Contains(thisNode))
                {
                    AddToSortedRecursive(thisNode);
                }
            }
        }

        /// <summary>
        /// Recursion climbs ParentNodes and assumes no node is its own ancestor; the Contains
        /// checks keep a node reached by several paths from being added twice.
        /// </summary>
        private void AddToSortedRecursive(AnimationNode Node)
        {
            foreach (AnimationNode ParentNode in Node.ParentNodes)
            {
                if (!_sortedNodeList.Contains(ParentNode))
                    AddToSortedRecursive(ParentNode);
            }

            if (!_sortedNodeList.Contains(Node))
                _sortedNodeList.Add(Node);
        }

        /// <summary>
        /// Nodes are visited parents first, so when a child sums its income, every parent's item
        /// weights have already been computed for this frame.
        /// </summary>
        private void UpdateWeights(TimeSpan elapsedTime)
        {
            double dElapsedSeconds = elapsedTime.TotalSeconds;
            foreach (AnimationNode thisNode in _sortedNodeList)
            {
                // The node's own update runs before its income is recomputed, so it still sees
                // last frame's IncomeWeigth.
                thisNode.UpdateWeights(dElapsedSeconds);
                // Kept to detect the change between zero and non-zero weight further down.
                float prevFrameWeight = thisNode.IncomeWeigth;
                if (thisNode == _startNode)
                    thisNode.IncomeWeigth = 1;
                else
                    thisNode.IncomeWeigth = 0.0f;

                // Income is the sum of the accumulated weights of all parent items aimed at this
                // node; two parents feeding it 0.25 and 0.5 give 0.75, and the start node adds
                // these to its base of 1.
                foreach (AnimationNode outNode in thisNode.ParentNodes)
                {
                    foreach (AnimationNodeItem thisNodeItem in outNode.ItemList)
                    {
                        if (thisNodeItem.AnimNodeDestination == thisNode)
                            thisNode.IncomeWeigth += thisNodeItem._fAcumWeigth;
                    }
                }


                foreach (AnimationNodeItem thisNodeItem in thisNode.ItemList)
                {
                    // Passes weight down: with income 1 and items of local weight 0.25 and 0.75,
                    // the children receive 0.25 and 0.75.
                    thisNodeItem._fAcumWeigth = thisNode.IncomeWeigth * thisNodeItem._fLocalWeigth;
                }

                // Receives the TimeSpan, whereas UpdateWeights above receives seconds.
                thisNode.PostUpdateWeights(elapsedTime);

                // check if is becoming active and call delegate if needed
                if (prevFrameWeight == 0 && thisNode.IncomeWeigth > 0)
                {
                    thisNode.OnBecomeActive();
                }

                // check if is becoming inactive and call delegate if needed
                if (prevFrameWeight > 0 && thisNode.IncomeWeigth == 0)
                {
                    thisNode.OnBecomeInactive();
                }
            }
        }


        private void UpdateSkiningDataInAnimationNodes()
        {
            foreach (AnimNode_Animation node in _animationNodesList)
            {
                node.SkeletonData = _skinningDataValue;
            }
        }

        /// <summary>
        /// The first AnimNode_Start in list order is taken, and any later one is ignored.
        /// </summary>
        private void CachedStartNode()
        {
            _startNode = null;
            foreach (AnimationNode thisNode in _animNodeList)
            {
                if (thisNode as AnimNode_Start != null)
                {
                    _startNode = thisNode;
                    break;
                }
            }
        }

        /// <summary>
        /// Subscribes clip nodes to end events; skeleton data is handed to them separately by
        /// UpdateSkiningDataInAnimationNodes in OnDeserialization.
        /// </summary>
        private void CachedAnimationNodeList()
        {
            _animationNodesList.Clear();

            foreach (AnimationNode thisNode in _animNodeList)
            {
                AnimNode_Animation AnimNode = thisNode as AnimNode_Animation;
                if (AnimNode != null)
                {
                    AnimNode.OnAnimEndEvent += OnAnimEnd;
                    _animationNodesList.Add(AnimNode);
                }
            }
        }

        /// <summary>
        /// Parent lists are cleared first so the rebuild leaves no stale entries. Each item's
        /// stored GUID is then matched by linear search against node IDs; items with an empty GUID,
        /// or one matching no node, stay unconnected.
        /// </summary>
        private void RecreateAnimItemsLinks()
        {
            foreach (AnimationNode thisNode in _animNodeList)
            {
                thisNode.ParentNodes.Clear();
            }

            foreach (AnimationNode thisNode in _animNodeList)
            {
                foreach (AnimationNodeItem thisItem in thisNode.ItemList)
                {
                    if (thisItem.DestinationGuid != Guid.Empty)
                    {
                        AnimationNode pDestinationNode = null;
                        foreach (AnimationNode thatNode in _animNodeList)
                        {
                            if (thatNode.ID == thisItem.DestinationGuid)
                            {
                                pDestinationNode = thatNode;
                                break;
                            }
                        }

                        if (pDestinationNode != null)
                        {
                            thisItem.SetConnection(pDestinationNode);
                            pDestinationNode.ParentNodes.Add(thisNode);
                        }
                    }
                }
            }
        }

        private void UpdateBoneTransforms(TimeSpan time)
        {
            bool bUpdated = false;
            for (int i = 0; i < _boneTransforms.Length; ++i)
            {
                _boneTransforms[i] = Matrix.Identity;
            }

            // Clip nodes are applied in list order, and each later one blends onto what the
            // earlier ones wrote.
            foreach (AnimNode_Animation AnimNode in _animationNodesList)
            {
                if (AnimNode.IncomeWeigth > 0 && AnimNode.AnimationClip != null)
                {
                    bUpdated = true;
                    // CurrentKeyframe indexes the clip's frames directly, so it must lie within
                    // list_frames, and the frame's bone count must fit the matrix arrays.
                    CSkeletonData.CFramesData thisFrame = AnimNode.AnimationClip.list_frames[AnimNode.CurrentKeyframe];

                    for (int i = 0; i < thisFrame.list_skeleton.Count; ++i)
                    {
                        CSkeletonData.CSkeletonNode thisBone = thisFrame.list_skeleton[i];
                        // Local pose is the rotation followed by the translation; frames carry no
                        // scale.
                        Matrix srcTransform = Matrix.CreateFromQuaternion(thisBone.oriented) * Matrix.CreateTranslation(thisBone.pos);
                        // A non-identity slot means an earlier clip wrote this bone this frame, so
                        // the new pose is blended onto it by this node's weight. Example: a clip
                        // of weight 0.3 writes pose A, then a clip of weight 0.7 yields a lerp
                        // from A toward B by 0.7. The first clip to write a bone is stored
                        // unblended, whatever its weight.
                        if(_boneTransforms[i] != Matrix.Identity)
                            srcTransform = BlendTransforms(ref  _boneTransforms[i], ref srcTransform, AnimNode.IncomeWeigth);
                        _boneTransforms[i] = srcTransform;

                        int parent = thisBone.parent;
                        if (parent >= 0)
                        {
                            // The parent's world matrix comes from this same pass, so a parent
                            // must come before its children in list_skeleton.
                            _worldTransforms[i] = srcTransform * _worldTransforms[parent];
                        }
                        else
                        {
                            _worldTransforms[i] = srcTransform;
                        }
                    }
                }
            }

            // When no clip contributed, every skin matrix becomes identity (zero yaw, pitch and
            // roll) instead of keeping an earlier frame's value.
            for (int i = 0; i < _skinTransforms.Length; ++i)
            {
                if(bUpdated)
                    _skinTransforms[i] = _skinningDataValue.inverse_bind_skeleton[i] * _worldTransforms[i];
               else
                    _skinTransforms[i] = Matrix.CreateFromYawPitchRoll(0, 0, 0);

               // The model transform is applied last and skipped when it is identity.
               if (_skinningDataValue.worldModelTransform != Matrix.Identity)
               {
                    _skinTransforms[i] *= _skinningDataValue.worldModelTransform;
               }
            }
        }

        /// <summary>
        /// Decomposes both matrices, lerps translation, scale and rotation by fWeight, and rebuilds
        /// the result; a weight of 0 gives the origin's parts and 1 gives the destination's.
        /// </summary>
        private Matrix BlendTransforms(ref Matrix BoneOrigin, ref Matrix BoneDestination, float fWeight)
        {
            Quaternion OrigRotation = new Quaternion();
            Vector3 OrigScale = new Vector3();
            Vector3 OrigTransl = new Vector3();

            Quaternion DestRotation = new Quaternion();
            Vector3 DestScale = new Vector3();
            Vector3 DestTransl = new Vector3();

            BoneOrigin.Decompose(out OrigScale, out OrigRotation, out OrigTransl);
            BoneDestination.Decompose(out DestScale, out DestRotation, out DestTransl);

            Vector3.Lerp(ref OrigTransl, ref DestTransl, fWeight, out DestTransl);
            Vector3.Lerp(ref OrigScale, ref DestScale, fWeight, out DestScale);
            Quaternion.Lerp(ref OrigRotation, ref DestRotation, fWeight, out DestRotation);

            Matrix boneTransf = Matrix.CreateFromQuaternion(DestRotation);
            boneTransf.Translation = DestTransl;
            // Scaling the first, second and third columns of the rotation part by X, Y and Z
            // equals multiplying the rotation by a scale matrix on the right; the translation row
            // is left untouched.
            boneTransf.M11 *= DestScale.X;
            boneTransf.M21 *= DestScale.X;
            boneTransf.M31 *= DestScale.X;
            boneTransf.M12 *= DestScale.Y;
            boneTransf.M22 *= DestScale.Y;
            boneTransf.M32 *= DestScale.Y;
            boneTransf.M13 *= DestScale.Z;
            boneTransf.M23 *= DestScale.Z;
            boneTransf.M33 *= DestScale.Z;

            return boneTransf;
        }

        /// <summary>
        /// Registered assemblies are searched only after every assembly already loaded in the app
        /// domain.
        /// </summary>
        static public void AddAssembly(Assembly asm)
        {
            if (m_AssemblyList == null)
                m_AssemblyList = new List<Assembly>();
            m_AssemblyList.Add(asm);
        }

        /// <summary>
        /// Copies the list so later changes to the caller's list don't affect lookups; null leaves
        /// an empty registry.
        /// </summary>
        static public void SetAssemblyList(List<Assembly> asemblyList)
        {
            if(asemblyList != null)
                   m_AssemblyList = new List<Assembly>(asemblyList);
            else
                m_AssemblyList = new List<Assembly>();

        }

        /// <summary>
        /// The first assembly defining the exact full type name wins, searching app domain
        /// assemblies first and then registered ones; returns null when none matches.
        /// </summary>
        static Assembly GetAssemblyFromType(string typeName)
        {
            Assembly retAssembly = null;
            if(m_AssemblyList == null)
                m_AssemblyList = new List<Assembly>();

            Assembly[] asemblyArray = AppDomain.CurrentDomain.GetAssemblies();

            foreach (Assembly asm in asemblyArray)
            {
                if(IsTypeDefinedInAssembly(asm, typeName))
                {
                    retAssembly = asm;
                    break;
                }
            }

            if (retAssembly == null)
            {
                foreach (Assembly asm in m_AssemblyList)
                {
                    if (IsTypeDefinedInAssembly(asm, typeName))
                    {
                        retAssembly = asm;
                        break;
                    }
                }
            }

            return retAssembly;
        }

        /// <summary>
        /// Compares Type.FullName exactly, so the name must include the namespace, as WriteXml
        /// writes it.
        /// </summary>
        static bool IsTypeDefinedInAssembly(Assembly asm, string typeName)
        {
            bool bRetValue = false;
            Type[] typeArray = asm.GetTypes();

            foreach(Type thisType in typeArray)
            {
                if (thisType.FullName == typeName)
                {
                    bRetValue = true;
                    break;
                }
            }

            return bRetValue;
        }
        /// <summary>
        /// The plugin list is installed before deserializing because ReadXml resolves each node's
        /// type through it. XmlSerializer calls ReadXml, which rebuilds links and caches; assigning
        /// skinningData afterwards passes it to clip nodes and sizes the matrix arrays. Exceptions
        /// from deserializing reach the caller.
        /// </summary>
        static public XMAnimationSystem LoadFromFile(String FileName, CSkeletonData skinningData, List<Assembly> PluginList)
        {
            XMAnimationSystem xmMachine = null;
            Stream inputStream = File.OpenRead(FileName);
            if (inputStream != null)
            {
                SetAssemblyList(PluginList);
                xmMachine = new XMAnimationSystem();

                XmlSerializer s = new XmlSerializer(typeof(XMAnimationSystem));
                try
                {
                    xmMachine = (XMAnimationSystem)s.Deserialize(inputStream);
                }
                catch (Exception exc)
                {
                    throw exc;
                }
                xmMachine.SkiningData = skinningData;

                inputStream.Close();
            }

            return xmMachine;
        }

        /// <summary>
        /// Order matters: parent links first, because sorting reads ParentNodes; the start node and
        /// clip list come before sorting and the skeleton hand-off.
        /// </summary>
        public void OnDeserialization(Object sender)
        {
            RecreateAnimItemsLinks();
            CachedStartNode();
            CachedAnimationNodeList();
            CreateSortedAnimList();
            UpdateSkiningDataInAnimationNodes();
        }

        // implementate IXmlSeriaizable
        public void WriteXml(XmlWriter writer)
        {
            // The en-US culture keeps '.' as the decimal separator whatever the machine's culture,
            // so ReadElementContentAsFloat can parse it back.
            writer.WriteElementString("SerializationVersion", "", _SerializationVersion.ToString(new System.Globalization.CultureInfo("en-US")));
            writer.WriteElementString("ScaleFactor", "", _iScaleFactor.ToString());
            writer.WriteElementString("ModelPath", "", _sModelPath);

            writer.WriteStartElement("NodeList", "");
            foreach (AnimationNode Node in _animNodeList)
            {
                writer.WriteStartElement("Node", "");
                // The node's full type name, which ReadXml uses to find the assembly and create
                // the node before the node reads its own content.
                writer.WriteStartAttribute("Type", "");
                writer.WriteString(Node.GetType().ToString());
                writer.WriteEndAttribute();

                Node.WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            // Elements must appear in the order WriteXml writes them; the typed reads throw on any
            // other order.
            reader.MoveToContent();
            reader.ReadStartElement();
            float serializationVersion = reader.ReadElementContentAsFloat("SerializationVersion", reader.NamespaceURI);
            _iScaleFactor = reader.ReadElementContentAsInt("ScaleFactor", reader.NamespaceURI);
			// Files older than version 1.1 have no ModelPath element, so for them the path keeps
			// its current value.
			if(serializationVersion >= _SerializationVersion)
				_sModelPath = reader.ReadElementContentAsString("ModelPath", reader.NamespaceURI);

            // Fresh lists drop any nodes this instance held before loading.
            _animNodeList = new List<AnimationNode>();
            _sortedNodeList = new List<AnimationNode>();
            _animationNodesList = new List<AnimNode_Animation>();

            reader.ReadStartElement("NodeList");
			bool bHasNodes = false;
            while (reader.IsStartElement("Node", reader.NamespaceURI))
            {
                String typeFullName = reader.GetAttribute("Type");

                Assembly asmb = GetAssemblyFromType(typeFullName);
                if (asmb == null)
                    throw new Exception("Can't find "+ typeFullName + " type, check your plugins");

                // CreateInstance needs a public parameterless constructor on the node type.
                AnimationNode inputNode = (AnimationNode)asmb.CreateInstance(typeFullName);
                reader.ReadStartElement();
                inputNode.ReadXml(reader);
                reader.ReadEndElement();

                _animNodeList.Add(inputNode);
				bHasNodes = true;
            }
			
			// An empty NodeList is written as a self-closing element, which ReadStartElement
			// already consumed whole, so there is no end tag left to read.
			if(bHasNodes)
	            reader.ReadEndElement();

            OnDeserialization(this);
        }
		
        /// <summary>
        /// Returning null is the usual IXmlSerializable answer when no schema is supplied.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return (null);
        }
   }
}
