using System;
using System.ComponentModel;
using System.Xml;
using System.Globalization;
using System.Reflection;

namespace XMas
{
	/// <summary>
	/// Abstract class who manages Transitions between Animations. When several animation states are connected via
	/// multiples binary transition nodes, a graph is obtained. With this class is possible to represent
	/// the graph and easily get the state nodes result weigth from a formula between all transition nodes values.
	/// Once obtained all state nodes with weigth values, IMachine can Update them using correct linear interpollation formulas.
	/// </summary>
	/// <seealso>WorldManager.IMachine</seealso>
	[Serializable]
	public abstract class AnimationNode
	{	
		#region Delegates

		public delegate void PropertiesChangesDelegate(AnimationNode AnimNode);

		public event PropertiesChangesDelegate onPropertiesChanges;

		#endregion
		
		/// <summary>
		/// This value is written as the first element of every saved node.
		/// </summary>
		protected const float _SerializationVersion= 1.0f;

		/// <summary>
		/// Identificador de este nodo, único entre varios nodos.
		/// </summary>
		protected Guid _ID;
		
		/// <summary>
		/// Nombre de nodo.
		/// </summary>
		protected string _strName;

        protected string _ReflexionProperty = null;

        /// <summary>
		/// Si este nodo tiene o no los hijos configurados desde el INodeManager.
		/// </summary>
		protected bool _bFixedChildren;
		
		/// <summary>
		/// Máximo valor de los TAnimNode_Transition conectados a los hijos añadida a una media de
		/// los valores locales de esos nodos y que sirve para <see cref"INodeManager"/> como un único <see cref"TAnimNode_Transition"/>.
		/// </summary>
		protected float _fEditorValue;

        /// <summary>
        /// Guarda el estado actual. Sirve para el update en tiempo real sin que salgan tirones bruscos.
        /// </summary>
        protected float _fCurrentValue = 0.0f;

		/// <summary>
		/// Peso Fijado. No tiene que ser igual al calculado según los padres.
		/// </summary>
		protected float _fIncomeWeigth;

		/// <summary>
		/// Posición X en el propierties grid del editor.
		/// </summary>
		protected int _iEditorX;
		
		/// <summary>
		/// Posición Y en el propierties grid del editor.
		/// </summary>
		protected int _iEditorY;

		/// <summary>
		/// Lista de hijos. Cada uno entidad del tipo <see cref"TAnimNodeItem"/>.
		/// </summary>
		protected System.Collections.Generic.List<AnimationNodeItem> _animNodeItemList;

		/// <summary>
		/// Nodos padres del actual. Sin pesos. Se calcula al hacer las conexiones.
		/// </summary>
		protected System.Collections.Generic.List<AnimationNode> _parentNodes;

		/// <summary>
		/// Referencia a la clase de Reflexion de C# para poder tener acceso a las propiedades del usuario.
		/// </summary>
		protected object _reflexionObject = null;

		/// <summary>
		/// Nombre de la categoría a la que pertence este nodo. Para la ventana de elegir nuevo nodo.
		/// </summary>
		protected string _CategoryName = "Nodes";

		#region Methods

		/// <summary>
		/// Hay que dar un nodo y el índice al nodo hijo por el que se quiere crear la conexión. El que se crea
		/// mediante una llamada de este estilo es el nodo hijo.
		/// </summary>
		/// <param name="srcNode">Nodo Padre con el Child. Origen de la conexión.</param>
		/// <param name="iIdxNode">Índice local del child en el nodo Padre.</param>
		public bool CreateNodeConnection(AnimationNode srcNode, int iIdxNode)
		{
			bool bRes= false;
			
			if(srcNode != null && iIdxNode >= 0 && iIdxNode < srcNode._animNodeItemList.Count)
			{
				AnimationNodeItem animNodeItem= srcNode._animNodeItemList[iIdxNode];
				if(animNodeItem != null)
				{
					// Destruimos la conexion entre los padres actuales de este nodo y el nodo indicado.
					if(animNodeItem.AnimNodeDestination != null)
						srcNode.DestroyOutcomeNodeConnection(iIdxNode);

					// Hacemos la conexion
					animNodeItem.SetConnection(this);

					// Y añadimos al actual el padre que hemos indicado. De momento sin pesos. Más abajo actualizaremos los pesos.
					_parentNodes.Add(srcNode);
					
					bRes= true;
				}
			}
			return bRes;
		}
		
		/// <summary>
		/// Destruye la conexión por un nodo deseado.
		/// </summary>
		/// <seealso>TAnimNodeManager.HandleNodeSuppression()</seealso>
		public bool DestroyOutcomeNodeConnection(int iIdxNode)
		{
			bool bRes= false;

			if( iIdxNode >= 0 && iIdxNode < _animNodeItemList.Count)
			{
				AnimationNodeItem animNodeItem= _animNodeItemList[iIdxNode];
				if(animNodeItem != null && animNodeItem.AnimNodeDestination != null)
				{
					// List.Remove drops only the first matching entry, which keeps the count in
					// step with the number of connected items.
					animNodeItem.AnimNodeDestination._parentNodes.Remove(this);
					animNodeItem.SetConnection(null);
					bRes= true;
				}
			}
			return bRes;
		}
		
		/// <summary>
		/// Destruye todas las conexiones por nodo. Sin darse cuenta si lo hace con los padres o con los hijos.
		/// </summary>
		public void DestroyIncomeNodeConnections()
		{
			// foreach doesnt allow to modify the colection inside the loop
			// except that you clear all the collections
			// so, first clear destination nodes, and then, the node itself
			foreach(AnimationNode AN in _parentNodes)
				foreach(AnimationNodeItem ANI in AN._animNodeItemList)
					if(ANI.AnimNodeDestination == this)
						ANI.SetConnection(null);

			_parentNodes.Clear();
		}

		/// <summary>
		/// Añade un nuevo hijo.
		/// </summary>
		/// <param name="ItemText">Nombre del child (texto a mostrar en la lista).</param>
		/// <param name="fInitialWeigth">Peso inicial del child (debe ser un valor entre 0 y 1).</param>
		/// <returns>Retorna un <see cref"TAnimNodeItem"/> con referencia al child añadido.</returns>
		/// <seealso>WorldManager.TAnimNodeItem</seealso>
		public virtual AnimationNodeItem AddChild(string ItemText, float fInitialWeigth)
		{
			AnimationNodeItem animNodeItem= null;
			
			// This returns null when children are fixed. The initial weight is stored as given and
			// is not clamped to 0..1.
			if( !_bFixedChildren )
			{
				animNodeItem= new AnimationNodeItem();
				animNodeItem._fLocalWeigth= fInitialWeigth;
				animNodeItem.Text = ItemText;

				_animNodeItemList.Add(animNodeItem);
			}
			
			return animNodeItem;
		}

		/// <summary>
		/// Borra un hijo.
		/// </summary>
		/// <param name="iIdxNode">Índice del child a borrar.</param>
		/// <returns>TRUE si se ha podido borrar el child seleccionado. Casos en los que no deja borrar:
		/// - << _animNodeItemList >> no permite hijos. 
		/// - Índice incorrecto del child a borrar (es menor que 0 o excede los límites de la lista).
		/// - Se para el borrado de este child porque hay nodos configurados a este child. El usuario tiene que borrar
		///   las conexiones propias del child manualmente.
		/// Deja borrar si el hijo a borrar no tiene nodos configurados a éste.
		/// </returns>
		public virtual bool RemoveChild(int iIdxNode)
		{
			bool bRes= false;
			
			// The connection is destroyed before RemoveAt because DestroyOutcomeNodeConnection
			// looks the item up by the same index.
			if( !_bFixedChildren && iIdxNode >= 0 && iIdxNode < _animNodeItemList.Count )
			{				 
				// The item is removed whether or not it had a connection. The return value only
				// reports whether a connection was destroyed, so an unconnected child gives false
				// even though it was removed.
				bRes = DestroyOutcomeNodeConnection(iIdxNode);
				_animNodeItemList.RemoveAt(iIdxNode);
			}
			
			return bRes;
		}

		/// <summary>
		/// Se llama a este método pará saber el valor del nodo final que se usará en la máquina de estados. Se cambiará con herencia según el caso.
		/// </summary>
		public virtual int GetEditorValue()
		{
			// The editor value is converted to a 0..100 slider scale by truncating toward zero.
			// For example, 0.567 becomes 56 and -0.567 becomes -56.
			return (int) (_fEditorValue*100);
		}

		#endregion
		
		#region Properties
		
		/// <summary>
        /// The node ID. Not editable in the editor
		/// </summary>
		[Category("AnimNode")]
		[Description("ID")]
		[Browsable(false)]
		public Guid ID
		{
			get { return _ID; }
		}
		
		/// <summary>
        /// Node name
		/// </summary>
		[Description("Node name")]
		[Category("AnimNode")]
		public virtual string Name
		{
			get { return _strName; }
			set 
			{ 
				_strName= value;

                // Field-like events can be raised only from this class, so derived classes cannot
                // fire this event directly. A null check is needed because the event is null while
                // nobody is subscribed.
                if (onPropertiesChanges != null)
                    onPropertiesChanges(this);
			}
		}

        /// <summary>
        /// Name of the Property of class used for reflexion
        /// </summary>
        [Description("Name of the Property of class used for reflexion")]
        [Category("AnimNode")]
        public virtual string ReflexionProperty
        {
            get { return _ReflexionProperty; }
            set
            {
                _ReflexionProperty = value;
            }
        }

        /// <summary>
		/// Collection del tipo TAnimNodeItem con los datos de los hijos que cuelgan de este nodo.
		/// </summary>
		[Browsable(false)]
		[Category("AnimNode")]
		[Description("List of childrens")]
		public System.Collections.Generic.List<AnimationNodeItem> ItemList
		{
			get { return _animNodeItemList; }
		}

		/// <summary>
		/// Colección de nodos padres al actual y a las conexiones de cada uno a este nodo. Sin pesos.
		/// </summary>
		[Description("Parent Nodes")]
		[Browsable(false)]
		[Category("AnimNode")]
		public System.Collections.Generic.List<AnimationNode> ParentNodes
		{
			get { return _parentNodes; }
		}

		/// <summary>
		/// Nodo que indica si se puede o no añadir más hijos a este nodo.
		/// </summary>
		[Browsable(false)]
		[Category("AnimNode")]
		[Description("If you can't add more childrens")]
		public bool FixedChildren
		{
			get { return _bFixedChildren; }
		}
		
		/// <summary>
		/// Indica el valor acumulativo con el peso que llega a este nodo desde los nodos padres.
		/// </summary>
		[Browsable(false)]
		[Category("AnimNode")]
		[Description("Income acumulation Weigth from all childrens")]		
		public float IncomeWeigth
		{
			get { return _fIncomeWeigth; }
			set{ _fIncomeWeigth= value; }
		}

        /// <summary>
        /// Posición X del control TreeView relativa al panel del editor de nodos.
        /// </summary>
        [Browsable(false)]
        public int EditorX
        {
            get { return _iEditorX; }
            set { _iEditorX = value; }
        }

        /// <summary>
        /// Posición Y del control TreeView relativa al panel del editor de nodos.
        /// </summary>
        [Browsable(false)]
        public int EditorY
        {
            get { return _iEditorY; }
            set { _iEditorY = value; }
        }

        /// <summary>
        /// Referencia a la clase de Reflexion de C# para poder tener acceso a las propiedades del usuario.
        /// </summary>
        [Browsable(false)]
        public object ReflexionObject
        {
            get { return _reflexionObject; }
            set { _reflexionObject = value; }
        }

        /// <summary>
		/// Indica la categoría a la que pertenece el nodo.
		/// </summary>
		[Category("AnimNode")]
		[Description("Category to group nodes in adding menu")]
		[Browsable(false)]	
		public string CategoryName
		{
			get { return _CategoryName; }
		}
		
		#endregion
		
		#region Serialization
		
		public virtual void WriteXml(XmlWriter writer)
		{
			// Floats are written with the en-US culture so the decimal separator is always '.',
			// which is what ReadElementContentAsFloat expects. Under a culture such as es-ES, 0.5
			// would be written as "0,5" and fail to load.
			CultureInfo ci = new System.Globalization.CultureInfo("en-US");
			
			writer.WriteElementString("SerializationVersion", _SerializationVersion.ToString(ci));
			writer.WriteElementString("ID", _ID.ToString());
			writer.WriteElementString("Name", _strName);
            // A null property name is written as an empty element and reads back as "", which
            // GetValue treats the same as no property.
            writer.WriteElementString("ReflexionProperty", _ReflexionProperty);
			writer.WriteElementString("EditorValue", _fEditorValue.ToString(ci));            
            writer.WriteElementString("CurrentValue", _fCurrentValue.ToString(ci));
			writer.WriteElementString("EditorX", _iEditorX.ToString());
			writer.WriteElementString("EditorY", _iEditorY.ToString());

			writer.WriteStartElement("ItemList");
			// lista con todos los items
			foreach (AnimationNodeItem anItem in _animNodeItemList)
			{
				writer.WriteStartElement("Item");
				anItem.WriteXml(writer);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
		
		public virtual void ReadXml(XmlReader reader)
		{
			// Elements are read in exactly the order WriteXml writes them, and every one is
			// required. The version is read first only to move the reader past it.
			float fCurrentSerializationVersion = reader.ReadElementContentAsFloat("SerializationVersion", reader.NamespaceURI);
			
			_ID = new Guid( reader.ReadElementContentAsString("ID", reader.NamespaceURI) );
			_strName= reader.ReadElementContentAsString("Name", reader.NamespaceURI);
            _ReflexionProperty = reader.ReadElementContentAsString("ReflexionProperty", reader.NamespaceURI);
            _fEditorValue = reader.ReadElementContentAsFloat("EditorValue", reader.NamespaceURI);

            _fCurrentValue = reader.ReadElementContentAsFloat("CurrentValue", reader.NamespaceURI);
            _iEditorX= reader.ReadElementContentAsInt("EditorX", reader.NamespaceURI);
			_iEditorY= reader.ReadElementContentAsInt("EditorY", reader.NamespaceURI);

			// Loading replaces the child list with the items read from XML. Parent links are not
			// rebuilt here.
			_animNodeItemList= new System.Collections.Generic.List<AnimationNodeItem>();
			
			reader.ReadStartElement("ItemList");
			bool bItemsExistence = false;
			// The closing tag is read only when at least one Item was read. WriteXml emits an
			// empty list as a self-closing <ItemList />, and ReadStartElement consumes that whole
			// element, so there is no end tag left to read.
			while(reader.IsStartElement("Item", reader.NamespaceURI))
			{
				reader.ReadStartElement();
				AnimationNodeItem newItem= new AnimationNodeItem();
				newItem.ReadXml(reader);
				reader.ReadEndElement();
				
				_animNodeItemList.Add(newItem);
				bItemsExistence = true;
			}
			if(bItemsExistence == true)
				reader.ReadEndElement();
		}
		
		#endregion
		#region Override & Virtual
		
		/// <summary>
		/// Inicializa las variables de clase.
		/// </summary>
		/// <param name="ID">Guid de este child nodo de la máquina de estados.</param>
		protected virtual void Initialize(Guid ID)
		{
			// Identificador de la clase.
			_ID= ID;
			// Initialize runs from the base constructor, so a derived override executes before the
			// derived constructor body and before that class's field initializers have taken
			// effect. An override must call this base version, or the lists stay null and every
			// connection method fails.
			_animNodeItemList= new System.Collections.Generic.List<AnimationNodeItem>();			
			_strName= "AnimNode";
			_parentNodes= new System.Collections.Generic.List<AnimationNode>();
            _bFixedChildren = false;
			_fEditorValue= 0.0f;
            _fCurrentValue = 0.0f;
            _fIncomeWeigth = 0.0f;
            _reflexionObject = null;
            _CategoryName= "Nodes";
		}

        /// <summary>
        /// Obtiene directamente de una clase del usuario el valor de la propiedad.
        /// Se realiza con Reflexión. Si se consigue obtener un valor mediante esta
        /// función, se sobreescribirá el valor de _fEditorValue. Es importante marcar
        /// manualmente el atributo _ReflexionProperty con el nombre de la propiedad
        /// de la clase como string. Ej: TAnimNode_Blendtree2D.
        /// </summary>
        protected virtual float GetValue()
        {
            // _fEditorValue is the fallback returned whenever no value can be read from the user
            // object.
            float fReturn = _fEditorValue;

            // The user's property overrides _fEditorValue only when the object is set, the name is
            // non-empty and a readable public property of that name exists. In every other case
            // the editor value is returned.
            if (_reflexionObject != null && _ReflexionProperty != null &&
                _ReflexionProperty.Length > 0)
            {
                // Conseguimos la clase a reflexión y la propiedad (que no sea el indexer)
                System.Type tClass = _reflexionObject.GetType();
                PropertyInfo propInfo = tClass.GetProperty(_ReflexionProperty);
                if (propInfo != null && propInfo.CanRead)
                {
                    // Conseguimos el objeto de tipo object que es porque no sabemos que tipo va a devolver esto.
                    object pObject = propInfo.GetValue(_reflexionObject, null);
                    System.Type pPropType = propInfo.PropertyType;
                    // Only float, double, int and enum properties are converted; any other type
                    // keeps the editor value. An enum is unboxed as int, so this only works when
                    // its underlying type is int.
                    if (pPropType == typeof(float))
                        fReturn = (float)pObject;
                    else if (pPropType == typeof(double))
                        fReturn = (float)(double)pObject;
                    else if (pPropType == typeof(int) || pPropType.IsEnum)
                        fReturn = (int)pObject;
                }
            }

            return fReturn;
        }

		public abstract void HandleSliderMove(int iNewValue);
		
		public abstract void UpdateWeights(double DeltaSeconds);

		public abstract void PostUpdateWeights(TimeSpan elapsedTime);

		/// <summary>
		/// Método que se llama cuando termina la animación con la transición del padre para este nodo.
		/// Puede ser utilizado por todas las clases derivadas.
		/// </summary>
		public virtual void OnBecomeActive()
		{
			
		}

        /// <summary>
        /// Método que se llama cuando ha finalizado Blendtree.OnPostDestSampleAnim.
        /// Puede ser utilizado por todas las clases derivadas.
        /// </summary>
        public virtual void OnBecomeInactive()
        {

        }
		
		/// <summary>
		/// Método que se llama cuando un TAnimNode_Animation padre de este nodo ha acabado su animación.
		/// Puede ser utilizado por todas las clases derivadas.
		/// </summary>
		/// <param name="sender">Animación que ha acabado.</param>
		public virtual void OnChildAnimEnd( AnimNode_Animation sender )
		{
			
		}
		
		#endregion
        #region Constructors & Destructors

		/// <summary>
		/// This constructor generates a fresh Guid. Use the Guid overload to keep a known identity,
		/// as ReadXml also does by restoring _ID.
		/// </summary>
		public AnimationNode()
		{
			Initialize(Guid.NewGuid());
		}

		public AnimationNode(Guid ID)
		{
			Initialize(ID);
		}

		#endregion
	}
}
