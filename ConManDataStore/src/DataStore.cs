/*
 * Wraps an XML document as a tree of typed nodes (packages, package types, files, properties,
 * devices) that callers read and change through interface methods. A DataStore subclass loads the
 * file into an XmlDocument and builds new detached elements. Node wrappers hold a reference to one
 * XmlElement and to that store, and they attach the new elements by prepending them. Lookups scan
 * only direct children, matching on the element tag plus the name attribute. Read-only and
 * protected flags are kept as attributes. Failures surface as DataStoreException subclasses, each
 * with its own HResult.
 */
namespace Microsoft.VisualStudio.DeviceConnectivity {
    using System;
    using System.Xml;
    using System.Reflection;
    using System.Resources;
    using System.Collections;

	/// <summary>
	/// Base for a store bound to one file path. Load must assign m_XmlDocument before NewNode,
	/// NewNodeFragment, AddAttribute or CreateProperty run, because each of them dereferences it.
	/// </summary>
	internal abstract class DataStore {

		/// <summary>
		/// Stays null until a subclass's Load creates the document; every node the store creates
		/// belongs to this document.
		/// </summary>
		protected XmlDocument	m_XmlDocument;
		protected String		m_szFile;

		internal abstract void	Load();
		internal abstract void	Save();

		internal DataStore( String file ) {
			m_szFile = file;
		}

		/// <summary>
		/// Inserts newchild before all existing children of parent. Every Add method goes through
		/// here, so child enumerations return the most recently added entries first.
		/// </summary>
		internal void PrependChild( XmlNode newchild, XmlNode parent ) {
			parent.PrependChild( newchild );
		}

		internal XmlNode NewNode( String szTagName ) {
			return( m_XmlDocument.CreateElement( szTagName) );
		}

		internal XmlNode NewNodeFragment( ) {
			return( m_XmlDocument.CreateDocumentFragment() );
		}

		/// <summary>
		/// Setting InnerText replaces all existing child content of the node with a single text
		/// value.
		/// </summary>
		protected void ChangeValue( XmlNode node, String szValue ) {
			node.InnerText = szValue;
		}

		protected void AddAttribute( XmlNode node, String szName, String szValue ) {
			XmlNode attribute = null;

			// Creates an attribute with an empty namespace URI. The cast below holds because an
			// Attribute node type always yields an XmlAttribute.
			attribute = m_XmlDocument.CreateNode( XmlNodeType.Attribute, szName, "" );
			attribute.InnerText = szValue;
			node.Attributes.Append( (XmlAttribute) attribute );
		}

		/// <summary>
		/// Builds a detached property element whose text is the value. The caller must attach it to
		/// a parent. The read-only and protected attributes start at ValueFalse and must exist,
		/// because UpdateAttribute throws NoNameSupportException when the attribute is missing.
		/// </summary>
		internal PropertyNode CreateProperty( String szName, String szValue ) {
			XmlNode node = NewNode( ConManDataStore.TagProperty );

			ChangeValue( node, szValue );
			AddAttribute( node, ConManDataStore.AttributeName, szName );
			AddAttribute( node, ConManDataStore.AttributeReadOnly, ConManDataStore.ValueFalse );
			AddAttribute( node, ConManDataStore.AttributeProtected, ConManDataStore.ValueFalse );

			return( new PropertyNode( node, this ) );
		}


	}

	/// <summary>
	/// Wraps one XmlElement together with the store that created it. Each wrapper only reads and
	/// writes its element's attributes and direct children, so two wrappers of the same element see
	/// each other's changes.
	/// </summary>
	internal abstract class Node : INode {

		internal XmlNode	m_XmlNode;
		internal DataStore	m_DataStore;

		internal Node( XmlNode node, DataStore ds ) {
			m_XmlNode = node;
			m_DataStore = ds;
		}

		/// <summary>
		/// Changes an attribute that is already present and never creates one. A missing attribute
		/// raises NoNameSupportException, so the ReadOnly, Protected and Name setters depend on the
		/// creators having added those attributes up front.
		/// </summary>
		internal void UpdateAttribute( String szName, String szValue ) {
			XmlNode			attribute = null;
			XmlAttributeCollection	c = m_XmlNode.Attributes;

			attribute = c.GetNamedItem( szName );

			if ( attribute == null ) {
				throw new NoNameSupportException();
			} // if
			else {
				attribute.Value = szValue;
			}
		}

		/// <summary>
		/// Returns null rather than throwing when the attribute is absent; callers treat null as
		/// "not set".
		/// </summary>
		protected String GetAttribute( String szName ) {
			XmlNode attribute = null;
			XmlAttributeCollection	c = m_XmlNode.Attributes;

			attribute = c.GetNamedItem( szName );

			if ( attribute == null ) {
				return( null );
			}
			else {
				return( attribute.Value );
			}
		}

		/// <summary>
		/// Adds a free-form attribute. The three reserved names (read-only, protected, name) are
		/// rejected so they can only change through their own properties. The name test here uses
		/// == and is therefore case-sensitive.
		/// </summary>
		protected void AddNonSpecializedAttribute( String szName, String szValue ) {
			XmlAttribute	attrib;
            XmlAttributeCollection col = m_XmlNode.Attributes;

			if ( szName == ConManDataStore.AttributeReadOnly ) {
				throw new NoNameSupportException();
			}

			if ( szName == ConManDataStore.AttributeProtected ) {
				throw new NoNameSupportException();
			}

			if ( szName == ConManDataStore.AttributeName ) {
				throw new NoNameSupportException();
			}


			// GetNamedItem matches the name exactly. A duplicate attribute is refused rather than
			// overwritten; use UpdateAttribute to change an existing one.
			attrib = (XmlAttribute) col.GetNamedItem( szName );
			if ( attrib != null ) {
				throw new AlreadyExistsException(
                    SR.GetString(SR.PropertyAlreadyExists, szName));
			} // if

			attrib = m_XmlNode.OwnerDocument.CreateAttribute( szName, "" );
			attrib.InnerText = szValue;
			col.Append( attrib );
		}


		/// <summary>
		/// Mirrors AddNonSpecializedAttribute: reserved names are refused, and a missing attribute
		/// is an error rather than a no-op.
		/// </summary>
		protected void RemoveNonSpecializedAttribute( String szName ) {
			XmlAttribute	attrib;
            XmlAttributeCollection col = m_XmlNode.Attributes;

			if ( szName == ConManDataStore.AttributeReadOnly ) {
				throw new NoNameSupportException();
			}

			if ( szName == ConManDataStore.AttributeProtected ) {
				throw new NoNameSupportException();
			}

			if ( szName == ConManDataStore.AttributeName ) {
				throw new NoNameSupportException();
			}


			attrib = (XmlAttribute) col.GetNamedItem( szName );
			if ( attrib == null ) {
				throw new NotFoundException(
                    SR.GetString(SR.PropertyNotFound, szName));
			} // if

            col.Remove(attrib);
		}


		/// <summary>
		/// Returns the first direct child, in document order, whose tag equals szTagName exactly
		/// and which has an attribute matching both name and value. Because of prepending, that
		/// child is the most recently added match. Grandchildren are never searched.
		/// </summary>
		private XmlNode Find( String szAttribute,
				      String szValue,
				      String szTagName ) {

			foreach ( XmlNode node in m_XmlNode.ChildNodes ) {
				if ( node.Name == szTagName ) {
					foreach ( XmlAttribute attrib in node.Attributes ) {
						// Both comparisons ignore case. A lookup for "default" therefore finds an
						// element whose name attribute is "Default". Unlike EnumerateAttributes,
						// both the attribute name and its value are compared without regard to
						// case.
						if ( ( String.Compare( attrib.Name, szAttribute, true ) == 0 ) &&
						     ( String.Compare( attrib.Value, szValue, true ) == 0 ) ) {
							    return( node );
						} // if
					} // foreach
				} // if
			} // foreach

			return( null );
		}

		/// <summary>
		/// Finds a child by its name attribute and wraps it in type t, or returns null when there
		/// is no match. Type t's constructor must take (XmlNode, DataStore).
		/// </summary>
		internal Node FindChild( String szName, String szTag, Type t ) {
			Node n = null;
			XmlNode n2 = Find( ConManDataStore.AttributeName, szName, szTag );
			if ( n2 != null ) {
				// The wrapper constructors are internal, so reflection needs
				// BindingFlags.NonPublic to reach them. If the constructor rejects the tag,
				// Activator reports that as a TargetInvocationException.
				n = (Node) System.Activator.CreateInstance( t, BindingFlags.NonPublic | BindingFlags.Instance, null, new object [] { n2, m_DataStore }, null );
			} // if
			return( n );
		}

		/// <summary>
		/// Collects the value of attribute szAttribute from each direct child with tag szTagName,
		/// in document order. Attribute names are matched case-sensitively here. Returns an empty
		/// list when nothing matches.
		/// </summary>
		protected IEnumerable EnumerateAttributes( String szTagName, String szAttribute ) {
			ArrayList al = new ArrayList();

			foreach ( XmlNode node in m_XmlNode.ChildNodes ) {
				if ( node.Name == szTagName ) {
					foreach ( XmlAttribute attrib in node.Attributes ) {
						if ( attrib.Name == szAttribute ) {
							al.Add( attrib.Value );
						} // if
					} // foreach
				} // if
			} // foreach

			return( al );
		}

		/// <summary>
		/// Wraps an existing element in type t through its non-public (XmlNode, DataStore)
		/// constructor, sharing this node's store.
		/// </summary>
		private Node CreateGoodNode( XmlNode node, Type t ) {
			Node goodNode = null;
            goodNode = (Node) System.Activator.CreateInstance( t, BindingFlags.NonPublic | BindingFlags.Instance, null, new object [] { node, m_DataStore }, null );
			return( goodNode );
		}

		/// <summary>
		/// Maps a tag name to its wrapper class so a parent element of unknown kind can be wrapped.
		/// A tag that is not listed yields null.
		/// </summary>
		private Node CreateNodeFromTagName( XmlNode node ) {
			Node goodNode = null;

			if ( node.Name == ConManDataStore.TagProperty ) {
				goodNode = CreateGoodNode( node, typeof( PropertyNode ) );
			} // if
			else if ( node.Name == ConManDataStore.TagDevice ) {
				goodNode = CreateGoodNode( node, typeof( DeviceNode ) );
			} // else if
			else if ( node.Name == ConManDataStore.TagTransportSettings ) {
				goodNode = CreateGoodNode( node, typeof( TransportSettingsNode ) );
			} // else if
			else if ( node.Name == ConManDataStore.TagFiles ) {
				goodNode = CreateGoodNode( node, typeof( FileContainerNode ) );
			} // else if
			else if ( node.Name == ConManDataStore.TagPlatform ) {
				goodNode = CreateGoodNode( node, typeof( PlatformNode ) );
			} // else if
			else if ( node.Name == ConManDataStore.TagPlatforms ) {
				goodNode = CreateGoodNode( node, typeof( PlatformContainerNode ) );
			} // else if
			else if ( node.Name == ConManDataStore.TagPackageType ) {
				goodNode = CreateGoodNode( node, typeof( PackageTypeNode ) );
			} // else if
			else if ( node.Name == ConManDataStore.TagPackage ) {
				goodNode = CreateGoodNode( node, typeof( PackageNode ) );
			} // else if
			else if ( node.Name == ConManDataStore.TagPackages ) {
				goodNode = CreateGoodNode( node, typeof( PackageContainerNode ) );
			} // else if
			else if ( node.Name == ConManDataStore.TagTransport ) {
				goodNode = CreateGoodNode( node, typeof( TransportNode ) );
			} // else if
			else if ( node.Name == ConManDataStore.TagTransports ) {
				goodNode = CreateGoodNode( node, typeof( TransportContainerNode ) );
			} // else if
			else if ( node.Name == ConManDataStore.TagStartup ) {
				goodNode = CreateGoodNode( node, typeof( StartupNode ) );
			} // else if
			else if ( node.Name == ConManDataStore.TagStartups ) {
				goodNode = CreateGoodNode( node, typeof( StartupContainerNode ) );
			} // else if
			else if ( node.Name == ConManDataStore.TagStartupSettings ) {
				goodNode = CreateGoodNode( node, typeof( StartupSettingsNode ) );
			} // else if
			else if ( node.Name == ConManDataStore.TagTypeToArchitectureMap ) {
				goodNode = CreateGoodNode( node, typeof( TypeToArchitectureMapNode ) );
			} // else if
			else if ( node.Name == ConManDataStore.TagFile ) {
				goodNode = CreateGoodNode( node, typeof( FileNode ) );
			} // else if

			return( goodNode );
		}

		/// <summary>
		/// Wraps each direct child whose tag is szTagName as type t, in document order. The
		/// returned list is a snapshot and does not track later changes to the XML.
		/// </summary>
		protected IEnumerable EnumerateNodes( String szTagName, Type t ) {
			ArrayList al = new ArrayList();

            foreach (XmlNode node in m_XmlNode.ChildNodes) {
                if (node.Name == szTagName) {
                    al.Add(CreateGoodNode(node, t));
                } // if
			} // foreach
			return( al );
		}

		/// <summary>
		/// Filters the children with tag szTagName by property values. The two arrays are parallel:
		/// entry i of the names array is paired with entry i of the values array. With bAnd set,
		/// every pair must match; otherwise one matching pair is enough.
		/// </summary>
		private IEnumerable EnumerateNodesWithConstraints( String szTagName, Type t,
															String [] aszPropertyNames,
															String [] aszPropertyValues,
															bool bAnd ) {
			ArrayList al = new ArrayList();
			Node child;


			// All three arguments are required. Unequal array lengths are rejected next so that
			// the loop never indexes past the values array.
			if ( ( aszPropertyNames == null ) ||
				 ( aszPropertyValues == null ) ||
				 ( szTagName == null ) ) {
				throw new ArgumentErrorException();
			} // if

			if ( aszPropertyNames.Length != aszPropertyValues.Length ) {
				throw new ArgumentErrorException(
                    SR.GetString(SR.ParallelArraysMustBeEqual));
			} // if

			foreach ( XmlNode node in m_XmlNode.ChildNodes ) {
				if ( node.Name == szTagName ) {
					child = CreateGoodNode( node, t );
					// Starting bAdd at bAnd settles the empty-array case. With names = {} and
					// values = {}, the loop never runs, so AND mode adds every child and OR mode
					// adds none.
					bool bAdd = bAnd;
					for ( int i = 0; i < aszPropertyNames.Length; i++ ) {
						String sz = null;
						// A missing property comes back as null. The string comparisons below are
						// by value, so a null entry in the values array matches a child that lacks
						// that property.
						sz = child.FindProperty( aszPropertyNames[ i ] );

						if ( bAnd ) {
							if ( sz != aszPropertyValues[ i ] ) {
								// Short-circuit: only one mismatch is needed
								bAdd = false;
								break;
							}
						}
						else {
							if ( sz == aszPropertyValues[ i ] ) {
								// Short-circuit: only one match is needed
								bAdd = true;
								break;
							}
						}
					} // for

					if ( bAdd ) {
						al.Add( child );
					} // if
				} // if
			} // foreach
			return( al );
		}



		protected IEnumerable EnumerateNodesAndConstraints(	String szTagName, Type t,
															String [] aszPropertyNames,
															String [] aszPropertyValues ) {
			return( EnumerateNodesWithConstraints( szTagName, t, aszPropertyNames, aszPropertyValues, true ) );
		}

		protected IEnumerable EnumerateNodesOrConstraints(	String szTagName, Type t,
															String [] aszPropertyNames,
															String [] aszPropertyValues ) {
			return( EnumerateNodesWithConstraints( szTagName, t, aszPropertyNames, aszPropertyValues, false ) );
		}


		/// <summary>
		/// True when this node or any element ancestor is marked read-only. It climbs one parent at
		/// a time until it reaches the document node, whose type is not XmlElement.
		/// </summary>
		protected bool CheckReadOnly() {
			if ( ReadOnly ) {
				return( true );
			} // if
			else if ( ( m_XmlNode.ParentNode != null ) &&
				  ( m_XmlNode.ParentNode is XmlElement ) ) {

				Node n = null;
				// Each ancestor is rewrapped by its tag so that its own ReadOnly attribute is what
				// gets tested.
				n = CreateNodeFromTagName( m_XmlNode.ParentNode );
				return( n.CheckReadOnly() );
			} // if
			return( false );
		}

		/// <summary>
		/// Unlike CheckReadOnly, this looks only at this node's own attribute and ignores
		/// ancestors.
		/// </summary>
		protected bool CheckProtected() {
			if ( Protected ) {
				return( true );
			} // if

			return( false );
		}

		/// <summary>
		/// Adds a new property child at the front of this element. Both arguments are required.
		/// </summary>
		public void AddProperty( String szName, String szValue ) {
            if (szName == null || szValue == null) {
                throw new ArgumentErrorException();
            }

			// The duplicate check goes through Find, which ignores case. With "Port" already
			// present, adding "port" throws AlreadyExistsException.
			if ( FindProperty( szName ) != null ) {
                throw new AlreadyExistsException(szName);
			} // if

			// The store builds the element, and this node then attaches it as its first child.
			PropertyNode propertyNode = m_DataStore.CreateProperty( szName, szValue );
			m_DataStore.PrependChild( propertyNode.m_XmlNode, m_XmlNode );
		}

		/// <summary>
		/// Returns the typed wrapper rather than the value, so callers can inspect its ReadOnly and
		/// Protected flags.
		/// </summary>
		internal PropertyNode FindPropertyInternal( String szName ) {
			PropertyNode n = null;
			n = (PropertyNode) FindChild( szName, ConManDataStore.TagProperty, typeof( PropertyNode ) );
			return( n );
		}

		/// <summary>
		/// Returns the property's value, or null when the name is absent. A null result is
		/// therefore indistinguishable from a lookup miss.
		/// </summary>
		public String FindProperty( String szName ) {
            if (szName == null) {
                throw new ArgumentErrorException();
            }

			PropertyNode n = FindPropertyInternal( szName );

			if ( n == null ) {
				return( null );
			}
			return( n.Value );
		}

		/// <summary>
		/// Only the property's own read-only flag is checked here; read-only flags on this node or
		/// on its ancestors are not consulted.
		/// </summary>
		public void SetPropertyValue( String szName, String szValue ) {
            if (szName == null || szValue == null) {
                throw new ArgumentErrorException();
            }

			PropertyNode n = FindPropertyInternal( szName );

			if ( n == null ) {
                throw new NotFoundException();
			} // if

			if ( n.ReadOnly ) {
                throw new ReadOnlyException();
			} // if

			n.Value = szValue;
		}

		/// <summary>
		/// Renames by rewriting the property's name attribute. The new name is not checked against
		/// existing properties, so two properties can end up sharing a name, and Find then returns
		/// the one that comes first.
		/// </summary>
		public void ChangePropertyName( String szOldName, String szNewName ) {
            if (szOldName == null || szNewName == null) {
                throw new ArgumentErrorException();
            }
			PropertyNode n = FindPropertyInternal( szOldName );

			if ( n == null ) {
                throw new NotFoundException();
			} // if

			if ( n.ReadOnly ) {
                throw new ReadOnlyException();
			} // if

			// The Name setter checks the property's ReadOnly flag a second time before calling
			// UpdateAttribute.
			n.Name = szNewName;
		}

		/// <summary>
		/// Removal is blocked by the protected flag only; a read-only property can still be
		/// removed.
		/// </summary>
		public void RemoveProperty( String szName ) {
			if ( szName == null ) {
				throw new ArgumentErrorException();
			} // if

			PropertyNode pn = null;
			pn = FindPropertyInternal( szName );

			if ( pn == null ) {
				throw new NotFoundException( szName );
			} // if

			if ( pn.Protected ) {
				throw new ProtectedException();
			} // if

			// The wrapper found above refers to an actual child of m_XmlNode, so RemoveChild can
			// detach it.
			m_XmlNode.RemoveChild( pn.m_XmlNode );
		}

		public void SetPropertyReadOnly( String szName, bool bValue ) {
			if ( szName == null ) {
				throw new ArgumentErrorException();
			} // if

			PropertyNode pn = FindPropertyInternal( szName );
			if ( pn == null ) {
				throw new NotFoundException( "Node: " + szName );
			} // if

			// bool.ToString() writes "True" or "False". The getters read the flag back with a
			// case-insensitive compare against ValueTrue.
			pn.UpdateAttribute( ConManDataStore.AttributeReadOnly, bValue.ToString() );
		}

		public void SetPropertyProtected( String szName, bool bValue ) {
			if ( szName == null ) {
				throw new ArgumentErrorException();
			} // if

			PropertyNode pn = FindPropertyInternal( szName );
			if ( pn == null ) {
				throw new NotFoundException(
                    SR.GetString(SR.PropertyNotFound, szName));
			} // if

			pn.UpdateAttribute( ConManDataStore.AttributeProtected, bValue.ToString() );
		}

		public bool GetPropertyReadOnly( String szName ) {
			if ( szName == null ) {
				throw new ArgumentErrorException();
			} // if

			PropertyNode pn = FindPropertyInternal( szName );
			if ( pn == null ) {
				throw new NotFoundException(
                    SR.GetString(SR.PropertyNotFound, szName));
			} // if

			// If the attribute is missing, GetAttribute returns null, String.Compare then reports
			// a difference, and the result is false.
			return( String.Compare( pn.GetAttribute( ConManDataStore.AttributeReadOnly), ConManDataStore.ValueTrue, true )==0 );
		}

		public bool GetPropertyProtected( String szName ) {
			if ( szName == null ) {
				throw new ArgumentErrorException();
			} // if

			PropertyNode pn = FindPropertyInternal( szName );
			if ( pn == null ) {
				throw new NotFoundException(
                    SR.GetString(SR.PropertyNotFound, szName));
			} // if

			return( String.Compare( pn.GetAttribute( ConManDataStore.AttributeProtected),
						ConManDataStore.ValueTrue, true )==0 );
		}

		/// <summary>
		/// Lists property names in document order, newest first, as an empty-safe snapshot.
		/// </summary>
		public IEnumerable EnumeratePropertyNames() {
			return( EnumerateAttributes( ConManDataStore.TagProperty, ConManDataStore.AttributeName ) );
		}

		/// <summary>
		/// Parses raw XML and inserts it at the front of this element.
		/// </summary>
		public void InsertXmlFragment( String szXmlFragment ) {
            if (szXmlFragment == null) {
                throw new ArgumentErrorException();
            }

			XmlNode nodeXmlFragment = m_DataStore.NewNodeFragment();
			// Setting InnerXml parses the text against the store's document, and malformed XML
			// throws XmlException before anything is attached.
			nodeXmlFragment.InnerXml = szXmlFragment;
			// Prepending a document fragment moves the fragment's children into this element, so
			// several top-level elements can be inserted together.
			m_DataStore.PrependChild( nodeXmlFragment, m_XmlNode );
		}

		/// <summary>
		/// True only when the read-only attribute exists and equals ValueTrue, ignoring case. A
		/// missing attribute reads as false, but the setter throws if the attribute is absent.
		/// </summary>
		public bool ReadOnly {
			get {
				String sz = GetAttribute( ConManDataStore.AttributeReadOnly );
				if ( sz != null ) {
					if ( String.Compare( sz, ConManDataStore.ValueTrue, true ) == 0 ) {
						return( true );
					} // if
				} // if
				return( false );
			}
			set {
				UpdateAttribute( ConManDataStore.AttributeReadOnly, value.ToString() );
			}
		}

		/// <summary>
		/// Same scheme as ReadOnly, applied to the protected attribute.
		/// </summary>
		public bool Protected {
			get {
				String sz = GetAttribute( ConManDataStore.AttributeProtected );
				if ( sz != null ) {
					if ( String.Compare( sz, ConManDataStore.ValueTrue, true ) == 0 ) {
						return( true );
					} // if
				} // if
				return( false );
			}
			set {
				UpdateAttribute( ConManDataStore.AttributeProtected, value.ToString() );
			}
		}
		/// <summary>
		/// The getter returns null for an element with no name attribute. The setter refuses when
		/// this node is read-only and needs the name attribute to exist already.
		/// </summary>
		public virtual String Name {
			get {
				return( GetAttribute( ConManDataStore.AttributeName ) );
			}
			set {
				if ( ReadOnly ) {
					throw new ReadOnlyException();
				} // if

                UpdateAttribute(ConManDataStore.AttributeName, value);
			}
		}
	}

	/// <summary>
	/// Wraps a device element. Its parent element is treated as the platform, and properties that
	/// are missing here are looked up there.
	/// </summary>
	internal class DeviceNode : Node, IDevice {

		/// <summary>
		/// Each wrapper constructor checks the element's tag, so a wrong element fails immediately
		/// rather than at the first access.
		/// </summary>
		internal DeviceNode( XmlNode node, DataStore ds ) : base( node, ds ) {
			if ( node.Name != ConManDataStore.TagDevice ) {
				throw new InvalidNodeWrapException();
			}
		}

		/// <summary>
		/// Builds a new wrapper on every read. PlatformNode's constructor decides whether the
		/// parent element is accepted.
		/// </summary>
		public IPlatform ParentPlatform {
			get {
				return( new PlatformNode( m_XmlNode.ParentNode, m_DataStore ) );
			}
		}

		/// <summary>
		/// Returns the device's own value when it has one; otherwise it asks the parent element.
		/// The fallback goes only one level up, and a miss there returns null.
		/// </summary>
		public String FindInheritedProperty( String szName ) {
            if (szName == null) {
                throw new ArgumentErrorException();
            }

			// check to see if it's here
			PropertyNode n = FindPropertyInternal( szName );

			if ( n == null ) {
				// get it from parent.
				PlatformNode platformParent	= null;
				String		 value = null;

				platformParent = new PlatformNode( m_XmlNode.ParentNode, this.m_DataStore );
				value = platformParent.FindProperty( szName );
				return( value );
			}
			return( n.Value );
		}

		public ITransportSettings TransportSettings {
			get {
				Node tsettings = null;
				// Looks for the transport-settings child named "Default" (matched ignoring case)
				// and returns null when there is none.
				tsettings = this.FindChild( "Default", ConManDataStore.TagTransportSettings, typeof( TransportSettingsNode) );
				return( (ITransportSettings) tsettings );
			}
		}

		public IStartupSettings StartupSettings {
			get {
				Node ssettings = null;
				// Uses the same "Default" lookup for the startup-settings child.
				ssettings = this.FindChild( "Default", ConManDataStore.TagStartupSettings, typeof( StartupSettingsNode) );
				return( (IStartupSettings) ssettings );
			}
		}
	}

	/// <summary>
	/// Common base for the store's exceptions, so callers can catch them all with one handler.
	/// Every constructor sets HResult after the base Exception constructor has run.
	/// </summary>
	public class DataStoreException: Exception {
        public
        DataStoreException() : base(SR.GetString(
            SR.DataStoreException))
        {
            HResult = unchecked((int)0x80047000);
        }

        public
        DataStoreException(string msg) : base(msg)
        {
            HResult = unchecked((int)0x80047000);
        }

        public
        DataStoreException(string msg, Exception inner) : base(msg, inner)
        {
            HResult = unchecked((int)0x80047000);
        }
	}

	/// <summary>
	/// A derived constructor assigns HResult after DataStoreException has set its own value, so the
	/// derived value is the one that remains.
	/// </summary>
	public class ReadOnlyException: DataStoreException {
        public ReadOnlyException() : base(SR.GetString(
                SR.ReadOnlyException))
        {
            HResult = unchecked((int)0x80047001);
        }

        public ReadOnlyException(string msg) : base(msg)
        {
            HResult = unchecked((int)0x80047001);
        }

        public ReadOnlyException(string msg, Exception inner) : base(msg, inner)
        {
            HResult = unchecked((int)0x80047001);
        }
	}

	public class ProtectedException: DataStoreException {
        public
        ProtectedException() : base(SR.GetString(
            SR.ProtectedException))
        {
            HResult = unchecked((int)0x80047002);
        }

        public
        ProtectedException(string msg) : base(msg)
        {
            HResult = unchecked((int)0x80047002);
        }

        public
        ProtectedException(string msg, Exception inner) : base(msg, inner)
        {
            HResult = unchecked((int)0x80047002);
        }
    }

	public class InvalidNodeWrapException: DataStoreException {
        public InvalidNodeWrapException() : base(SR.GetString(
                SR.InvalidNodeWrapException))
        {
            HResult = unchecked((int)0x80047003);
        }

        public InvalidNodeWrapException(string msg) : base(msg)
        {
            HResult = unchecked((int)0x80047003);
        }

        public InvalidNodeWrapException(string msg, Exception inner) : base(msg, inner)
        {
            HResult = unchecked((int)0x80047003);
        }
	}

	public class NotFoundException: DataStoreException {
        public NotFoundException() : base(SR.GetString(
                SR.NotFoundException))
        {
            HResult = unchecked((int)0x80047004);
        }

        public NotFoundException(string msg) : base(msg)
        {
            HResult = unchecked((int)0x80047004);
        }

        public NotFoundException(string msg, Exception inner) : base(msg, inner)
        {
            HResult = unchecked((int)0x80047004);
        }
	}


	public class ArgumentErrorException: DataStoreException {
        public ArgumentErrorException() : base(SR.GetString(
                SR.ArgumentErrorException))
        {
            HResult = unchecked((int)0x80047005);
        }

        public ArgumentErrorException(string msg) : base(msg)
        {
            HResult = unchecked((int)0x80047005);
        }

        public ArgumentErrorException(string msg, Exception inner) : base(msg, inner)
        {
            HResult = unchecked((int)0x80047005);
        }
	}

	/// <summary>
	/// This class and the three after it offer only a fixed-message constructor; no custom message
	/// or inner exception can be passed.
	/// </summary>
	public class ConManDataStoreNotLoadedException: DataStoreException {
        public ConManDataStoreNotLoadedException() : base(SR.GetString(
                SR.ConManDataStoreNotLoadedException))
        {
            HResult = unchecked((int)0x80047006);
        }
	}

	public class DataStoreLoadedException: DataStoreException {
        public DataStoreLoadedException() : base(
                SR.GetString(SR.DataStoreLoadedException))
        {
            HResult = unchecked((int)0x80047007);
        }
	}


	/// <summary>
	/// The store name is formatted into the localized message.
	/// </summary>
	public class StoreLoadingException: DataStoreException {
        public StoreLoadingException(String szStore) : base(
                SR.GetString(SR.StoreLoadingException, szStore))
        {
            HResult = unchecked((int)0x80047008);
        }
	}

	public class NoNameSupportException: DataStoreException {
        public NoNameSupportException() : base(
                SR.GetString(SR.NoNameSupportException))
        {
            HResult = unchecked((int)0x80047010);
        }
	}

	public class AlreadyExistsException: DataStoreException {
         public AlreadyExistsException() : base(
                SR.GetString(SR.AlreadyExistsException))
        {
            HResult = unchecked((int)0x80047011);
        }

        public AlreadyExistsException(string msg) : base(msg)
        {
            HResult = unchecked((int)0x80047011);
        }

        public AlreadyExistsException(string msg, Exception inner) : base(msg, inner)
        {
            HResult = unchecked((int)0x80047011);
        }
	}


	/// <summary>
	/// Wraps a files element whose file children are keyed by their name attribute, the file path.
	/// The add, find and remove operations all go through that key, so path matching ignores case.
	/// </summary>
	internal class FileContainerNode : Node, IFileContainer {

		internal FileContainerNode( XmlNode node, DataStore ds) : base( node, ds ) {
			if ( node.Name != ConManDataStore.TagFiles ) {
				throw new InvalidNodeWrapException();
			}
		}

		public IFile AddFile( String szFilePath ) {
            if (szFilePath == null) {
                throw new ArgumentErrorException();
            }

			// Because the path lookup ignores case, adding "C:\A.txt" fails when "c:\a.txt" is
			// already listed.
			if ( FindFile( szFilePath ) != null ) {
                throw new AlreadyExistsException(
                    SR.GetString(SR.PathAlreadyInFileContainer, szFilePath));
			} // if

			// Creating a file element is only possible on a PackageDataStore. Any other store
			// fails this cast with InvalidCastException.
			FileNode fileNode = ((PackageDataStore)this.m_DataStore).CreateFile( szFilePath );
			m_DataStore.PrependChild( fileNode.m_XmlNode, m_XmlNode );

			return( fileNode );
		}

		public IFile FindFile( String szFilePath ) {
            if (szFilePath == null) {
                throw new ArgumentErrorException();
            }

			Node n = null;
			n = FindChild( szFilePath, ConManDataStore.TagFile, typeof( FileNode ) );
			return( (IFile) n );
		}

		public void RemoveFile( String szFilePath ) {
			if ( szFilePath == null ) {
				throw new ArgumentErrorException();
			} // if

			FileNode fileNode = null;
			fileNode = (FileNode) this.FindFile( szFilePath );

			if ( fileNode == null ) {
				throw new NotFoundException(SR.GetString(
                    SR.PathAlreadyInFileContainer, szFilePath));
			} // if

			// Only the file's own protected flag blocks the removal; read-only flags are not
			// checked.
			if ( fileNode.Protected ) {
				throw new ProtectedException();
			} // if

			m_XmlNode.RemoveChild( fileNode.m_XmlNode );
		}

		public IEnumerable EnumerateFiles() {
			return( EnumerateNodes( ConManDataStore.TagFile, typeof( FileNode ) ) );
		}

		/// <summary>
		/// Lists file paths in document order, newest first.
		/// </summary>
		public IEnumerable EnumerateFileNames() {
			return( EnumerateAttributes( ConManDataStore.TagFile, ConManDataStore.AttributeName ) );
		}
	}

	/// <summary>
	/// Store for the package file. Its root element is wrapped by Packages, and it creates package,
	/// package type and file elements.
	/// </summary>
	internal class PackageDataStore : DataStore {


		internal PackageDataStore( String szFile ) : base( szFile ) {
		}

		/// <summary>
		/// Creates a fresh document on each call, so reloading discards unsaved changes.
		/// </summary>
		internal override void Load() {
			this.m_XmlDocument = new XmlDocument();
			try {
				this.m_XmlDocument.Load( this.m_szFile );
			} // try
			catch ( Exception ) {
                // Any failure during the load, whether a missing file or bad XML, becomes
                // StoreLoadingException. The original exception is not attached.
                throw new StoreLoadingException(SR.GetString(
                    SR.StoreLoadingException,
                    ConManDataStore.TagPackage));
			} // catch
		}

		internal override void Save() {
			// Writes the whole document back to the path it was loaded from.
			m_XmlDocument.Save( this.m_szFile );
		}

		/// <summary>
		/// Builds a detached package type element that already holds a files child named "Default",
		/// which is the child the Files property later looks up.
		/// </summary>
		internal PackageTypeNode CreatePackageType( String szName ) {
			XmlNode node = NewNode( ConManDataStore.TagPackageType );

			AddAttribute( node, ConManDataStore.AttributeName, szName );
			AddAttribute( node, ConManDataStore.AttributeReadOnly, ConManDataStore.ValueFalse );
			AddAttribute( node, ConManDataStore.AttributeProtected, ConManDataStore.ValueFalse );


			// The files child also receives read-only and protected attributes so that its flag
			// setters will not throw.
			XmlNode filesNode = this.NewNode( ConManDataStore.TagFiles );
			AddAttribute( filesNode, ConManDataStore.AttributeName, "Default" );
			AddAttribute( filesNode, ConManDataStore.AttributeReadOnly, ConManDataStore.ValueFalse );
			AddAttribute( filesNode, ConManDataStore.AttributeProtected, ConManDataStore.ValueFalse );
			PrependChild( filesNode, node );

			return( new PackageTypeNode( node, this ) );
		}

		internal PackageNode CreatePackage( String szName ) {
			XmlNode node = NewNode( ConManDataStore.TagPackage );

			AddAttribute( node, ConManDataStore.AttributeName, szName );
			AddAttribute( node, ConManDataStore.AttributeReadOnly, ConManDataStore.ValueFalse );
			AddAttribute( node, ConManDataStore.AttributeProtected, ConManDataStore.ValueFalse );

			return( new PackageNode( node, this ) );
		}

		internal FileNode CreateFile( String szName ) {
			XmlNode node = NewNode( ConManDataStore.TagFile );

			AddAttribute( node, ConManDataStore.AttributeName, szName );
			AddAttribute( node, ConManDataStore.AttributeReadOnly, ConManDataStore.ValueFalse );
			AddAttribute( node, ConManDataStore.AttributeProtected, ConManDataStore.ValueFalse );

			return( new FileNode( node, this ) );
		}


		/// <summary>
		/// Wraps the root element as the package container. A root with a different tag makes the
		/// constructor throw InvalidNodeWrapException.
		/// </summary>
		internal PackageContainerNode Packages {
			get {
				XmlNode packagesNode = m_XmlDocument.DocumentElement;
				return( new PackageContainerNode( packagesNode, this ) );
			}
		}


	}

	/// <summary>
	/// Wraps a package element whose children are package types, identified by name.
	/// </summary>
	internal class PackageNode : Node, IPackage {

		internal PackageNode( XmlNode node, DataStore ds ) : base( node, ds ) {
			if ( node.Name != ConManDataStore.TagPackage ) {
				throw new InvalidNodeWrapException();
			}
		}

		/// <summary>
		/// Returns the first package type in document order (the most recently added) whose
		/// properties match every given name and value pair, or null when none matches.
		/// </summary>
		public IPackageType FindPackageType( String[] aszPropNames, String[] aszPropValues ) {
            if (aszPropNames == null || aszPropValues == null) {
                throw new ArgumentErrorException();
            }

			IEnumerable packageTypes = null;
			packageTypes = this.EnumerateNodes( ConManDataStore.TagPackageType, typeof( PackageTypeNode ) );

			foreach ( PackageTypeNode node in packageTypes ) {
				if ( node.MatchProperties( aszPropNames, aszPropValues ) ) {
					return( node );
				} // if
			} // foreach

			return( null );
		}

		public IPackageType FindPackageTypeByName( String szName ) {
            if (szName == null) {
                throw new ArgumentErrorException();
            }

			Node n = null;
			n = FindChild( szName, ConManDataStore.TagPackageType, typeof( PackageTypeNode ) );
			return( (IPackageType) n );
		}

		/// <summary>
		/// The duplicate check ignores case, as Find does. The new type goes in front of the
		/// existing ones.
		/// </summary>
		public IPackageType AddPackageType( String szName ) {
			if ( szName == null ) {
				throw new ArgumentErrorException();
			} // if

			if ( FindPackageTypeByName( szName ) != null ) {
				throw new AlreadyExistsException(
                    SR.GetString(SR.PackageTypeAlreadyExists, szName));
			} // if

			PackageTypeNode packageTypeNode = ((PackageDataStore)this.m_DataStore).CreatePackageType( szName );
			m_DataStore.PrependChild( packageTypeNode.m_XmlNode, m_XmlNode );

			return( packageTypeNode );
		}

		public void RemovePackageType( String szName ) {
			if ( szName == null ) {
				throw new ArgumentErrorException();
			} // if

			Node packageTypeNode = null;
			packageTypeNode = this.FindChild( szName, ConManDataStore.TagPackageType, typeof( PackageTypeNode ) );

			if ( packageTypeNode == null ) {
				throw new NotFoundException(SR.GetString(
                    SR.PackageTypeAlreadyExists, szName));
			} // if

			// Only the type's own protected flag blocks the removal.
			if ( packageTypeNode.Protected ) {
				throw new ProtectedException();
			} // if

			m_XmlNode.RemoveChild( packageTypeNode.m_XmlNode );
		}

		public IEnumerable EnumeratePackageTypeNames() {
			return( this.EnumerateAttributes( ConManDataStore.TagPackageType, ConManDataStore.AttributeName ) );
		}

		public IEnumerable EnumeratePackageTypes() {
			return( this.EnumerateNodes( ConManDataStore.TagPackageType, typeof( PackageTypeNode ) ) );
		}
	}

	/// <summary>
	/// Wraps the root element that holds the package elements. It also carries an optional version
	/// attribute.
	/// </summary>
	internal class PackageContainerNode : Node, IPackageContainer {
		internal PackageContainerNode( XmlNode node, DataStore ds ) : base( node, ds ) {
			if ( node.Name != ConManDataStore.TagPackages ) {
				throw new InvalidNodeWrapException();
			}
		}

		public IPackage AddPackage( String szName ) {
            if (szName == null) {
                throw new ArgumentErrorException();
            }

			// Package names are unique regardless of case, because FindPackage goes through Find.
			if ( FindPackage( szName ) != null ) {
				throw new AlreadyExistsException(
                    SR.GetString(SR.PackageAlreadyExists, szName));
			} // if

			PackageNode packageNode = ((PackageDataStore)this.m_DataStore).CreatePackage( szName );
			m_DataStore.PrependChild( packageNode.m_XmlNode, m_XmlNode );

			return( packageNode );
		}

		public IPackage FindPackage( String szName ) {
            if (szName == null) {
                throw new ArgumentErrorException();
            }

			Node n = null;
			n = FindChild( szName, ConManDataStore.TagPackage, typeof( PackageNode) );
			return( (IPackage) n );
		}

		public void RemovePackage( String szName ) {
			if ( szName == null ) {
				throw new ArgumentErrorException();
			} // if

			PackageNode packageNode = null;
			packageNode = (PackageNode) this.FindPackage( szName );

			if ( packageNode == null ) {
				throw new NotFoundException(SR.GetString(
                    SR.PackageAlreadyExists, szName));
			} // if

			if ( packageNode.Protected ) {
				throw new ProtectedException();
			} // if

			m_XmlNode.RemoveChild( packageNode.m_XmlNode );
		}

		public IEnumerable EnumeratePackageNames() {
			return( EnumerateAttributes( ConManDataStore.TagPackage, ConManDataStore.AttributeName ) );
		}

		public IEnumerable EnumeratePackages() {
			return( EnumerateNodes( ConManDataStore.TagPackage, typeof( PackageNode ) ) );
		}

		/// <summary>
		/// The getter returns null until a version has been written. The setter refuses when this
		/// container is marked read-only.
		/// </summary>
		public String Version {
			get {
				String attribute = null;
				attribute = this.GetAttribute( ConManDataStore.AttributeVersion );
				return( attribute );
			}
			set {
				if ( ReadOnly == true ) {
					throw new ReadOnlyException();
				}
				String attribute = null;
				attribute = this.GetAttribute( ConManDataStore.AttributeVersion );
				// The first write has to add the attribute, because UpdateAttribute throws when
				// the attribute is missing; later writes update it in place.
				if ( attribute == null ) {
					AddNonSpecializedAttribute( ConManDataStore.AttributeVersion, value );
				} // if
				else {
					UpdateAttribute( ConManDataStore.AttributeVersion, value );
				} // else
			}
		}
	}

	/// <summary>
	/// Wraps a package type element. Its file list is the files child named "Default" that
	/// CreatePackageType adds.
	/// </summary>
	internal class PackageTypeNode : Node, IPackageType {
		internal PackageTypeNode( XmlNode node, DataStore ds ) : base( node, ds ) {
			if ( node.Name != ConManDataStore.TagPackageType ) {
				throw new InvalidNodeWrapException();
			}
		}

		public IFileContainer Files {
			get {
				Node n = null;
				// Returns null if the "Default" files child has been removed or was never created.
				n = this.FindChild( "Default", ConManDataStore.TagFiles, typeof( FileContainerNode) );
				return( (IFileContainer) n );
			}
		}

		/// <summary>
		/// True when every named property equals the value at the same position; empty arrays match
		/// any type. A property that is missing reads as null, so it matches only a null value.
		/// </summary>
		internal bool MatchProperties( String[]	aszPropNames,
										String[] aszPropValues ) {

			bool bMatch = true;
			int i = 0;

			foreach ( String name in aszPropNames ) {
				// For example, names {"CPU"} with values {"ARM"} matches a type whose CPU property
				// is "ARM". The comparison is by value and case-sensitive, and it stops at the
				// first mismatch.
				if ( FindProperty( name ) != aszPropValues[ i ] ) {
					bMatch = false;
					break;
				} // if
				i++;
			} // foreach

			return( bMatch );
		}
	}
}
