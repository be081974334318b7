using System;
using System.Linq;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Manager;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Manager.Source;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
	/// <summary>
	/// Home-screen tile listing the TV's input sources; its single child is the source layer, which
	/// owns one component per source.
	/// </summary>
	public class CompSource : Component
	{
		public static readonly string CLASS_ID = "s/source";

		private class CompSourceList : ComponentCache
		{
			public override bool GetItems(out string[] items)
			{
				items = new string[] { CompSourceLayer.CLASS_ID };

				return true;
			}
		}

		// *Constructor*
		// Define resources needed by the component here.
		// 	- Logical members of the component (Elements, Container)
		// 	- Components connected by the component (Parent, Child, Component Cache)

		public CompSource( Component parent, string instanceId ) : base( parent, CLASS_ID, instanceId )
		{
			using( new CheckTime("CompSource Constructor" ))
			{
				// 1) Define Elements
				Elements = new Element[]
				{
					new CompSourceElement( this ),
				};

				CurrentElement = Elements[0];

				// 2) Define Child
				m_control = new ComponentControl( this, new CompSourceList() );
			}
		}

		~CompSource()
		{
			Logger.Debug( "CompSource Destructor" );
		}

		// method for creating a module
		public static Component Alloc( Component parent, string instanceId )
		{
			// *Alloc*
			// create an instance of the component.
			return new CompSource( parent, instanceId );
		}

		// reserve for focus priority
		// return value =
		// * false: focus can not be moved here.
		// * true:  focus can be moved here
		public override bool WantToFocus(ref int priority)
		{
			Logger.Debug("set priority : 1");
			// Fixed priority 1; this tile always accepts focus.
			priority = 1;
			return true;
		}

		public override void OnFocused( Element element )
		{
			base.OnFocused( element );
		}

		public override void OnSelected( Element element )
		{
			base.OnSelected( element );

			KPIManager.SendSelect(this);

			string curSourceID = CurrentSourceComponentID();
			Logger.Debug( $"OnSelected --- SetFocus on current Source : {curSourceID}" );

			// CurrentSourceComponentID falls back to the TV tuner id on failure, so null here only
			// comes from GenerateComponentID itself.
			if( curSourceID != null )
			{
				var sourceComponent = SourceComponent( curSourceID );
				// If the layer or the matching source child is missing, selection just leaves
				// focus where it was.
				sourceComponent?.SetFocus();
				return;
			}
		}

		public override string ContentInfo()
		{
			return "SOURCE";
		}

		public override string ContentType()
		{
			// when used in Universal Search, the content type of this element should be "source".
			return "source";
		}

		/// <summary>
		/// Builds the child component id of the playing source from its type and id; any exception
		/// yields the TV tuner component id instead.
		/// </summary>
		private string CurrentSourceComponentID()
		{
			try
			{
				//Get current source id from MTS
				SourceManager.GetInstance().GetCurrentSourceID( out string sourceID );

				//Get the type of current source id
				var sourceType = SourceManager.GetInstance().SourceType( sourceID );

				//Create the component id of the source
				string componentID = CompSourceCommon.GenerateComponentID( sourceType, sourceID );
				Logger.Debug( $"  current sourceID : {componentID}" );

				//Return the component id
				return componentID;
			}
			catch( Exception ex )
			{
				Logger.Error( $"Exception: {ex}" );
			}

			//Return dummy
			return ComponentID( CompSourceTV.CLASS_ID, "TV" );
		}

		private Component SourceComponent( string sourceComponentID )
		{
			Component comp = null;

			try
			{
				// The source layer is looked up by class id because it is the only entry
				// CompSourceList provides.
				var layer = m_control.listComponent
							.Where( (comp1) => comp1.ID == CompSourceLayer.CLASS_ID )
							.FirstOrDefault() as CompSourceLayer;

				// Null when no child of the layer has this id.
				comp = layer?.Child( sourceComponentID );
			}
			catch( Exception ex )
			{
				// Lookup failures are logged and reported as null, so callers only need a null
				// check.
				Logger.Debug( $"Exception : {ex}" );
			}

			return comp;
		}

		/// <summary>
		/// Null when the current element is not a CompSourceElement; otherwise whatever the last
		/// Update extracted, which is null before the first Update.
		/// </summary>
		public string Title() 
		{
			return (CurrentElement as CompSourceElement)?.title;
		}
	}
}
